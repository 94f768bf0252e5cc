/*
 * Stores Messaging records in SQLite using the default database of a ContextPdvMobile, keyed by id
 * rather than codigo. Reads, inserts, deletes and the id-based upsert run synchronously and return
 * completed Tasks; failures propagate to the caller. Dispose closes the connection the instance
 * owns.
 */
using ForcaDeVendas.Dominio.Interfaces;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class MessagingDao : IDataActionDb<Messaging>
    {
        private ContextPdvMobile context;

        /// <summary>
        /// The sole constructor opens the default database, so this DAO cannot target another file.
        /// </summary>
        public MessagingDao()
        {
            context = new ContextPdvMobile();
        }

        /// <summary>
        /// True only when a single row was deleted for r's primary key.
        /// </summary>
        public async Task<bool> DeleteAsync(Messaging r)
        {
            var result = context.db.Delete(r);
            if (result.Equals(1))
                return await Task.FromResult(true);
            else
                return await Task.FromResult(false);
        }

        public async Task<Messaging> GetAsync(int id)
        {
            try
            {
                // Returns null when no message has that id.
                return await Task.FromResult(context.db.Table<Messaging>().Where(r => r.id == id).FirstOrDefault());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<Messaging>> GetListAsync()
        {
            var result = context.db.Table<Messaging>().ToList();
            return await Task.FromResult(result);
        }

        public async Task<List<Messaging>> GetListMaxAsync(int id, int max)
        {
            // Batches by id: up to max messages with id above the given one, ascending; e.g. id 0,
            // max 10 returns the first ten, and the last id returned starts the next call.
            var result = context.db.Table<Messaging>().Where(r => r.id > id).OrderBy(r => r.id).Take(max).ToList();
            return await Task.FromResult(result);
        }

        public async Task<Messaging> InsertAsync(Messaging r)
        {
            try
            {
                var result = context.db.Insert(r);
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public Task save()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Upsert on id: updates the stored message or inserts r when none has that id; errors are
        /// rethrown.
        /// </summary>
        public async Task<bool> UpdateAsync(Messaging r)
        {
            try
            {
                var exit = context.db.Table<Messaging>().FirstOrDefault(c => c.id == r.id);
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
        public void Dispose()
        {
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
