/*
 * Routes TabelaPreco queries by name text, by integer code and for the full list to the PDVMobile
 * or PDVErp TabelaPrecoDao, chosen by the constructor flag. Each method awaits the inner dao
 * inside a using block, so the inner dao stays alive until its result arrives and is disposed
 * right after.
 */
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.GenericDao
{
    public class TabelaPrecoDao : IDisposable
    {
        /// <summary>
        /// Readonly: true selects PDVMobile and false selects PDVErp for the lifetime of this
        /// object.
        /// </summary>
        private readonly bool originDb;

        public TabelaPrecoDao(bool originDb)
        {
            this.originDb = originDb;
        }

        /// <summary>
        /// Returns the TabelaPreco entries matched by search; the matching rule belongs to the
        /// inner dao.
        /// </summary>
        public async Task<List<TabelaPreco>> GetNomeAsync(string search)
        {
            try
            {
                if (originDb)
                {
                    using (PDVMobile.Dao.TabelaPrecoDao dao = new PDVMobile.Dao.TabelaPrecoDao())
                    {
                        return await dao.GetNomeAsync(search);
                    }
                }
                else
                {
                    using (PDVErp.Dao.TabelaPrecoDao dao = new PDVErp.Dao.TabelaPrecoDao())
                    {
                        return await dao.GetNomeAsync(search);
                    }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Fetches one TabelaPreco by codigo and passes the inner result through unchanged.
        /// </summary>
        public async Task<TabelaPreco> GetAsync(int codigo)
        {
            try
            {
                if (originDb)
                {
                    using (PDVMobile.Dao.TabelaPrecoDao dao = new PDVMobile.Dao.TabelaPrecoDao())
                    {
                        return await dao.GetAsync(codigo);
                    }
                }
                else
                {
                    using (PDVErp.Dao.TabelaPrecoDao dao = new PDVErp.Dao.TabelaPrecoDao())
                    {
                        return await dao.GetAsync(codigo);
                    }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Unlike some other wrappers, both branches here call the same method name, GetListAsync.
        /// </summary>
        public async Task<List<TabelaPreco>> GetListAsync()
        {
            try
            {
                if (originDb)
                {
                    using (PDVMobile.Dao.TabelaPrecoDao dao = new PDVMobile.Dao.TabelaPrecoDao())
                    {
                        return await dao.GetListAsync();
                    }
                }
                else
                {
                    using (PDVErp.Dao.TabelaPrecoDao dao = new PDVErp.Dao.TabelaPrecoDao())
                    {
                        return await dao.GetListAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Nothing to release beyond suppressing finalization.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
