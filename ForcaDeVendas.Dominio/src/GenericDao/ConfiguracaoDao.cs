/*
 * Reads ERP configuration rows and a current date and time from either the mobile or the ERP
 * store, as chosen by the constructor flag. Each call creates and disposes its own inner DAO.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ErpDao = ForcaDeVendas.Dominio.PDVErp.Dao;
using MobDao = ForcaDeVendas.Dominio.PDVMobile.Dao;

namespace ForcaDeVendas.Dominio.GenericDao
{
    public class ConfiguracaoDao : IDisposable
    {
        readonly bool originDb;

        public ConfiguracaoDao(bool originDb)
        {
            this.originDb = originDb;
        }

        /// <summary>
        /// The mobile side reads through GetListAsync, the ERP side through GetConfiguracaoAll;
        /// both yield ConfiguracaoErp lists.
        /// </summary>
        public async Task<List<ConfiguracaoErp>> GetConfiguracaoAll()
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.ConfiguracaoDao dao = new MobDao.ConfiguracaoDao())
                    {
                        return await dao.GetListAsync();
                    }
                }
                else
                {
                    using (ErpDao.ConfiguracaoDao dao = new ErpDao.ConfiguracaoDao())
                    {
                        return await dao.GetConfiguracaoAll();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The two branches take the time from different places: the mobile branch returns
        /// DateTime.Now from this machine's local clock without querying its DAO, while the ERP
        /// branch asks the ERP DAO. Callers comparing times from the two sources get clocks of
        /// different origin.
        /// </summary>
        public async Task<DateTime> GetDateTime()
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.ConfiguracaoDao dao = new MobDao.ConfiguracaoDao())
                    {
                        return DateTime.Now;
                    }
                }
                else
                {
                    using (ErpDao.ConfiguracaoDao dao = new ErpDao.ConfiguracaoDao())
                    {
                        return await dao.GetDateTime();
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
