using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ErpDao = ForcaDeVendas.Dominio.PDVErp.Dao;
using MobDao = ForcaDeVendas.Dominio.PDVMobile.Dao;

namespace ForcaDeVendas.Dominio.GenericDao
{
    /// <summary>
    /// Routes customer reads to the mobile store or the ERP database. UpdateAsync is the exception
    /// and always writes to the mobile store.
    /// </summary>
    public class ClientesDao : IDisposable
    {

        private bool originDb;
        public ClientesDao(bool originDb)
        {
            this.originDb = originDb;
        }

        /// <summary>
        /// The task is returned without being awaited, so the using block disposes the inner DAO
        /// before the query may have finished. Any error raised by the query surfaces to the caller
        /// and never reaches this catch.
        /// </summary>
        public Task<Cliente> GetForCnpjCpfAsync(string cnpjCpf)
        {
            try
            {
                if (originDb)
                {
                    // Unlike the awaited methods below, this using block ends as soon as the task
                    // is handed back.
                    using (MobDao.ClientesDao c = new MobDao.ClientesDao())
                        return c.GetForCnpjCpfAsync(cnpjCpf);
                }
                else
                {
                    using (ErpDao.ClientesDao c = new ErpDao.ClientesDao())
                        return c.GetForCnpjCpfAsync(cnpjCpf);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public Task<Cliente> GetAsync(int codigoCliente)
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.ClientesDao c = new MobDao.ClientesDao())
                        return c.GetAsync(codigoCliente);
                }
                else
                {
                    using (ErpDao.ClientesDao c = new ErpDao.ClientesDao())
                        return c.GetAsync(codigoCliente);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public Task<Cliente> GetCnpjCpfAsync(string cnpjCpf)
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.ClientesDao c = new MobDao.ClientesDao())
                        return c.GetCnpjCpfAsync(cnpjCpf);
                }
                else
                {
                    using (ErpDao.ClientesDao c = new ErpDao.ClientesDao())
                        return c.GetCnpjCpfAsync(cnpjCpf);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The ERP side is read through GetListAll, while the mobile side uses GetListAsync. The
        /// task is not awaited here.
        /// </summary>
        public Task<List<Cliente>> GetListAsync()
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.ClientesDao c = new MobDao.ClientesDao())
                        return c.GetListAsync();
                }
                else
                {
                    using (ErpDao.ClientesDao c = new ErpDao.ClientesDao())
                        return c.GetListAll();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The codigoCliente and max arguments are passed through unchanged, and their meaning is
        /// decided by the inner DAO.
        /// </summary>
        public async Task<List<Cliente>> GetListMaxAsync(int codigoCliente, int max)
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.ClientesDao dao = new MobDao.ClientesDao())
                    {
                        return await dao.GetListMaxAsync(codigoCliente, max);
                    }
                }
                else
                {
                    using (ErpDao.ClientesDao dao = new ErpDao.ClientesDao())
                    {
                        return await dao.GetListMaxAsync(codigoCliente, max);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public async Task<List<Cliente>> GetListSearchAsync(string nome)
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.ClientesDao dao = new MobDao.ClientesDao())
                    {
                        return await dao.GetListSearchAsync(nome);
                    }
                }
                else
                {
                    using (ErpDao.ClientesDao dao = new ErpDao.ClientesDao())
                    {
                        return await dao.GetListSearchAsync(nome);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The query string goes straight to the inner DAO, and this wrapper does not inspect it.
        /// </summary>
        public async Task<List<Cliente>> GetListQueryAsync(string query)
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.ClientesDao dao = new MobDao.ClientesDao())
                    {
                        return await dao.GetListQueryAsync(query);
                    }
                }
                else
                {
                    using (ErpDao.ClientesDao dao = new ErpDao.ClientesDao())
                    {
                        return await dao.GetListQueryAsync(query);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Both sources are reached through a GetListSearchAsync overload that also takes the visit
        /// day.
        /// </summary>
        public async Task<List<Cliente>> GetListSearchDiaVisitaAsync(string nome, int diaVisita)
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.ClientesDao dao = new MobDao.ClientesDao())
                    {
                        return await dao.GetListSearchAsync(nome, diaVisita);
                    }
                }
                else
                {
                    using (ErpDao.ClientesDao dao = new ErpDao.ClientesDao())
                    {
                        return await dao.GetListSearchAsync(nome, diaVisita);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Gives the same result as GetListAsync, except that here the task is awaited before the
        /// DAO is disposed.
        /// </summary>
        public async Task<List<Cliente>> GetListAll()
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.ClientesDao dao = new MobDao.ClientesDao())
                    {
                        return await dao.GetListAsync();
                    }
                }
                else
                {
                    using (ErpDao.ClientesDao dao = new ErpDao.ClientesDao())
                    {
                        return await dao.GetListAll();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The flag is ignored, so updates always go to the mobile store.
        /// </summary>
        public async Task<bool> UpdateAsync(Cliente r)
        {
            try
            {
                using (MobDao.ClientesDao dao = new MobDao.ClientesDao())
                {
                    return await dao.UpdateAsync(r);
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
