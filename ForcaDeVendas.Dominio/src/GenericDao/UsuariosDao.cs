/*
 * Routes UsuarioErp queries to PDVMobile.Dao.UsuariosDao when the constructor flag is true and to
 * PDVErp.Dao.UsuariosDao when it is false. The queries cover listing all users, listing by
 * tokenLoja, and looking up a user or a supervisor from tokenLoja, nome and senha. Each call
 * opens, awaits and disposes its own inner dao.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.GenericDao
{
    public class UsuariosDao : IDisposable
    {
        /// <summary>
        /// Fixed at construction and read by every method to pick the branch.
        /// </summary>
        private readonly bool originDb;

        public UsuariosDao(bool originDb)
        {
            this.originDb = originDb;
        }

        /// <summary>
        /// Lists all users; the mobile dao names this GetListAsync and the ERP dao GetListAllAsync.
        /// </summary>
        public async Task<List<UsuarioErp>> GetListAllAsync()
        {
            try
            {
                if (originDb)
                {
                    using (PDVMobile.Dao.UsuariosDao dao = new PDVMobile.Dao.UsuariosDao())
                    {
                        return await dao.GetListAsync();
                    }
                }
                else
                {
                    using (PDVErp.Dao.UsuariosDao dao = new PDVErp.Dao.UsuariosDao())
                    {
                        return await dao.GetListAllAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Passes tokenLoja, nome and senha untouched to the inner dao, which does the matching;
        /// the result is returned as is.
        /// </summary>
        public async Task<UsuarioErp> GetAsync(string tokenLoja, string nome, string senha)
        {
            try
            {
                if (originDb)
                {
                    using (PDVMobile.Dao.UsuariosDao dao = new PDVMobile.Dao.UsuariosDao())
                    {
                        return await dao.GetAsync(tokenLoja, nome, senha);
                    }
                }
                else
                {
                    using (PDVErp.Dao.UsuariosDao dao = new PDVErp.Dao.UsuariosDao())
                    {
                        return await dao.GetAsync(tokenLoja, nome, senha);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same arguments and routing as GetAsync, but calls the inner GetSupervisorAsync, so the
        /// choice of supervisor records is made in the inner dao.
        /// </summary>
        public async Task<UsuarioErp> GetSupervisorAsync(string tokenLoja, string nome, string senha)
        {
            try
            {
                if (originDb)
                {
                    using(PDVMobile.Dao.UsuariosDao dao = new PDVMobile.Dao.UsuariosDao())
                    {
                        return await dao.GetSupervisorAsync(tokenLoja, nome, senha);
                    }
                }
                else
                {
                    using (PDVErp.Dao.UsuariosDao dao = new PDVErp.Dao.UsuariosDao())
                    {
                        return await dao.GetSupervisorAsync(tokenLoja, nome, senha);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        } 

        /// <summary>
        /// Users for one tokenLoja; this method has no try/catch, so inner failures propagate
        /// directly.
        /// </summary>
        public async Task<List<UsuarioErp>> GetListAsync(string tokenLoja)
        {
            if (originDb)
            {
                using (PDVMobile.Dao.UsuariosDao dao = new PDVMobile.Dao.UsuariosDao())
                {
                    return await dao.GetListAsync(tokenLoja);
                }
            }
            else
            {
                using (PDVErp.Dao.UsuariosDao dao = new PDVErp.Dao.UsuariosDao())
                {
                    return await dao.GetListAsync(tokenLoja);
                }
            }
        }

        /// <summary>
        /// Suppresses finalization; each method already disposes its own inner dao.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
