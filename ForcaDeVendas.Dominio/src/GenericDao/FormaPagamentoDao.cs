/*
 * Lists payment methods from the mobile store when originDb is true and from the ERP store
 * otherwise, through an inner DAO created and disposed in each call.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ErpDao = ForcaDeVendas.Dominio.PDVErp.Dao;
using MobDao = ForcaDeVendas.Dominio.PDVMobile.Dao;

namespace ForcaDeVendas.Dominio.GenericDao
{
    public class FormaPagamentoDao : IDisposable
    {
        readonly bool originDb;
        public FormaPagamentoDao(bool originDb)
        {
            this.originDb = originDb;
        }

        /// <summary>
        /// Both branches call GetListAsync on their DAO and await it before disposal; exceptions
        /// are rethrown.
        /// </summary>
        public async Task<List<FormaPagamento>> GetListAsync()
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.FormaPagamentoDao dao = new MobDao.FormaPagamentoDao())
                    {
                        return await dao.GetListAsync();
                    }
                }
                else
                {
                    using (ErpDao.FormaPagamentoDao dao = new ErpDao.FormaPagamentoDao())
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
        /// Holds nothing disposable beyond the call-scoped inner DAO.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

}
