/*
 * Persists InforSincronizacaoDb rows through a ContextPdvMobile owned by each instance,
 * implementing IDataActionDb for that type. Lookups, paging and the insert-or-update all key on
 * codigo. Database calls run synchronously, so the returned tasks are already complete when handed
 * back. Dispose closes the instance's connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Dominio.Interfaces;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class InforSincronizacaoDao : IDataActionDb<InforSincronizacaoDb>
    {
        /// <summary>
        /// Connection owner for this instance, closed in Dispose.
        /// </summary>
        ContextPdvMobile context;

        public InforSincronizacaoDao()
        {
            context = new ContextPdvMobile();
        }

        public InforSincronizacaoDao(string pathDatabase)
        {
            // Uses the database file at pathDatabase instead of the context's default.
            context = new ContextPdvMobile(pathDatabase);
        }

        public async Task<bool> DeleteAsync(InforSincronizacaoDb r)
        {
            int codigo = context.db.Delete(r);
            // True only when exactly one row was deleted; a record with no matching row gives
            // false.
            if (codigo.Equals(1))
            {
                return await Task.FromResult(true);
            }
            return await Task.FromResult(false);
        }

        public async Task<bool> DeleteAllAsync()
        {
            int codigo = context.db.DeleteAll<InforSincronizacaoDb>();
            // A count of 0 from an empty table still counts as success.
            if (codigo >= 0)
            {
                return await Task.FromResult(true);
            }
            return await Task.FromResult(false);
        }

        public async Task<InforSincronizacaoDb> GetAsync(int id)
        {
            try
            {
                // Null when no row has that codigo.
                return await Task.FromResult(context.db.Table<InforSincronizacaoDb>().Where(r => r.codigo == id).FirstOrDefault());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<InforSincronizacaoDb>> GetListAsync()
        {
            List<InforSincronizacaoDb> list = context.db.Table<InforSincronizacaoDb>().ToList();
            return await Task.FromResult(list);
        }

        public async Task<List<InforSincronizacaoDb>> GetListMaxAsync(int id, int max)
        {
            // Key-set paging on codigo: codes above id, ascending, at most max; passing the last
            // codigo of one page fetches the next.
            List<InforSincronizacaoDb> list = context.db.Table<InforSincronizacaoDb>().Where(r => r.codigo > id).OrderBy(r => r.codigo).Take(max).ToList();
            return await Task.FromResult(list);
        }

        public async Task<InforSincronizacaoDb> InsertAsync(InforSincronizacaoDb r)
        {
            try
            {
                // The Insert count is discarded; r is returned unchanged.
                int id = context.db.Insert(r);
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> InsertAsync(List<InforSincronizacaoDb> r)
        {
            try
            {
                // True only when the inserted count equals the list size.
                int id = context.db.InsertAll(r, true);
                return await Task.FromResult((id == r.Count) ? true : false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> UpdateAsync(InforSincronizacaoDb r)
        {
            try
            {
                // A codigo with no stored row leads to an insert, so this method works as
                // insert-or-update.
                var exit = context.db.Table<InforSincronizacaoDb>().FirstOrDefault(c => c.codigo == r.codigo);

                if (exit != null)
                {
                    r.codigo = exit.codigo;
                    context.db.Update(r);
                }
                else
                {
                    context.db.Insert(r);
                }
                // True on both branches; only an exception signals failure.
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void Dispose()
        {
            // Closes and disposes the connection, ending this instance's use.
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
