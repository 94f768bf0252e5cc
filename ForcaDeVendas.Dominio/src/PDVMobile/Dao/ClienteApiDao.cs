/*
 * Keeps ClienteApi records in the PDV Mobile SQLite database over the connection of a
 * ContextPdvMobile created per instance and closed by Dispose. Records are fetched by codigo or by
 * the cnpjCpf string, inserted singly or as a batch, and upserted by codigo. The methods run
 * synchronously and return completed Tasks. UpdateAsync is the only one that catches failures: it
 * writes the message to the console and returns false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ForcaDeVendas.Dominio.PDVMobile.Models;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class ClienteApiDao : IDisposable
    {
        private readonly ContextPdvMobile context;

        public ClienteApiDao()
        {
            context = new ContextPdvMobile();
        }

        public ClienteApiDao(string pathDatabase)
        {
            context = new ContextPdvMobile(pathDatabase);
        }


        /// <summary>
        /// Reports true once the table has been cleared, whatever the number of rows removed.
        /// </summary>
        public async Task<bool> DeleteAllAsync()
        {
            int codigo = context.db.DeleteAll<ClienteApi>();

            if (codigo >= 0)
            {
                return await Task.FromResult(true);
            }

            return await Task.FromResult(false);
        }

        /// <summary>
        /// Clears the table for any mapped type T, not only ClienteApi, with the same
        /// result rule: true once the table has been cleared, whatever the row count.
        /// </summary>
        public async Task<bool> DeleteAsync<T>()
        {
            int codigo = context.db.DeleteAll<T>();

            if (codigo >= 0)
            {
                return await Task.FromResult(true);
            }

            return await Task.FromResult(false);
        }

        public async Task<ClienteApi> GetAsync(string cnpjCpf)
        {
            try
            {
                // Exact string equality on cnpjCpf, so the value must be formatted the same way as
                // the stored one; the result is null when no client matches.
                var list = context.db.Table<ClienteApi>().FirstOrDefault(r => r.cnpjCpf == cnpjCpf);
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<ClienteApi> InsertAsync(ClienteApi r)
        {
            try
            {
                // The row is written as given, the Insert count is ignored, and the caller gets
                // back the same object.
                var id = context.db.Insert(r);
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// True only when every row in the list was inserted, the count being compared with its size.
        /// </summary>
        public async Task<bool> InsertAsync(List<ClienteApi> r)
        {
            try
            {
                var id = context.db.InsertAll(r, true);
                return await Task.FromResult(id == r.Count ? true : false); ;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> UpdateAsync(ClienteApi r)
        {
            try
            {
                // Upsert keyed on codigo: it updates the matching row when one exists and inserts
                // r otherwise.
                var exit = context.db.Table<ClienteApi>().FirstOrDefault(c => c.codigo == r.codigo);

                if (exit != null)
                {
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
                // A failure here surfaces only as a false result, so callers have to check the
                // returned value rather than expect an exception.
                Console.WriteLine(ex.Message);
                return false;
            }
        }

        public async Task<ClienteApi> GetAsync(int id)
        {
            try
            {
                // Returns null when no client has that codigo.
                return await Task.FromResult(context.db.Table<ClienteApi>().FirstOrDefault(r => r.codigo == id));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<ClienteApi>> GetListAsync()
        {
            var list = context.db.Table<ClienteApi>().ToList();
            return await Task.FromResult(list);
        }

        /// <summary>
        /// Closes and disposes this instance's connection; the DAO is unusable after this call.
        /// </summary>
        public void Dispose()
        {
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
