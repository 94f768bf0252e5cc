/*
 * Reads client payment-method links from the mobile or the ERP store, picked by the flag given to
 * the constructor. The read goes through a short-lived inner DAO that is disposed after the
 * awaited call, and the flag is the only state kept.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ErpDao = ForcaDeVendas.Dominio.PDVErp.Dao;
using MobDao = ForcaDeVendas.Dominio.PDVMobile.Dao;

namespace ForcaDeVendas.Dominio.GenericDao
{
    public class ClienteFormaPagamentoDao : IDisposable
    {

        readonly bool originDb;
        public ClienteFormaPagamentoDao(bool originDb)
        {
            this.originDb = originDb;
        }

        /// <summary>
        /// Although this method is named GetListAllAsync, both branches call GetListAsync on their
        /// inner DAO, and the list is returned as received; any exception is rethrown.
        /// </summary>
        public async Task<List<ClienteFormaPagamento>> GetListAllAsync()
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.ClienteFormaPagamentoDao dao = new MobDao.ClienteFormaPagamentoDao())
                    {
                        return await dao.GetListAsync();
                    }
                }
                else
                {
                    using (ErpDao.ClienteFormaPagamentoDao dao = new ErpDao.ClienteFormaPagamentoDao())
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


        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

}
