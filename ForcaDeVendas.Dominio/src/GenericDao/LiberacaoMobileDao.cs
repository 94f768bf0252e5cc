/*
 * Lists MobileDispositivo records from the mobile or ERP store, according to the flag fixed at
 * construction. Each call opens and disposes its own inner DAO.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ErpDao = ForcaDeVendas.Dominio.PDVErp.Dao;
using MobDao = ForcaDeVendas.Dominio.PDVMobile.Dao;

namespace ForcaDeVendas.Dominio.GenericDao
{
    public class LiberacaoMobileDao : IDisposable
    {

        readonly bool originDb;

        public LiberacaoMobileDao(bool originDb)
        {
            this.originDb = originDb;
        }

        /// <summary>
        /// Returns the device list of the selected store, awaited before the DAO is disposed;
        /// exceptions are rethrown.
        /// </summary>
        public async Task<List<MobileDispositivo>> GetListAsync()
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.LiberacaoMobileDao dao = new MobDao.LiberacaoMobileDao())
                    {
                        return await dao.GetListAsync();
                    }
                }
                else
                {
                    using (ErpDao.LiberacaoMobileDao dao = new ErpDao.LiberacaoMobileDao())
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
        /// Holds no resources of its own, so disposal only suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

}
