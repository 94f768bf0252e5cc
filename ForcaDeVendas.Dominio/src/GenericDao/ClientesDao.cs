/*
 * Gives client queries a single entry point over two stores: with originDb true each call goes to
 * PDVMobile.Dao.ClientesDao, otherwise to PDVErp.Dao.ClientesDao. Each method opens a new inner
 * DAO, awaits its task inside using, returns the result and rethrows any exception. Lookups by
 * code or CNPJ/CPF, full listing, bounded listing, name search, raw query and visit-day search are
 * read paths. UpdateAsync is the one write, and it does not consult the flag.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ErpDao = ForcaDeVendas.Dominio.PDVErp.Dao;
using MobDao = ForcaDeVendas.Dominio.PDVMobile.Dao;

namespace ForcaDeVendas.Dominio.GenericDao
{
    public class ClientesDao : IDisposable
    {

        /// <summary>
        /// Set once in the constructor and changed by no member shown; true selects the mobile
        /// store.
        /// </summary>
        private bool originDb;
        public ClientesDao(bool originDb)
        {
            this.originDb = originDb;
        }

        /// <summary>
        /// The task is awaited inside the using block, so the inner DAO is disposed only after
        /// the query has finished. Any error raised by the query passes through this catch.
        /// </summary>
        public async Task<Cliente> GetForCnpjCpfAsync(string cnpjCpf)
        {
            try
            {
                if (originDb)
                {
                    // As in the methods below, this using block ends once the task has
                    // completed.
                    using (MobDao.ClientesDao c = new MobDao.ClientesDao())
                        return await c.GetForCnpjCpfAsync(cnpjCpf);
                }
                else
                {
                    using (ErpDao.ClientesDao c = new ErpDao.ClientesDao())
                        return await c.GetForCnpjCpfAsync(cnpjCpf);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads one client by its integer code from the selected store.
        /// </summary>
        public async Task<Cliente> GetAsync(int codigoCliente)
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.ClientesDao c = new MobDao.ClientesDao())
                        return await c.GetAsync(codigoCliente);
                }
                else
                {
                    using (ErpDao.ClientesDao c = new ErpDao.ClientesDao())
                        return await c.GetAsync(codigoCliente);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// A second CNPJ/CPF lookup beside GetForCnpjCpfAsync; each forwards to the inner method of
        /// the same name, so any difference between them comes from the inner DAOs.
        /// </summary>
        public async Task<Cliente> GetCnpjCpfAsync(string cnpjCpf)
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.ClientesDao c = new MobDao.ClientesDao())
                        return await c.GetCnpjCpfAsync(cnpjCpf);
                }
                else
                {
                    using (ErpDao.ClientesDao c = new ErpDao.ClientesDao())
                        return await c.GetCnpjCpfAsync(cnpjCpf);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The ERP side is read through GetListAll, while the mobile side uses GetListAsync. The
        /// task is awaited here.
        /// </summary>
        public async Task<List<Cliente>> GetListAsync()
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.ClientesDao c = new MobDao.ClientesDao())
                        return await c.GetListAsync();
                }
                else
                {
                    using (ErpDao.ClientesDao c = new ErpDao.ClientesDao())
                        return await c.GetListAll();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Passes codigoCliente and max through unchanged; how they bound the result is decided by
        /// the inner DAO.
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


        /// <summary>
        /// Name search forwarded to the inner DAO's one-argument GetListSearchAsync.
        /// </summary>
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
        /// Hands the query string to the inner DAO exactly as given and returns the clients it
        /// yields.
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
        /// Both branches call the two-argument overload GetListSearchAsync(nome, diaVisita) on the
        /// inner DAO, so the name called differs from this method's own.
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
        /// Gives the same result as GetListAsync, and here too the task is awaited before the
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
        /// Writes through the mobile DAO whatever originDb holds, so an instance built with false
        /// still updates the mobile store; the inner DAO's success flag is returned.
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


        /// <summary>
        /// No resources are kept between calls, so disposal only suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

}
