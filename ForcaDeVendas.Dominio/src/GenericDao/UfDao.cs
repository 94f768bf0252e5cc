/*
 * Wraps PDVMobile.Dao.UfDao to read the Uf list, creating and disposing a new inner dao for each
 * call.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.GenericDao
{
    public class UfDao : IDisposable
    {
        private readonly bool originDb;

        public UfDao(bool originDb)
        {
            this.originDb = originDb;
        }

        /// <summary>
        /// Awaits the inner list inside the using block, so the inner dao is disposed only after
        /// the list has been read.
        /// </summary>
        public async Task<List<Uf>> GetListAsync()
        {
            try
            {
                using (PDVMobile.Dao.UfDao dao = new PDVMobile.Dao.UfDao())
                {
                    return await dao.GetListAsync();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
