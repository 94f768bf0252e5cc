/*
 * Stores and reads the instalments of orders as ParcelamentoPedido rows, through a connection held
 * by a ContextPdvMobile that each instance creates. codigo identifies a single instalment,
 * pedidoCodigo ties it to its order, and parcela gives its position, which orders the per-order
 * lists. The class implements only IDisposable, not the IDataActionDb interface of the other DAOs.
 * It adds listing and deletion of all instalments of one order. All work runs synchronously and
 * each result is wrapped in a completed task, and Dispose closes the connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System.Threading.Tasks;
namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class ParcelamentoPedidoDao : IDisposable
    {
        /// <summary>
        /// Owned by this instance and released in Dispose.
        /// </summary>
        ContextPdvMobile context;
        public ParcelamentoPedidoDao()
        {
            context = new ContextPdvMobile();
        }
        public ParcelamentoPedidoDao(string pathDatabase)
        {
            context = new ContextPdvMobile(pathDatabase);
        }

        /// <summary>
        /// True once the table has been cleared, whatever the number of instalments removed.
        /// </summary>
        public async Task<bool> DeleteAllAsync()
        {
            int codigo = context.db.DeleteAll<ParcelamentoPedido>();
            if (codigo >= 0) { return await Task.FromResult(true); };
            return await Task.FromResult(false);
        }

        /// <summary>
        /// True only when exactly one row was deleted; an instalment missing from the table gives
        /// false.
        /// </summary>
        public async Task<bool> DeleteAsync(ParcelamentoPedido r)
        {
            int codigo = context.db.Delete(r);
            if (codigo.Equals(1)) { return await Task.FromResult(true); };
            return await Task.FromResult(false);
        }
        /// <summary>
        /// Removes every instalment whose pedidoCodigo equals idPedido, one Delete per row, with no
        /// transaction opened here. If a Delete throws partway, the rows already deleted stay
        /// deleted. An order with no instalments deletes nothing and still returns true.
        /// </summary>
        public async Task<bool> DeletePagamentoPedidoAsync(int idPedido)
        {

            List<ParcelamentoPedido> list = context.db.Table<ParcelamentoPedido>().Where(r => r.pedidoCodigo == idPedido).OrderBy(r => r.parcela).ToList();
            try
            {
                list.ForEach(r =>
                {
                    // The row count of each Delete is compared to 1 and discarded, so a row that
                    // was not removed does not change the true result.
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
        /// Looks up one instalment by its own codigo; null when absent.
        /// </summary>
        public async Task<ParcelamentoPedido> GetAsync(int id)
        {
            try
            {
                return await Task.FromResult(context.db.Table<ParcelamentoPedido>().FirstOrDefault(r => r.codigo == id));
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Here id is compared with codigo, not pedidoCodigo, so both codigo and parcela must match
        /// the same row; null when none does.
        /// </summary>
        public async Task<ParcelamentoPedido> GetAsync(int id, int parcela)
        {
            try
            {
                return await Task.FromResult(context.db.Table<ParcelamentoPedido>().FirstOrDefault(r => r.codigo == id && r.parcela == parcela));
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Every instalment of every order, in the order the table returns them.
        /// </summary>
        public async Task<List<ParcelamentoPedido>> GetListAsync()
        {
            List<ParcelamentoPedido> list = context.db.Table<ParcelamentoPedido>().ToList();
            return await Task.FromResult(list);
        }

        /// <summary>
        /// Instalments of one order sorted by parcela ascending, e.g. parcela 3, 1, 2 come back as
        /// 1, 2, 3; empty list for an order without rows.
        /// </summary>
        public async Task<List<ParcelamentoPedido>> GetListAsync(int idPedido)
        {
            List<ParcelamentoPedido> list = context.db.Table<ParcelamentoPedido>().Where(r => r.pedidoCodigo == idPedido).OrderBy(r => r.parcela).ToList();
            return await Task.FromResult(list);
        }

        /// <summary>
        /// Returns the object it was given; the count from Insert is ignored.
        /// </summary>
        public async Task<ParcelamentoPedido> InsertAsync(ParcelamentoPedido r)
        {
            try
            {
                int id = context.db.Insert(r);
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// InsertAll returns the number of rows, so true only when every item of the list was
        /// inserted.
        /// </summary>
        public async Task<bool> InsertAllAsync(List<ParcelamentoPedido> r)
        {
            try
            {
                int id = context.db.InsertAll(r, true);
                if (id.Equals(r.Count)) { return await Task.FromResult(true); };
                return await Task.FromResult(false);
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
        /// Upsert on codigo: updates the row with the same codigo if one exists, otherwise inserts
        /// r; returns true whenever nothing throws.
        /// </summary>
        public async Task<bool> UpdateAsync(ParcelamentoPedido r)
        {
            try
            {
                ParcelamentoPedido exit = context.db.Table<ParcelamentoPedido>().FirstOrDefault(c => c.codigo == r.codigo);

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

                throw ex;
            }
        }

        /// <summary>
        /// The same behaviour as InsertAllAsync: true only when every row was inserted.
        /// </summary>
        public async Task<bool> InsertAsync(List<ParcelamentoPedido> r)
        {
            try
            {
                int id = context.db.InsertAll(r, true);

                return await Task.FromResult(id == r.Count ? true : false);
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Closes and disposes the connection; the instance must not be used afterwards.
        /// </summary>
        public void Dispose()
        {
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
