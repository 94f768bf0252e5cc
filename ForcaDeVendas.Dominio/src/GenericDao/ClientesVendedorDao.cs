/*
 * Routes salesperson-client links to the mobile or ERP DAO according to the constructor flag. The
 * methods come in two forms. GetForLojaAsync and GetListAsync are not async and hand back the
 * inner DAO's task directly. GetForClienteAsync and GetForVendedorAsync await the inner call
 * before their using block ends. In the first form the using block disposes the inner DAO as soon
 * as the method returns, which can be before the returned task has finished.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ErpDao = ForcaDeVendas.Dominio.PDVErp.Dao;
using MobDao = ForcaDeVendas.Dominio.PDVMobile.Dao;

namespace ForcaDeVendas.Dominio.GenericDao
{
    public class ClientesVendedorDao : IDisposable
    {

        private bool originDb;
        public ClientesVendedorDao(bool originDb)
        {
            this.originDb = originDb;
        }


        /// <summary>
        /// Returns the links of one store code, as the inner DAO's task.
        /// </summary>
        public Task<List<ClientesVendedor>> GetForLojaAsync(int codigoLoja)
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.ClientesVendedorDao c = new MobDao.ClientesVendedorDao())
                        return c.GetForLojaAsync(codigoLoja);
                }
                else
                {
                    using (ErpDao.ClientesVendedorDao c = new ErpDao.ClientesVendedorDao())
                        return c.GetForLojaAsync(codigoLoja);
                }
            }
            catch (Exception ex)
            {
                // In this non-async method the catch only sees exceptions thrown while the inner
                // call starts; a failure inside the returned task reaches the caller when it
                // awaits.
                throw ex;
            }
        }

        public Task<List<ClientesVendedor>> GetListAsync()
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.ClientesVendedorDao c = new MobDao.ClientesVendedorDao())
                        return c.GetListAsync();
                }
                else
                {
                    // The ERP side lists through GetListAll, the mobile side through GetListAsync.
                    using (ErpDao.ClientesVendedorDao c = new ErpDao.ClientesVendedorDao())
                        return c.GetListAll();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Links for one client within one store, awaited before the DAO is disposed.
        /// </summary>
        public async Task<List<ClientesVendedor>> GetForClienteAsync(int codigoLoja, int codigoCliente)
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.ClientesVendedorDao dao = new MobDao.ClientesVendedorDao())
                    {
                        return await dao.GetForClienteAsync(codigoLoja, codigoCliente);
                    }
                }
                else
                {
                    using (ErpDao.ClientesVendedorDao dao = new ErpDao.ClientesVendedorDao())
                    {
                        return await dao.GetForClienteAsync(codigoLoja, codigoCliente);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Links for one salesperson within one store, forwarded with both codes in the same order.
        /// </summary>
        public async Task<List<ClientesVendedor>> GetForVendedorAsync(int codigoLoja, int codigoVendedor)
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.ClientesVendedorDao dao = new MobDao.ClientesVendedorDao())
                    {
                        return await dao.GetForVendedorAsync(codigoLoja, codigoVendedor);
                    }
                }
                else
                {
                    using (ErpDao.ClientesVendedorDao dao = new ErpDao.ClientesVendedorDao())
                    {
                        return await dao.GetForVendedorAsync(codigoLoja, codigoVendedor);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Holds nothing disposable, since each inner DAO is scoped to a single call.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

}
