/*
 * Inserts SEQ_NVENDA2 records through a ContextPdvErp instance that the class creates and holds in
 * a field, rather than inheriting one as the other data-access classes do.
 */
using SQLite;
using System;
using System.Threading.Tasks;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVErp.Models;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class SEQ_NVENDA2Dao : IDisposable
    {
        private readonly ContextPdvErp context;

        public SEQ_NVENDA2Dao()
        {
            context = new ContextPdvErp();
        }

        public async Task<SEQ_NVENDA2> InsertAsync(SEQ_NVENDA2 r)
        {
            try
            {
                // save runs right after insert in the same call, so each record is saved before
                // the method returns.
                context.insert<SEQ_NVENDA2>(r);
                context.save();
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Only suppresses finalization and does not dispose the held context.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
