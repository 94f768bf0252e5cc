/*
 * Stores and reads order items (ItensPedido) in the device's SQLite database through the
 * connection held by a ContextPdvMobile. Items belong to an order through pedidoCodigo, which the
 * per-order read and delete filter on, while codigo identifies a single item. Each public method
 * runs its query synchronously on the calling thread and wraps the result in an already completed
 * Task, so awaiting adds no concurrency. The instance owns its context from construction until
 * Dispose closes the connection, after which no method can be called.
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
    public class ItensPedidoDao : IDataActionDb<ItensPedido>
    {
        /// <summary>
        /// Created by a constructor and shared by every method; Dispose closes its connection.
        /// </summary>
        private ContextPdvMobile context;
        public ItensPedidoDao()
        {
            context = new ContextPdvMobile();
        }

        /// <summary>
        /// pathDatabase is handed straight to the context, letting callers open a database file
        /// other than the default one.
        /// </summary>
        public ItensPedidoDao(string pathDatabase)
        {
            context = new ContextPdvMobile(pathDatabase);
        }

        public async Task<bool> DeleteAllAsync()
        {
            // DeleteAll returns the number of rows removed, so this yields true for any count,
            // including an empty table.
            var result = context.db.DeleteAll<ItensPedido>();
            if (result >= 0)
                return await Task.FromResult(true);
            else
                return await Task.FromResult(false);
        }

        /// <summary>
        /// Loads the order's items first, then deletes them one at a time with no enclosing
        /// transaction, so an exception part way leaves the earlier deletions in place and
        /// propagates. An order with no items gives an empty list and true.
        /// </summary>
        public async Task<bool> DeleteAllAsync(int idPedido)
        {
            var result = context.db.Table<ItensPedido>().Where(r => r.pedidoCodigo == idPedido).ToList();
            try
            {
                result.ForEach(r =>
                {
                    context.db.Delete(r).Equals(1);
                });
                return await Task.FromResult(true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Delete works from the object's primary key and returns the number of rows removed, so
        /// this is true only when exactly one row went; a row already gone gives false.
        /// </summary>
        public async Task<bool> DeleteAsync(ItensPedido r)
        {
            var result = context.db.Delete(r);
            if (result.Equals(1))
                return await Task.FromResult(true);
            else
                return await Task.FromResult(false);
        }

        public async Task<ItensPedido> GetAsync(int id)
        {
            try
            {
                // FirstOrDefault yields null when no item has that codigo.
                return await Task.FromResult(context.db.Table<ItensPedido>().Where(r => r.codigo == id).FirstOrDefault());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<ItensPedido>> GetIdPedidoAsync(int idPedido)
        {
            try
            {
                // Items come back ordered by their item field, e.g. items 3, 1, 2 of order 10
                // return as 1, 2, 3; an unknown order yields an empty list.
                var result = context.db.Table<ItensPedido>().Where(r => r.pedidoCodigo == idPedido).OrderBy(r => r.item).ToList();
                return await Task.FromResult(result);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<ItensPedido>> GetListAsync()
        {
            var result = context.db.Table<ItensPedido>().ToList();
            return await Task.FromResult(result);
        }

        public async Task<List<ItensPedido>> GetListMaxAsync(int id, int max)
        {
            // Pages by key: up to max rows with codigo above id, ascending. Example: id 0, max 50
            // gives the first 50; passing the last codigo returned fetches the next batch, and an
            // empty list means the end.
            var result = context.db.Table<ItensPedido>().Where(r => r.codigo > id).OrderBy(r => r.codigo).Take(max).ToList();
            return await Task.FromResult(result);
        }

        public async Task<ItensPedido> InsertAsync(ItensPedido r)
        {
            try
            {
                // The same instance is returned, so any value the insert sets on it reaches the
                // caller.
                var result = context.db.Insert(r);
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Upsert keyed by codigo: updates when a stored row has r's codigo, otherwise inserts r.
        /// Any exception is written to the console and reported as false instead of thrown.
        /// </summary>
        public async Task<bool> UpdateAsync(ItensPedido r)
        {
            try
            {
                var exit = context.db.Table<ItensPedido>().FirstOrDefault(c => c.codigo == r.codigo);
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
                System.Console.WriteLine(ex.Message);
                return false;
            }
        }

        public async Task<bool> InsertAsync(List<ItensPedido> r)
        {
            try
            {
                // InsertAll with true runs the whole list in one transaction and returns the count
                // inserted. The result is true when every element of the list was inserted.
                var result = context.db.InsertAll(r, true);
                return await Task.FromResult(result == r.Count ? true : false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void Dispose()
        {
            // Closes the shared connection; the DAO must not be used afterwards.
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }

        public Task save()
        {
            throw new NotImplementedException();
        }
    }
}
