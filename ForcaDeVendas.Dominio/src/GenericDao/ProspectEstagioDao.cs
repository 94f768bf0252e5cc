/*
 * Routes ProspectEstagio lookups, listing, saving and deleting to PDVMobile.Dao.ProspectEstagioDao
 * when the constructor flag is true and to PDVErp.Dao.ProspectEstagioDao when it is false. Every
 * method builds a fresh inner dao in a using block and forwards to it, so nothing is held between
 * calls and the flag is the only state.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.GenericDao
{
    public class ProspectEstagioDao : IDisposable
    {
        /// <summary>
        /// Set at construction and never changed afterwards in this class.
        /// </summary>
        private bool originDb;

        public ProspectEstagioDao(bool originDb)
        {
            this.originDb = originDb;
        }

        /// <summary>
        /// Returns the inner delete task directly, outside any try/catch.
        /// </summary>
        public Task<bool> DeleteAsync(ProspectEstagio r)
        {
            if (originDb)
            {
                using (PDVMobile.Dao.ProspectEstagioDao dao = new PDVMobile.Dao.ProspectEstagioDao())
                {
                    return dao.DeleteAsync(r);
                }
            }
            else
            {
                using (PDVErp.Dao.ProspectEstagioDao dao = new PDVErp.Dao.ProspectEstagioDao())
                {
                    return dao.DeleteAsync(r);
                }
            }
        }


        /// <summary>
        /// Both lookup overloads take codigoLoja alongside the key and forward both unchanged to
        /// the inner dao.
        /// </summary>
        public async Task<ProspectEstagio> GetAsync(int codigo, int codigoLoja)
        {
            try
            {
                if (originDb)
                {
                    using (PDVMobile.Dao.ProspectEstagioDao dao = new PDVMobile.Dao.ProspectEstagioDao())
                    {
                        return await dao.GetAsync(codigo, codigoLoja);
                    }
                }
                else
                {
                    using (PDVErp.Dao.ProspectEstagioDao dao = new PDVErp.Dao.ProspectEstagioDao())
                    {
                        return await dao.GetAsync(codigo, codigoLoja);
                    }
                }

            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// GUID-string variant of the lookup, with the same routing and the same codigoLoja
        /// pass-through.
        /// </summary>
        public async Task<ProspectEstagio> GetAsync(string idGuid, int codigoLoja)
        {
            try
            {
                if (originDb)
                {
                    using (PDVMobile.Dao.ProspectEstagioDao dao = new PDVMobile.Dao.ProspectEstagioDao())
                    {
                        return await dao.GetAsync(idGuid, codigoLoja);
                    }
                }
                else
                {
                    using (PDVErp.Dao.ProspectEstagioDao dao = new PDVErp.Dao.ProspectEstagioDao())
                    {
                        return await dao.GetAsync(idGuid, codigoLoja);
                    }
                }

            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// The mobile branch calls GetListAsync and the ERP branch calls GetListAll; either task is
        /// returned without awaiting.
        /// </summary>
        public Task<List<ProspectEstagio>> GetListAsync()
        {
            try
            {
                if (originDb)
                {
                    using (PDVMobile.Dao.ProspectEstagioDao dao = new PDVMobile.Dao.ProspectEstagioDao())
                    {
                        return dao.GetListAsync();
                    }
                }
                else
                {
                    using (PDVErp.Dao.ProspectEstagioDao dao = new PDVErp.Dao.ProspectEstagioDao())
                    {
                        return dao.GetListAll();
                    }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Awaits the inner save and returns its result; exceptions propagate because there is no
        /// catch.
        /// </summary>
        public async Task<ProspectEstagio> InsertOrUpdateAsync(ProspectEstagio r)
        {
            if (originDb)
            {
                using (PDVMobile.Dao.ProspectEstagioDao dao = new PDVMobile.Dao.ProspectEstagioDao())
                {
                    return await dao.InsertOrUpdateAsync(r);
                }
            }
            else
            {
                using (PDVErp.Dao.ProspectEstagioDao dao = new PDVErp.Dao.ProspectEstagioDao())
                {
                    return await dao.InsertOrUpdateAsync(r);
                }
            }

        }

        /// <summary>
        /// Suppresses finalization only; there is nothing else to release.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

    }
}
