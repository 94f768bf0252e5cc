/*
 * Reads and writes Conexao rows through a ContextPdvMobile created in the constructor and kept in
 * a public field, so the methods all work on the same db connection until Dispose closes it. Each
 * async method runs its query synchronously on that connection and wraps the result with
 * Task.FromResult, so awaiting it does not move the work off the caller's thread. Reads look up
 * and page rows by codigo, and UpdateAsync finds a row by codigo and either updates it or inserts
 * a new one. Dispose must be the last call, since it closes the connection the other methods use.
 */
using ForcaDeVendas.Dominio.Interfaces;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class ConexaoDao : IDataActionDb<Conexao>, IDisposable
    {
        /// <summary>
        /// Public, so callers can reach the connection directly; it is set in the constructor and
        /// every method goes through its db.
        /// </summary>
        public ContextPdvMobile context;

        public ConexaoDao()
        {
            this.context = new ContextPdvMobile();
        }

        /// <summary>
        /// The result is true once the table has been cleared, whatever the number of rows
        /// removed.
        /// </summary>
        public async Task<bool> DeleteAllAsync()
        {
            var codigo = context.db.DeleteAll<Conexao>();

            // DeleteAll returns the number of rows deleted; an empty table gives 0, which is still
            // true.
            if (codigo >= 0)
                return await Task.FromResult(true);
            return await Task.FromResult(false);
        }

        public async Task<bool> DeleteAsync(Conexao r)
        {
            var codigo = context.db.Delete(r);
            // True only when Delete reports exactly one row; a row with no stored match gives 0
            // and so false.
            if (codigo.Equals(1))
                return await Task.FromResult(true);
            return await Task.FromResult(false);
        }


        public async Task<List<Conexao>> GetListAsync()
        {
            var list = context.db.Table<Conexao>().ToList();
            return await Task.FromResult(list);
        }

        public async Task<List<Conexao>> GetListMaxAsync(int id, int max)
        {
            // Keyset paging on codigo: with stored codigos 1, 3 and 5, id 0 and max 2 give 1 and
            // 3, and passing the last codigo, 3, as the next id gives 5.
            var list = context.db.Table<Conexao>().Where(r => r.codigo > id).OrderBy(r => r.codigo).Take(max).ToList();
            return await Task.FromResult(list);
        }

        public async Task<Conexao> InsertAsync(Conexao r)
        {
            try
            {
                // The value Insert returns is not used; the caller gets back the same instance it
                // passed in.
                var id = this.context.db.Insert(r);
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> UpdateAsync(Conexao r)
        {
            try
            {
                // Upsert keyed on codigo: a stored match leads to Update, no match to Insert.
                var exit = context.db.Table<Conexao>().FirstOrDefault(c => c.codigo == r.codigo);
                if (exit != null)
                {
                    // The lookup matched on this codigo, so this assignment keeps the key the
                    // same.
                    r.codigo = exit.codigo;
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
                // Unlike the other methods here, a failure is not rethrown: its message goes to
                // the console and the caller gets false.
                Console.WriteLine(ex.Message);
                return false;
            }

        }

        public void Dispose()
        {
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }

        public async Task<Conexao> GetAsync(int id)
        {
            try
            {
                // Null when no row has this codigo.
                return await Task.FromResult(context.db.Table<Conexao>().FirstOrDefault(r => r.codigo == id));
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public async Task<Conexao> FirstOrDefault()
        {
            try
            {
                // The first row the table yields, or null when the table is empty.
                return await Task.FromResult(context.db.Table<Conexao>().FirstOrDefault());
                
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
    }
}
