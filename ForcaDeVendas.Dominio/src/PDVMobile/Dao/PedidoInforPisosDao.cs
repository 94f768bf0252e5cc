/*
 * Stores PedidoInforPisos rows, each tied to an order through pedidoCodigo and numbered within it
 * by item, on a connection the instance opens in its constructor and closes in Dispose. Rows are
 * reached by their own codigo, by order and item, or by order and product. Lists for one order
 * come back ordered by item. PedidoDao.UpdateAllPedidoAsync uses DeletePagamentoPedidoAsync and
 * InsertAsync(List) to replace all rows of an order. Each call runs synchronously before the
 * returned task completes.
 */
using ForcaDeVendas.Dominio.Interfaces;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SQLite;
using System.Linq;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    /// <summary>
    /// Implements IDisposable only, not IDataActionDb as the other DAOs here do.
    /// </summary>
    public class PedidoInforPisosDao : IDisposable
    {

        private ContextPdvMobile context;

        public PedidoInforPisosDao()
        {
            context = new ContextPdvMobile();
        }

        public PedidoInforPisosDao(string pathDatabase)
        {
            context = new ContextPdvMobile(pathDatabase);
        }


        #region DELETE



        /// <summary>
        /// True once the table has been cleared, whatever the number of rows removed.
        /// </summary>
        public async Task<bool> DeleteAllAsync()
        {
            int codigo = context.db.DeleteAll<PedidoInforPisos>();

            if (codigo >= 0)
                return await Task.FromResult(true);

            return await Task.FromResult(false);
        }


        /// <summary>
        /// True only when Delete reports exactly one removed row.
        /// </summary>
        public async Task<bool> DeleteAsync(PedidoInforPisos r)
        {
            int codigo = context.db.Delete(r);

            if (codigo.Equals(1))
                return await Task.FromResult(true);

            return await Task.FromResult(false);

        }

        /// <summary>
        /// Deletes every row of the order, one at a time and in item order. Returns true whether or
        /// not any row matched, since the per-row counts are not checked.
        /// </summary>
        public async Task<bool> DeletePagamentoPedidoAsync(int idPedido)
        {
            var sincPisos = context.db.Table<PedidoInforPisos>().Where((r) => r.pedidoCodigo == idPedido).OrderBy(r => r.item).ToList();
            try
            {
                sincPisos.ForEach((r) =>
                {
                    context.db.Delete(r).Equals(1);
                });


                return await Task.FromResult(true);
            }
            catch (Exception error)
            {
                throw error;
            }
        }

        #endregion

        #region GET 

        public async Task<PedidoInforPisos> GetAsync(int id)
        {
            try
            {
                return await Task.FromResult(context.db.Table<PedidoInforPisos>().Where(r => r.codigo == id).FirstOrDefault());
            }
            catch (Exception error)
            {
                throw error;
            }
        }

        /// <summary>
        /// Matches parcela against item within the order, and returns null when that item does not
        /// exist.
        /// </summary>
        public async Task<PedidoInforPisos> GetAsync(int id, int parcela)
        {
            try
            {
                return await Task.FromResult(context.db.Table<PedidoInforPisos>().Where(r => r.pedidoCodigo == id && r.item == parcela).FirstOrDefault());
            }
            catch (Exception error)
            {
                throw error;
            }
        }


        /// <summary>
        /// Returns the first row of the order for the given product, or null.
        /// </summary>
        public async Task<PedidoInforPisos> GetForProdutoAsync(int pedidoCodigo, int codigoProduto)
        {
            try
            {
                return await Task.FromResult(context.db.Table<PedidoInforPisos>().Where(r => r.pedidoCodigo == pedidoCodigo && r.codigoProduto == codigoProduto).FirstOrDefault());
            }
            catch (Exception error)
            {
                throw error;
            }
        }

        public async Task<List<PedidoInforPisos>> GetListAsync()
        {
            var list = context.db.Table<PedidoInforPisos>().ToList<PedidoInforPisos>();

            return await Task.FromResult(list);
        }

        /// <summary>
        /// Returns the rows of one order sorted by item, or an empty list when the order has none.
        /// </summary>
        public async Task<List<PedidoInforPisos>> GetListAsync(int idPedido)
        {
            var list = context.db.Table<PedidoInforPisos>().Where(r => r.pedidoCodigo == idPedido).OrderBy(r => r.item).ToList<PedidoInforPisos>();

            return await Task.FromResult(list);
        }


        #endregion

        #region INSERT UPDATE

        /// <summary>
        /// Returns the instance it received. The row count from Insert is not used.
        /// </summary>
        public async Task<PedidoInforPisos> InsertAsync(PedidoInforPisos r)
        {
            try
            {
                int id = context.db.Insert(r);
                return await Task.FromResult(r);
            }
            catch (Exception error)
            {
                throw error;
            }
        }


        /// <summary>
        /// True when every row of the list was inserted, as InsertAsync(List) is.
        /// </summary>
        public async Task<bool> InsertAllAsync(List<PedidoInforPisos> r)
        {
            try
            {
                int id = context.db.InsertAll(r);
                // An empty list gives 0 inserted rows against a count of 0, so it returns true.
                if (id == r.Count)
                    return await Task.FromResult(true);

                return await Task.FromResult(false);

            }
            catch (Exception error)
            {
                throw error;
            }
        }

        /// <summary>
        /// Upsert keyed by order and item. For example, if order 7 already has item 2 stored with
        /// codigo 15, r gets codigo 15 and overwrites that row. If order 7 has no item 3, an r with
        /// item 3 is inserted. Returns true unless an exception is raised.
        /// </summary>
        public async Task<bool> UpdateAsync(PedidoInforPisos r)
        {
            try
            {
                PedidoInforPisos exit = context.db.Table<PedidoInforPisos>().Where(c => c.pedidoCodigo == r.pedidoCodigo && c.item == r.item).FirstOrDefault();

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
            catch (Exception error)
            {
                throw error;
            }
        }

        public async Task<bool> InsertAsync(List<PedidoInforPisos> r)
        {
            try
            {
                int id = context.db.InsertAll(r);

                // True when every row of the list was inserted.
                return await System.Threading.Tasks.Task.FromResult(id == r.Count ? true : false);
            }
            catch (Exception error)
            {
                throw error;
            }
        }


        #endregion


        /// <summary>
        /// Closes and disposes the connection. Later calls on this instance would use a closed
        /// connection.
        /// </summary>
        public void Dispose()
        {
            this.context.db.Close();
            this.context.db.Dispose();

            GC.SuppressFinalize(this);
        }
    }
}
