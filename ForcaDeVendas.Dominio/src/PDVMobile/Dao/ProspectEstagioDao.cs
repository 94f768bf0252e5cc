/*
 * Reads and writes ProspectEstagio rows through the database connection of a ContextPdvMobile,
 * opened either at its default location or at a given path. Each method does its work
 * synchronously on the calling thread and wraps the result in an already completed task, so
 * awaiting adds no concurrency. GetAsync matches codigoLoja together with either codigo or idGuid,
 * while InsertOrUpdateAsync matches on idGuid alone. The instance owns the connection, and Dispose
 * closes it, so it should be called last.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

using ForcaDeVendas.Dominio.PDVMobile.Models;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class ProspectEstagioDao : IDisposable
    {

        /// <summary>
        /// Created in either constructor and used by every method. Dispose closes its connection.
        /// </summary>
        private ContextPdvMobile context;

        public ProspectEstagioDao()
        {
            context = new ContextPdvMobile();

        }

        /// <summary>
        /// pathDatabase is passed on to ContextPdvMobile, so callers can open a database other than
        /// the default one.
        /// </summary>
        public ProspectEstagioDao(string pathDatabase)
        {
            context = new ContextPdvMobile(pathDatabase);

        }
        #region Metodos Assincrono

        /// <summary>
        /// Runs synchronously on the caller's thread and returns an already completed task. Returns
        /// true once the table has been cleared, whether it held no rows, one or several.
        /// </summary>
        public async Task<bool> DeleteAllAsync()
        {
            int codigo = context.db.DeleteAll<ProspectEstagio>();
            if (codigo >= 0)
            {
                return await Task.FromResult(true);
            }

            return await Task.FromResult(false);
        }

        public async Task<bool> DeleteAsync(ProspectEstagio r)
        {
            int codigo = context.db.Delete(r);
            // True only when exactly one row was removed. A record with no stored counterpart
            // gives 0 and so false.
            if (codigo.Equals(1))
            {
                return await Task.FromResult(true);
            }

            return await Task.FromResult(false);
        }


        public async Task<ProspectEstagio> GetAsync(int id, int codigoLoja)
        {
            try
            {
                // Both codigo and codigoLoja must match, so the same codigo stored under another
                // codigoLoja yields null.
                ProspectEstagio r = context.db.Table<ProspectEstagio>()
                    .FirstOrDefault(p => (p.codigo == id) && (p.codigoLoja == codigoLoja));
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<ProspectEstagio> GetAsync(string idGuid, int codigoLoja)
        {
            try
            {
                ProspectEstagio r = context.db.Table<ProspectEstagio>()
                    .FirstOrDefault(p => p.idGuid == idGuid && p.codigoLoja == codigoLoja);
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<ProspectEstagio>> GetListAsync()
        {
            List<ProspectEstagio> list = context.db.Table<ProspectEstagio>().ToList();
            return await Task.FromResult(list);
        }

        public async Task<ProspectEstagio> InsertAsync(ProspectEstagio r)
        {
            try
            {
                // The returned count is discarded. The caller gets back the same instance it
                // passed in, including anything the insert wrote onto it.
                int id = context.db.Insert(r);
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// True only when the insert count equals the list size, so a list of two or more rows
        /// yields true when all were inserted.
        /// </summary>
        public async Task<bool> InsertAsync(List<ProspectEstagio> r)
        {
            try
            {
                int id = context.db.InsertAll(r);
                return await Task.FromResult((id == r.Count) ? true : false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<ProspectEstagio> InsertOrUpdateAsync(ProspectEstagio r)
        {
            try
            {
                // Because exit starts as null, the lookup below always runs. It matches on idGuid
                // only, so a row with that idGuid under any codigoLoja counts as existing.
                ProspectEstagio exit = null;
                if (exit == null)
                    exit = context.db.Table<ProspectEstagio>().FirstOrDefault(c => c.idGuid == r.idGuid);

                if (exit != null)
                {
                    // The incoming record takes the codigo already stored for that idGuid before
                    // Update runs, so whatever codigo the caller supplied is replaced.
                    r.codigo = exit.codigo;
                    context.db.Update(r);
                }
                else
                {
                    context.db.Insert(r);
                }
                // The same incoming record is the result in both branches. It is returned directly
                // rather than through Task.FromResult.
                return r;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        public void Dispose()
        {
            // The connection is closed and then disposed. Finalization is suppressed because the
            // connection has been released here.
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }

    }
}
