/*
 * Reads and writes Prospect rows in the local PDV mobile database through one connection that is
 * opened in the constructor and closed in Dispose. Lookups return null when nothing matches, and
 * every query runs synchronously inside an already-completed Task. InsertOrUpdateAsync matches
 * rows on idGuid together with codigoLoja, while the paging and search methods key on codigo.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class ProspectDao : IDisposable
    {
        /// <summary>
        /// Shared by every method; after Dispose it is closed and the instance must not be reused.
        /// </summary>
        private ContextPdvMobile context = null;
        public ProspectDao()
        {
            context = new ContextPdvMobile();
        }
        public ProspectDao(string pathDatabase)
        {
            context = new ContextPdvMobile(pathDatabase);
        }

        /// <summary>
        /// True once the table has been cleared. An empty table or several rows both return
        /// true.
        /// </summary>
        public async Task<bool> DeleteAllAsync()
        {
            int codigo = context.db.DeleteAll<Prospect>();
            if (codigo >= 0)
            {
                return await Task.FromResult(true);
            }
            return await Task.FromResult(false);
        }

        /// <summary>
        /// True only when exactly one row was removed.
        /// </summary>
        public async Task<bool> DeleteAsync(Prospect r)
        {
            int codigo = context.db.Delete(r);
            if (codigo.Equals(1))
            {
                return await Task.FromResult(true);
            }
            return await Task.FromResult(false);
        }
        /// <summary>
        /// Returns the first prospect with exactly this cnpjCpf, or null; GetCnpjCpfAsync runs the
        /// same query for internal callers.
        /// </summary>
        public async Task<Prospect> GetForCnpjCpfAsync(string cnpjCpf)
        {
            try
            {
                return await Task.FromResult(context.db.Table<Prospect>()
                    .FirstOrDefault(r => r.cnpjCpf == cnpjCpf));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<Prospect> GetAsync(long id)
        {
            try
            {
                return await Task.FromResult(context.db.Table<Prospect>()
                    .FirstOrDefault(r => r.codigo == id));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Looks up by idGuid, the same key InsertOrUpdateAsync uses together with codigoLoja.
        /// </summary>
        public async Task<Prospect> GetAsync(string idGuid)
        {
            try
            {
                return await Task.FromResult(context.db.Table<Prospect>()
                    .FirstOrDefault(r => r.idGuid == idGuid));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Limits the list to prospects stored with this tokenLoja.
        /// </summary>
        public async Task<List<Prospect>> GetListAsync(string tokenLoja)
        {
            var list = context.db.Table<Prospect>()
                .Where(r => r.tokenLoja == tokenLoja)
                .ToList();
            return await Task.FromResult(list);
        }
        public async Task<List<Prospect>> GetListAsync()
        {
            var list = context.db.Table<Prospect>()
                .ToList();
            return await Task.FromResult(list);
        }

        internal async Task<Prospect> GetCnpjCpfAsync(string cnpjCpf)
        {
            try
            {
                return await Task.FromResult(context.db.Table<Prospect>()
                    .FirstOrDefault(r => r.cnpjCpf == cnpjCpf));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Pages by codigo: up to max rows above id in ascending order, so the last codigo of one
        /// page starts the next.
        /// </summary>
        public async Task<List<Prospect>> GetListMaxAsync(int id, int max)
        {
            var list = context.db.Table<Prospect>()
                .Where(r => r.codigo > id)
                .OrderBy(r => r.codigo).Take(max)
                .ToList();
            return await Task.FromResult(list);
        }
        /// <summary>
        /// Returns the same object that was passed in.
        /// </summary>
        public async Task<Prospect> InsertAsync(Prospect r)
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
        /// <summary>
        /// Returns true only when every row in the list was inserted, whatever the size of
        /// the list.
        /// </summary>
        public async Task<bool> InsertAsync(List<Prospect> r)
        {
            try
            {
                var id = context.db.InsertAll(r, true);
                return await Task.FromResult(id == r.Count ? true : false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Matches on idGuid and codigoLoja; a prospect with the same idGuid in another store is
        /// inserted as a new row.
        /// </summary>
        public async Task<Prospect> InsertOrUpdateAsync(Prospect r)
        {
            try
            {
                Prospect exit = null;
                if (exit == null)
                    exit = context.db.Table<Prospect>().FirstOrDefault(c => c.idGuid == r.idGuid && c.codigoLoja == r.codigoLoja);
                if (exit != null)
                {
                    // Copying the stored codigo into r makes the update address the stored row,
                    // and the caller gets back r carrying that codigo.
                    r.codigo = exit.codigo;
                    context.db.Update(r);
                }
                else
                {
                    context.db.Insert(r);
                }
                return r;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// nome is matched anywhere in the text, while cnpjCpf, codigo, razao and cidade match by
        /// prefix; codigo is compared with LIKE, so "12" also finds 120.
        /// </summary>
        internal async Task<List<Prospect>> GetListSearchAsync(string valor)
        {
            try
            {
                var inicio = valor + "%";
                var sqlQuery = "SELECT * FROM Prospect WHERE nome like ? OR" +
                    " cnpjCpf like ? OR codigo like ? OR razao LIKE ? " +
                    "OR cidade LIKE ? ORDER BY nome";
                // The in-memory OrderBy runs after the SQL ORDER BY nome, so the final list is
                // sorted by codigo.
                var list = context.db.Query<Prospect>(sqlQuery, "%" + valor + "%", inicio, inicio, inicio, inicio)
                    .OrderBy(r => r.codigo).ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Closes and disposes the connection shared by all methods of this instance.
        /// </summary>
        public void Dispose()
        {
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
