/*
 * Stores and reads FuncionarioChat rows in the local database held by a ContextPdvMobile,
 * implementing IDataActionDb for that type. Each instance creates its own context in its
 * constructor and closes that connection in Dispose, so an instance must not be used after
 * disposing. The Task-returning methods run their database calls synchronously and hand back tasks
 * that are already complete, so awaiting them does not move work off the calling thread. Database
 * exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Dominio.Interfaces;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class FuncionarioChatDao : IDataActionDb<FuncionarioChat>
    {
        /// <summary>
        /// Connection owner for every method of this instance; it is created once in the
        /// constructor and closed in Dispose.
        /// </summary>
        ContextPdvMobile context;

        public FuncionarioChatDao()
        {
            context = new ContextPdvMobile();
        }

        /// <summary>
        /// Opens the context on the database file at pathDatabase instead of the context's default.
        /// </summary>
        public FuncionarioChatDao(string pathDatabase)
        {
            context = new ContextPdvMobile(pathDatabase);
        }

        public async Task<bool> DeleteAsync(FuncionarioChat r)
        {
            int codigo = context.db.Delete(r);
            // True only when exactly one row was removed; a record that matches no row gives 0 and
            // so false.
            if (codigo.Equals(1))
            {
                return await Task.FromResult(true);
            }
            return await Task.FromResult(false);
        }

        public async Task<bool> DeleteAllAsync()
        {
            int codigo = context.db.DeleteAll<FuncionarioChat>();
            // Any non-negative count is success, so clearing a table that is already empty (0
            // rows) still returns true.
            if (codigo >= 0)
            {
                return await Task.FromResult(true);
            }
            return await Task.FromResult(false);
        }

        public async Task<FuncionarioChat> GetAsync(int id)
        {
            try
            {
                // Matches on codigo, not on id; returns null when no row has that codigo.
                return await Task.FromResult(context.db.Table<FuncionarioChat>().Where(r => r.codigo == id).FirstOrDefault());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<FuncionarioChat>> GetListAsync()
        {
            List<FuncionarioChat> list = context.db.Table<FuncionarioChat>().ToList();
            return await Task.FromResult(list);
        }

        public async Task<List<FuncionarioChat>> GetListForFuncionarioAsync(int codigoFuncionarioChat, int codigoFuncionarioConversa)
        {
            // Both codes are integers formatted into the SQL text; the rows kept belong to chat
            // codigoFuncionarioChat and have codigoFuncionarioConversa as either
            // codigoFuncionarioDe or codigoFuncionarioPara, ordered by dataCadastro ascending.
            var list = context.db.Query<FuncionarioChat>(string.Format(@"SELECT * FROM FuncionarioChat
                                                        WHERE codigoFuncionarioChat = {0} 
                                                        AND (codigoFuncionarioDe = {1} 
                                                        OR codigoFuncionarioPara = {1}) 
                                                        ORDER BY dataCadastro", codigoFuncionarioChat, codigoFuncionarioConversa)).ToList();
            return await Task.FromResult(list);
        }

        public async Task<List<FuncionarioChat>> GetListMaxAsync(int id, int max)
        {
            // Key-set paging: rows with codigo above id, ascending, at most max; e.g. id 100 and
            // max 50 return up to 50 codes after 100, and passing the last codigo returned fetches
            // the next page.
            List<FuncionarioChat> list = context.db.Table<FuncionarioChat>().Where(r => r.codigo > id).OrderBy(r => r.codigo).Take(max).ToList();
            return await Task.FromResult(list);
        }

        public async Task<FuncionarioChat> InsertAsync(FuncionarioChat r)
        {
            try
            {             
                // The row count returned by Insert is not used; the caller gets back the same
                // object r.
                int id = context.db.Insert(r);
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<FuncionarioChat>> GetNomeAsync(string serach)
        {
            try
            {
                // The term is upper-cased and wrapped in wildcards, so "ana" becomes the bound
                // parameter "%ANA%"; it is passed as a parameter, not spliced into the SQL. A null
                // serach throws at ToUpper.
                var list = context.db.Query<FuncionarioChat>("SELECT * FROM FuncionarioChat WHERE nome LIKE ?", "%" + serach.ToUpper() + "%").ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> InsertAsync(List<FuncionarioChat> r)
        {
            try
            {
                // Inserts the whole list in one call; success means the reported count equals the
                // list size, e.g. 5 of 5 gives true and any other count gives false.
                int id = context.db.InsertAll(r, true);
                return await Task.FromResult((id == r.Count) ? true : false);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public async Task<bool> UpdateAsync(FuncionarioChat r)
        {
            try
            {
                // Looks for a stored row first by idApi, then by codigo, so a record is matched by
                // idApi even when its codigo differs.
                var exit = context.db.Table<FuncionarioChat>().FirstOrDefault(c => c.idApi == r.idApi);
                if (exit == null) exit = context.db.Table<FuncionarioChat>().FirstOrDefault(c => c.codigo == r.codigo);

                if (exit != null)
                {
                    // r takes the found row's id before Update, aligning an incoming r whose id is
                    // unset or different with the stored row.
                    r.id = exit.id;
                    context.db.Update(r);
                }
                else
                {
                    context.db.Insert(r);
                }
                // True whether it updated or inserted; a failure shows up only as an exception.
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            
        }

        public void Dispose()
        {
            // Closes and then disposes the connection; the instance cannot run queries afterwards.
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
