/*
 * Stores addresses tied to orders, each PedidoEndereco row linked to its order through
 * pedidoCodigo, on a connection the instance opens in its constructor and closes in Dispose.
 * Methods work either by the address's own codigo or by pedidoCodigo. Lookups, updates and deletes
 * by order act on the first matching row. All work runs synchronously before the returned task
 * completes.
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
    public class PedidoEnderecoDao : IDataActionDb<PedidoEndereco>, IDisposable
    {

        /// <summary>
        /// The connection shared by every method and released in Dispose.
        /// </summary>
        private ContextPdvMobile context;

        public PedidoEnderecoDao()
        {
            context = new ContextPdvMobile();
        }

        public PedidoEnderecoDao(string pathDatabase)
        {
            context = new ContextPdvMobile(pathDatabase);
        }


        #region DELETE



        /// <summary>
        /// Returns true once the table has been cleared, whatever the number of rows removed.
        /// </summary>
        public async Task<bool> DeleteAllAsync()
        {
            int codigo = context.db.DeleteAll<PedidoEndereco>();

            if (codigo >= 0)
                return await Task.FromResult(true);

            return await Task.FromResult(false);
        }


        /// <summary>
        /// Deletes every address of the order, one row at a time. Returns true whether zero or
        /// several rows matched, because the per-row delete counts do not change the result.
        /// </summary>
        public async Task<bool> DeleteAllAsync(int idPedido)
        {
            var sincPisos = context.db.Table<PedidoEndereco>().Where((r) => r.pedidoCodigo == idPedido).ToList();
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

        /// <summary>
        /// True only when Delete reports exactly one removed row.
        /// </summary>
        public async Task<bool> DeleteAsync(PedidoEndereco r)
        {
            int codigo = context.db.Delete(r);

            if (codigo.Equals(1))
                return await Task.FromResult(true);

            return await Task.FromResult(false);

        }

        #endregion

        #region GET 

        public async Task<PedidoEndereco> GetAsync(int id)
        {
            try
            {
                return await Task.FromResult(context.db.Table<PedidoEndereco>().Where((r) => r.codigo == id).FirstOrDefault());
            }
            catch (Exception error)
            {
                throw error;
            }
        }

        /// <summary>
        /// Returns the first address whose pedidoCodigo is id, or null.
        /// PedidoDao.UpdateAllPedidoAsync uses it to find the address it replaces.
        /// </summary>
        public async Task<PedidoEndereco> GetForPedidoAsync(int id)
        {
            try
            {
                return await Task.FromResult(context.db.Table<PedidoEndereco>().Where((r) => r.pedidoCodigo == id).FirstOrDefault());
            }
            catch (Exception error)
            {
                throw error;
            }
        }


        public async Task<List<PedidoEndereco>> GetListAsync()
        {
            var list = context.db.Table<PedidoEndereco>().ToList<PedidoEndereco>();

            return await Task.FromResult(list);
        }


        /// <summary>
        /// Returns rows with codigo above id in ascending order, at most max of them. Passing the
        /// last returned codigo as id gives the next page.
        /// </summary>
        public async Task<List<PedidoEndereco>> GetListMaxAsync(int id, int max)
        {
            var list = context.db.Table<PedidoEndereco>().Where((r) => r.codigo > id).OrderBy((r) => r.codigo).Take(max).ToList<PedidoEndereco>();

            return await Task.FromResult(list);
        }



        #endregion

        #region INSERT UPDATE

        /// <summary>
        /// Returns the instance it received. The row count from Insert is not used.
        /// </summary>
        public async Task<PedidoEndereco> InsertAsync(PedidoEndereco r)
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
        /// Upsert keyed by order: if the order already has an address, r takes its codigo so that
        /// Update writes over that row, and otherwise r is inserted. Returns true unless an
        /// exception is raised.
        /// </summary>
        public async Task<bool> UpdateAsync(PedidoEndereco r)
        {
            try
            {
                PedidoEndereco exit = context.db.Table<PedidoEndereco>().Where(c => c.pedidoCodigo == r.pedidoCodigo).FirstOrDefault();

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

        /// <summary>
        /// Removes the first address of the order. Returns false when the order has none, and true
        /// only when exactly one row was deleted.
        /// </summary>
        public async Task<bool> DeleteAsync(int pedidoId)
        {
            try
            {
                PedidoEndereco exit = context.db.Table<PedidoEndereco>().Where(c => c.pedidoCodigo == pedidoId).FirstOrDefault();

                if (exit == null)
                    return await Task.FromResult(false);

                int codigo = context.db.Delete(exit);

                if (codigo.Equals(1))
                    return await Task.FromResult(true);

                return await Task.FromResult(false);

            }
            catch (Exception error)
            {
                throw error;
            }
        }

        public async Task<bool> InsertAsync(List<PedidoEndereco> r)
        {
            try
            {
                int id = context.db.InsertAll(r);

                // Returns true when every address of the list was inserted.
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
