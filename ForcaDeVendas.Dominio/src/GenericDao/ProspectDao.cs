/*
 * Routes Prospect reads and writes to one of two backing data-access classes, picked once by the
 * constructor flag: true sends every call to PDVMobile.Dao.ProspectDao, false to
 * PDVErp.Dao.ProspectDao. Each method opens a new inner dao in a using block, forwards its
 * arguments, and disposes the inner dao when it leaves the block, so this wrapper keeps no
 * connection or cache between calls. The async methods await inside the block; the others return
 * the inner task as is. Caught exceptions are rethrown to the caller.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.GenericDao
{
    public class ProspectDao : IDisposable
    {
        /// <summary>
        /// Selects the backing store for every method; it is assigned only by the constructor.
        /// </summary>
        private bool originDb;

        public ProspectDao(bool originDb)
        {
            this.originDb = originDb;
        }

        /// <summary>
        /// Returns the inner dao's delete task without awaiting it and has no try/catch, so any
        /// exception reaches the caller either directly or through the task.
        /// </summary>
        public Task<bool> DeleteAsync(Prospect r)
        {
            if (originDb)
            {
                using (PDVMobile.Dao.ProspectDao dao = new PDVMobile.Dao.ProspectDao())
                {
                    return dao.DeleteAsync(r);
                }
            }
            else
            {
                using (PDVErp.Dao.ProspectDao dao = new PDVErp.Dao.ProspectDao())
                {
                    return dao.DeleteAsync(r);
                }
            }
        }

        /// <summary>
        /// Looks a prospect up by integer code in the chosen store; whatever the inner dao returns
        /// is passed through unchanged.
        /// </summary>
        public async Task<Prospect> GetAsync(int codigo)
        {
            try
            {
                if (originDb)
                {
                    using (PDVMobile.Dao.ProspectDao dao = new PDVMobile.Dao.ProspectDao())
                    {
                        return await dao.GetAsync(codigo);
                    }
                }
                else
                {
                    using (PDVErp.Dao.ProspectDao dao = new PDVErp.Dao.ProspectDao())
                    {
                        return await dao.GetAsync(codigo);
                    }
                }

            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Same routing as the integer overload, keyed by a GUID string instead.
        /// </summary>
        public async Task<Prospect> GetAsync(string idGuid)
        {
            try
            {
                if (originDb)
                {
                    using (PDVMobile.Dao.ProspectDao dao = new PDVMobile.Dao.ProspectDao())
                    {
                        return await dao.GetAsync(idGuid);
                    }
                }
                else
                {
                    using (PDVErp.Dao.ProspectDao dao = new PDVErp.Dao.ProspectDao())
                    {
                        return await dao.GetAsync(idGuid);
                    }
                }

            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Finds a prospect by the cnpjCpf value; the inner task is returned without awaiting.
        /// </summary>
        public Task<Prospect> GetCnpjCpfAsync(string cnpjCpf)
        {
            try
            {
                if (originDb)
                {
                    using (PDVMobile.Dao.ProspectDao dao = new PDVMobile.Dao.ProspectDao())
                    {
                        return dao.GetCnpjCpfAsync(cnpjCpf);
                    }
                }
                else
                {
                    using (PDVErp.Dao.ProspectDao dao = new PDVErp.Dao.ProspectDao())
                    {
                        return dao.GetCnpjCpfAsync(cnpjCpf);
                    }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The two stores name this listing differently, GetListAsync on the mobile dao and
        /// GetListAll on the ERP dao, so the branches are not symmetric.
        /// </summary>
        public Task<List<Prospect>> GetListAsync()
        {
            try
            {
                if (originDb)
                {
                    using (PDVMobile.Dao.ProspectDao dao = new PDVMobile.Dao.ProspectDao())
                    {
                        return dao.GetListAsync();
                    }
                }
                else
                {
                    using (PDVErp.Dao.ProspectDao dao = new PDVErp.Dao.ProspectDao())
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
        /// Searches prospects by the nome text; the matching rule is decided by the inner dao.
        /// </summary>
        public async Task<List<Prospect>> GetListSearchAsync(string nome)
        {
            try
            {
                if (originDb)
                {
                    using (PDVMobile.Dao.ProspectDao dao = new PDVMobile.Dao.ProspectDao())
                    {
                        return await dao.GetListSearchAsync(nome);
                    }
                }
                else
                {
                    using (PDVErp.Dao.ProspectDao dao = new PDVErp.Dao.ProspectDao())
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
        /// The name mapping here is the reverse of GetListAsync: the mobile branch calls
        /// GetListAsync(tokenLoja) while the ERP branch calls GetListAll(tokenLoja).
        /// </summary>
        public async Task<List<Prospect>> GetListAll(string tokenLoja)
        {
            try
            {
                if (originDb)
                {
                    using (PDVMobile.Dao.ProspectDao dao = new PDVMobile.Dao.ProspectDao())
                    {
                        return await dao.GetListAsync(tokenLoja);
                    }
                }
                else
                {
                    using (PDVErp.Dao.ProspectDao dao = new PDVErp.Dao.ProspectDao())
                    {
                        return await dao.GetListAll(tokenLoja);
                    }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Saves a prospect through the chosen store and returns the inner dao's result rather than
        /// r; there is no try/catch, so failures propagate as thrown.
        /// </summary>
        public async Task<Prospect> InsertOrUpdateAsync(Prospect r)
        {
            if (originDb)
            {
                using (PDVMobile.Dao.ProspectDao dao = new PDVMobile.Dao.ProspectDao())
                {
                    return await dao.InsertOrUpdateAsync(r);
                }
            }
            else
            {
                using (PDVErp.Dao.ProspectDao dao = new PDVErp.Dao.ProspectDao())
                {
                    return await dao.InsertOrUpdateAsync(r);
                }
            }

        }

        /// <summary>
        /// Only suppresses finalization; the wrapper owns no resources of its own, since each
        /// method disposes its inner dao.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

    }
}
