/*
 * Picks one of two city data-access classes per call, by a flag fixed at construction: true
 * selects PDVMobile.Dao.CidadeDao, false selects PDVErp.Dao.CidadeDao. Every method builds a fresh
 * inner DAO, awaits its matching call, and disposes it before the result reaches the caller, so
 * this wrapper keeps no connection or other state between calls. Results from both sources come
 * back as PDVMobile.Models.Cidade objects or lists of them.
 */
using ForcaDeVendas.Dominio.PDVErp.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.GenericDao
{
    public class CidadeDao : IDisposable
    {
        /// <summary>
        /// Set only in the constructor; it chooses the backing DAO for every method of this
        /// instance.
        /// </summary>
        private readonly bool originDb;

        public CidadeDao(bool originDb) {
            this.originDb = originDb;
        }

        /// <summary>
        /// Both branches use fully qualified names because the imported PDVMobile.Dao and
        /// PDVErp.Dao namespaces each hold a class named CidadeDao. The await sits inside the using
        /// block so the inner DAO is disposed only after its query finishes; returning the task
        /// unawaited would dispose it while the query was still running.
        /// </summary>
        public async Task<Cidade> GetNomeAsync(string cidadeNome, string estado)
        {
            try
            {
                if (originDb)
                {
                    using (var dao = new PDVMobile.Dao.CidadeDao())
                    {
                        return await dao.GetNomeAsync(cidadeNome, estado);
                    }
                }

                using (var dao = new PDVErp.Dao.CidadeDao())
                {
                    return await dao.GetNomeAsync(cidadeNome, estado);
                }
            }
            catch (Exception ex)
            {
                // Any exception from either DAO, including one raised while disposing it, is
                // rethrown to the caller.
                throw ex;
            }
        }

        public async Task<List<PDVMobile.Models.Cidade>> GetNomeAsync(string search)
        {
            try
            {
                if (originDb)
                {
                    using (var dao = new PDVMobile.Dao.CidadeDao())
                    {
                        return await dao.GetNomeAsync(search);
                    }
                }

                using (var dao = new PDVErp.Dao.CidadeDao())
                {
                    return await dao.GetNomeAsync(search);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<PDVMobile.Models.Cidade> GetAsync(int codigo)
        {
            try
            {
                if (originDb)
                {
                    using (var dao = new PDVMobile.Dao.CidadeDao())
                    {
                        return await dao.GetAsync(codigo);
                    }
                }

                using (var dao = new PDVErp.Dao.CidadeDao())
                {
                    return await dao.GetAsync(codigo);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<PDVMobile.Models.Cidade>> GetListAsync()
        {
            try
            {
                if (originDb)
                {
                    using (var dao = new PDVMobile.Dao.CidadeDao())
                    {
                        return await dao.GetListAsync();
                    }
                }

                using (var dao = new PDVErp.Dao.CidadeDao())
                {
                    return await dao.GetListAsync();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// When originDb is false, the inserted result is held in a local before returning; both
        /// paths return whatever the inner DAO's InsertAsync returns.
        /// </summary>
        public async Task<PDVMobile.Models.Cidade> InsertAsync(PDVMobile.Models.Cidade cidade)
        {
            try
            {
                if (originDb)
                {
                    using (var dao = new PDVMobile.Dao.CidadeDao())
                    {
                        return await dao.InsertAsync(cidade);
                    }
                }

                using (var dao = new PDVErp.Dao.CidadeDao())
                {
                    var cidadeRet = await dao.InsertAsync(cidade);

                    return cidadeRet;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Routes to each DAO's GetSingaUfAsync with the state abbreviation, so the inner method
        /// name differs from this one.
        /// </summary>
        public async Task<List<PDVMobile.Models.Cidade>> GetListForUfAsync(string sigla)
        {
            try
            {
                if (originDb)
                {
                    using (var dao = new PDVMobile.Dao.CidadeDao())
                    {
                        return await dao.GetSingaUfAsync(sigla);
                    }
                }

                using (var dao = new PDVErp.Dao.CidadeDao())
                {
                    return await dao.GetSingaUfAsync(sigla);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        #region Dispose

        /// <summary>
        /// Only suppresses finalization; there is nothing to release because each method disposes
        /// its own inner DAO.
        /// </summary>
        public void Dispose() => GC.SuppressFinalize(this);

        #endregion
    }
}
