/*
 * Looks up companies in the mobile or ERP store, chosen once by the constructor flag. Each call
 * opens an inner DAO, awaits it inside using and returns its result unchanged, and the two methods
 * share only that flag.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ErpDao = ForcaDeVendas.Dominio.PDVErp.Dao;
using MobDao = ForcaDeVendas.Dominio.PDVMobile.Dao;

namespace ForcaDeVendas.Dominio.GenericDao
{
    public class EmpresaDao : IDisposable
    {
        readonly bool originDb;
        public EmpresaDao(bool originDb)
        {
            this.originDb = originDb;
        }


        /// <summary>
        /// Finds a company by the token string, forwarded unchanged; what the token is matched
        /// against is up to the inner DAO.
        /// </summary>
        public async Task<Empresa> GetAsync(string token)
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.EmpresaDao dao = new MobDao.EmpresaDao())
                    {
                        return await dao.GetAsync(token);
                    }
                }
                else
                {
                    using (ErpDao.EmpresaDao dao = new ErpDao.EmpresaDao())
                    {
                        return await dao.GetAsync(token);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Lists every company of the selected store.
        /// </summary>
        public async Task<List<Empresa>> GetListAsync()
        {
            try
            {
                if (originDb)
                {
                    using (MobDao.EmpresaDao dao = new MobDao.EmpresaDao())
                    {
                        return await dao.GetListAsync();
                    }
                }
                else
                {
                    using (ErpDao.EmpresaDao dao = new ErpDao.EmpresaDao())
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
        /// No resources are held between calls, so disposal only suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

}
