/*
 * Reads and writes ClienteFormaPagamento rows through the connection of a ContextPdvMobile that
 * the constructor opens and Dispose closes. Each async method runs its query synchronously and
 * returns an already completed task, so awaiting it adds no concurrency. Writes are plain inserts
 * or an upsert matched on the client and payment-form pair.
 */
using ForcaDeVendas.Dominio.Interfaces;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class ClienteFormaPagamentoDao : IDataActionDb<ClienteFormaPagamento>
    {
        /// <summary>
        /// Holds the connection that every method uses until Dispose closes it.
        /// </summary>
        private ContextPdvMobile context;

        public ClienteFormaPagamentoDao()
        {
            context = new ContextPdvMobile();
        }

        public ClienteFormaPagamentoDao(string pathDatabase)
        {
            context = new ContextPdvMobile(pathDatabase);
        }

        public async Task<bool> DeleteAsync(ClienteFormaPagamento r)
        {
            var codigo = context.db.Delete(r);

            // Delete reports how many rows it removed. Only exactly one counts as success, so a
            // record that matches nothing (0) returns false.
            if (codigo.Equals(1))
            {
                return await Task.FromResult(true);
            }

            return await Task.FromResult(false);
        }

        public async Task<bool> DeleteAllAsync()
        {
            var codigo = context.db.DeleteAll<ClienteFormaPagamento>();

            // Any non-negative count is success, including 0 when the table was already empty.
            if (codigo >= 0)
            {
                return await Task.FromResult(true);
            }

            return await Task.FromResult(false);
        }

        public async Task<ClienteFormaPagamento> GetAsync(int id)
        {
            try
            {
                var r = context.db.Table<ClienteFormaPagamento>().Where(r => r.id == id).FirstOrDefault();
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<ClienteFormaPagamento>> GetListAsync()
        {
            var list = context.db.Table<ClienteFormaPagamento>().ToList();

             return await Task.FromResult(list);
        }

        public async Task<List<ClienteFormaPagamento>> GetListMaxAsync(int id, int max)
        {
            // This is key-set paging: it returns up to max rows with codigoCliente above id,
            // ordered by client and then by form. Example: id 10 and max 2, over rows for clients
            // 10, 11, 11 and 12, returns the two rows of client 11.
            var list = context.db.Table<ClienteFormaPagamento>().Where(r => r.codigoCliente > id).OrderBy(r => r.codigoCliente).ThenBy(r => r.codigoForma).Take(max).ToList();

            return await Task.FromResult(list);
        }

        public async Task<ClienteFormaPagamento> InsertAsync(ClienteFormaPagamento r)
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

        public async Task<bool> InsertAsync(List<ClienteFormaPagamento> r)
        {
            try
            {
                var id = context.db.InsertAll(r);

                // Returns true only when InsertAll reports as many inserted rows as the list
                // holds, for example 5 of 5.
                return await Task.FromResult(id == r.Count ? true : false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> UpdateAsync(ClienteFormaPagamento r)
        {
            try
            {
                // The upsert is keyed on the codigoCliente and codigoForma pair rather than on
                // r.id. A stored match lends its id to r so that Update rewrites that row; with no
                // match, r is inserted as new.
                var exit = context.db.Table<ClienteFormaPagamento>().Where(c => c.codigoCliente == r.codigoCliente && c.codigoForma == r.codigoForma).FirstOrDefault();
                if (exit != null)
                {
                    r.id = exit.id;
                    context.db.Update(r);
                }
                else
                    context.db.Insert(r);

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Closes the connection the constructor opened, then disposes it.
        /// </summary>
        public void Dispose()
        {
            context.db.Close();
            context.db.Dispose();

            GC.SuppressFinalize(this);
        }
    }
}
