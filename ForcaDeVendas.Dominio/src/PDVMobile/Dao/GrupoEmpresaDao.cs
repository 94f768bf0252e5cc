/*
 * Persists GrupoEmpresa rows through a ContextPdvMobile owned by each instance, implementing
 * IDataActionDb for that type. Unlike the other DAOs here, the single-row lookup, paging and
 * update match on id rather than codigo. Database calls run synchronously and the returned tasks
 * are already complete. Dispose closes the instance's connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Dominio.Interfaces;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class GrupoEmpresaDao : IDataActionDb<GrupoEmpresa>
    {
        /// <summary>
        /// Connection owner for this instance, closed in Dispose.
        /// </summary>
        ContextPdvMobile context;

        public GrupoEmpresaDao()
        {
            context = new ContextPdvMobile();
        }

        public GrupoEmpresaDao(string pathDatabase)
        {
            // Uses the database file at pathDatabase instead of the context's default.
            context = new ContextPdvMobile(pathDatabase);
        }

        public async Task<bool> DeleteAsync(GrupoEmpresa r)
        {
            int codigo = context.db.Delete(r);
            // True only when exactly one row was deleted.
            if (codigo.Equals(1))
            {
                return await Task.FromResult(true);
            }
            return await Task.FromResult(false);
        }

        public async Task<bool> DeleteAllAsync()
        {
            int codigo = context.db.DeleteAll<GrupoEmpresa>();
            // Any non-negative count is success, including 0 for an empty table.
            if (codigo >= 0)
            {
                return await Task.FromResult(true);
            }
            return await Task.FromResult(false);
        }

        public async Task<GrupoEmpresa> GetAsync(int id)
        {
            try
            {
                // Null when no row has that id.
                return await Task.FromResult(context.db.Table<GrupoEmpresa>().Where(r => r.id == id).FirstOrDefault());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<GrupoEmpresa>> GetListAsync()
        {
            List<GrupoEmpresa> list = context.db.Table<GrupoEmpresa>().ToList();
            return await Task.FromResult(list);
        }

        public async Task<List<GrupoEmpresa>> GetListMaxAsync(int id, int max)
        {
            // Key-set paging on id: rows with id above the given value, ascending, at most max;
            // e.g. id 0 and max 20 return the first 20 rows.
            List<GrupoEmpresa> list = context.db.Table<GrupoEmpresa>()
                .Where(r => r.id > id)
                .OrderBy(r => r.id)
                .Take(max)
                .ToList();
            return await Task.FromResult(list);
        }

        public async Task<GrupoEmpresa> InsertAsync(GrupoEmpresa r)
        {
            try
            {
                // The Insert count is ignored and r itself is returned.
                int id = context.db.Insert(r);
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> InsertAsync(List<GrupoEmpresa> r)
        {
            try
            {
                // True when every item was inserted, e.g. a count of 4 for a list of 4; any other
                // count gives false.
                int id = context.db.InsertAll(r, true);
                return await Task.FromResult((id == r.Count) ? true : false);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public async Task<bool> UpdateAsync(GrupoEmpresa r)
        {
            try
            {
                // A row is found only by r.id, so an id with no stored row falls through to an
                // insert, making this insert-or-update.
                var exit = context.db.Table<GrupoEmpresa>().FirstOrDefault(c => c.id == r.id);

                if (exit != null)
                {
                    r.id = exit.id;
                    context.db.Update(r);
                }
                else
                {
                    context.db.Insert(r);
                }
                // Returns true on both branches; failures surface as exceptions.
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void Dispose()
        {
            // Closes and disposes the connection; do not call other methods afterwards.
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
