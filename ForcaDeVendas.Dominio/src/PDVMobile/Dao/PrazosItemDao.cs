/*
 * Reads and writes PrazosItem rows through a ContextPdvMobile connection created per instance,
 * keyed throughout on id. Every method runs synchronously and hands back a completed Task. Besides
 * single and batch inserts and deletes, it offers an update-or-insert and paging ordered by id.
 */
using ForcaDeVendas.Dominio.Interfaces;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class PrazosItemDao : IDataActionDb<PrazosItem>, IDisposable
    {

        /// <summary>
        /// Created by either constructor, optionally at pathDatabase, and closed in Dispose.
        /// </summary>
        ContextPdvMobile context;
        public PrazosItemDao()
        {
            this.context = new ContextPdvMobile();
        }
        public PrazosItemDao(string pathDatabase)
        {
            this.context = new ContextPdvMobile(pathDatabase);
        }

        /// <summary>
        /// True only when Delete reports exactly one removed row; 0 gives false.
        /// </summary>
        public async Task<bool> DeleteAsync(PrazosItem r)
        {
            var codigo = context.db.Delete(r);
            if (codigo.Equals(1))
            {
                return await Task.FromResult(true);
            }
            else
            {
                return await Task.FromResult(false);
            }
        }

        public async Task<bool> DeleteAllAsync()
        {
            // The returned count is the number of rows removed, so any non-negative count means
            // the table was cleared, whether it held zero rows or several.
            var codigo = context.db.DeleteAll<PrazosItem>();
            if (codigo >= 0)
            {
                return await Task.FromResult(true);
            }
            else
            {
                return await Task.FromResult(false);
            }
        }

        /// <summary>
        /// Returns null when no row has that id.
        /// </summary>
        public async Task<PrazosItem> GetAsync(int id)
        {
            try
            {
                return await Task.FromResult(context.db.Table<PrazosItem>().FirstOrDefault(r => r.id == id));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<PrazosItem>> GetListAsync()
        {
            var r = context.db.Table<PrazosItem>().ToList();
            return await Task.FromResult(r);
        }

        /// <summary>
        /// Up to max rows with id greater than the given id, ascending by id. Example: ids 2, 5, 9
        /// and 12 with id 5 and max 2 give 9 and 12; feeding the last id back in gets the next
        /// page.
        /// </summary>
        public async Task<List<PrazosItem>> GetListMaxAsync(int id, int max)
        {
            var r = context.db.Table<PrazosItem>().Where(r => r.id > id).OrderBy(r => r.id).Take(max).ToList();
            return await Task.FromResult(r);
        }

        /// <summary>
        /// Returns the instance passed in rather than a reloaded row.
        /// </summary>
        public async Task<PrazosItem> InsertAsync(PrazosItem r)
        {
            try
            {
                var id = context.db.Insert(r);
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> InsertAsync(List<PrazosItem> r)
        {
            try
            {
                // InsertAll returns the count of inserted rows, which is compared with the
                // number of items in the list.
                var id = context.db.InsertAll(r, true);
                // Example: 3 items with 3 rows inserted gives true; an empty list gives true too.
                return await Task.FromResult(id == r.Count ? true : false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Always throws NotSupportedException.
        /// </summary>
        public Task save()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Update-or-insert keyed on id: a match leads to Update, no match to Insert. The result is
        /// true whenever no exception escapes, whatever count either call reports.
        /// </summary>
        public async Task<bool> UpdateAsync(PrazosItem r)
        {
            try
            {
                var exit = context.db.Table<PrazosItem>().FirstOrDefault(c => c.id == r.id);
                if (exit != null)
                {
                    r.id = exit.id;
                    context.db.Update(r);
                }
                else
                {
                    context.db.Insert(r);
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Closes and then disposes the db; the instance should not be used after this.
        /// </summary>
        public void Dispose()
        {
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
