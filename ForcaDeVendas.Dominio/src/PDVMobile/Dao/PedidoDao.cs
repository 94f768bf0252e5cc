/*
 * Reads and writes Pedido rows in the local SQLite database through a connection that each
 * instance opens in its constructor and closes in Dispose, so an instance should be disposed once
 * its calls are done. Every method runs its query synchronously and hands back an already
 * completed task. UpdateAllPedidoAsync ties the order to its child DAOs. It upserts the order
 * first. Then, table by table, it removes the stored children of that order and inserts the ones
 * carried by the Pedido object.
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
    public class PedidoDao : IDataActionDb<Pedido>, IDisposable
    {

        /// <summary>
        /// Holds the connection as context.db. Every method of the instance shares it, and only
        /// Dispose releases it.
        /// </summary>
        private ContextPdvMobile context;

        /// <summary>
        /// Opens the context with no path, which leaves the database location to ContextPdvMobile.
        /// </summary>
        public PedidoDao()
        {
            context = new ContextPdvMobile();
        }

        /// <summary>
        /// Opens the context on the database file given by pathDatabase.
        /// </summary>
        public PedidoDao(string pathDatabase)
        {
            context = new ContextPdvMobile(pathDatabase);
        }


        #region DELETE

        /// <summary>
        /// Returns true once the table has been cleared, whatever the number of rows removed.
        /// </summary>
        public async Task<bool> DeleteAllAsync()
        {
            int codigo = context.db.DeleteAll<Pedido>();

            if (codigo >= 0)
                return await Task.FromResult(true);

            return await Task.FromResult(false);
        }


        /// <summary>
        /// True only when Delete reports exactly one removed row, so a Pedido whose key matches no
        /// stored row gives false.
        /// </summary>
        public async Task<bool> DeleteAsync(Pedido r)
        {
            int codigo = context.db.Delete(r);

            if (codigo.Equals(1))
                return await Task.FromResult(true);

            return await Task.FromResult(false);

        }

        #endregion

        #region GET 

        /// <summary>
        /// Looks the order up by codigo and returns null when no row matches.
        /// </summary>
        public async Task<Pedido> GetAsync(int id)
        {
            try
            {
                return await Task.FromResult(context.db.Table<Pedido>().Where(r => r.codigo == id).FirstOrDefault());
            }
            catch (Exception error)
            {
                throw error;
            }
        }

        /// <summary>
        /// Busca os pedidos do grupo de empresas com status diferente de 12 e que já possuem código de pedido na API
        /// </summary>
        /// <param name="grupoEmpresaId"></param>
        /// <returns></returns>
        public async Task<List<Pedido>> GetSincApiAsync(int grupoEmpresaId)
        {
            try
            {
                // Invoiced orders are left out, and a codigoPedidoApi of 0 means the
                // order has no API code yet.
                var list = context.db.Table<Pedido>().Where(r => r.grupoEmpresaId == grupoEmpresaId && r.status != PedidoSendStatus.FATURADO && r.codigoPedidoApi != 0).ToList();
                return await Task.FromResult(list);
            }
            catch (Exception error)
            {
                throw error;
            }

        }

        /// <summary>
        /// Returns the orders whose codigoLoja and tokenLoja both match, newest emissao first, or
        /// an empty list when none match.
        /// </summary>
        public async Task<List<Pedido>> GetListAsync(int codigoLoja, string tokenLoja)
        {
            var list = context.db.Table<Pedido>().Where(r => r.codigoLoja.Equals(codigoLoja) && r.tokenLoja.Equals(tokenLoja)).OrderByDescending(r => r.emissao).ToList();

            return await Task.FromResult(list);
        }

        /// <summary>
        /// Returns the first order of the store with that ERP order code, or null.
        /// </summary>
        public async Task<Pedido> GetAsync(int codigoLoja, int codigoPedidoErp)
        {
            var list = context.db.Table<Pedido>().Where(r => r.codigoLoja == codigoLoja && r.codigoPedidoErp == codigoPedidoErp).FirstOrDefault();

            return await Task.FromResult(list);
        }

        public async Task<List<Pedido>> GetListAsync()
        {
            var list = context.db.Table<Pedido>().ToList();

            return await Task.FromResult(list);
        }


        /// <summary>
        /// Pages through orders by key: it returns rows with codigo above id, in ascending order,
        /// and at most max of them. With id 40, max 2 and stored keys 38, 41, 45 and 50, it returns
        /// 41 and 45, and the next page starts from id 45.
        /// </summary>
        public async Task<List<Pedido>> GetListMaxAsync(int id, int max)
        {
            var list = context.db.Table<Pedido>().Where(r => r.codigo > id).OrderBy(r => r.codigo).Take(max).ToList();

            return await Task.FromResult(list);
        }

        #endregion

        #region INSERT UPDATE
        public async Task<bool> InsertAsync(List<Pedido> r)
        {
            try
            {
                int id = context.db.InsertAll(r);
                // The result is true only when InsertAll reports as many inserted rows as the
                // list holds.
                return await System.Threading.Tasks.Task.FromResult(id == r.Count ? true : false);
            }
            catch (Exception error)
            {
                throw error;
            }
        }

        /// <summary>
        /// Inserts one order and returns the same instance it received. The row count from Insert
        /// is not used.
        /// </summary>
        public async Task<Pedido> InsertAsync(Pedido r)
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
        /// Upsert keyed by codigo: a stored row with the same codigo is updated, and otherwise r is
        /// inserted. Returns true whenever no exception is raised.
        /// </summary>
        public async Task<bool> UpdateAsync(Pedido r)
        {
            try
            {
                Pedido exit = context.db.Table<Pedido>().Where(c => c.codigo == r.codigo).FirstOrDefault();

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
        /// Saves an order together with its children. The order is upserted first. Then, for each
        /// child table, the rows stored for dataSet.codigo are deleted and the ones on dataSet are
        /// inserted, so a null child list or object leaves that table with nothing for this order.
        /// Each child DAO opens its own connection, which is disposed when its using block ends,
        /// and each call is waited on through Result.
        /// </summary>
        public async Task<bool> UpdateAllPedidoAsync(Pedido dataSet)
        {
            try
            {
                bool ret = UpdateAsync(dataSet).Result;

                using (ItensPedidoDao itensPedidoDao = new ItensPedidoDao())
                {
                    ret = itensPedidoDao.DeleteAllAsync(dataSet.codigo).Result;
                    if (dataSet.itensPedido != null)
                        ret = itensPedidoDao.InsertAsync(dataSet.itensPedido).Result;
                }

                using (PedidoInforPisosDao daoPisos = new PedidoInforPisosDao())
                {
                    ret = daoPisos.DeletePagamentoPedidoAsync(dataSet.codigo).Result;
                    if (dataSet.pedidoInforPisosList != null)
                        ret = daoPisos.InsertAsync(dataSet.pedidoInforPisosList).Result;
                }

                using (ParcelamentoPedidoDao daoParcelamento = new ParcelamentoPedidoDao())
                {
                    ret = daoParcelamento.DeletePagamentoPedidoAsync(dataSet.codigo).Result;
                    if (dataSet.parcelamentoPedidoList != null)
                        ret = daoParcelamento.InsertAsync(dataSet.parcelamentoPedidoList).Result;
                }

                using (PontoReferenciaDao pontoReferenciaDao = new PontoReferenciaDao())
                {
                    var pontoReferencia = pontoReferenciaDao.GetForPedidoAsync(dataSet.codigo).Result;
                    if (pontoReferencia != null)
                        ret = pontoReferenciaDao.DeleteAsync(pontoReferencia).Result;
                    if (dataSet.pontoReferencia != null)
                        pontoReferencia = pontoReferenciaDao.InsertAsync(dataSet.pontoReferencia).Result;
                }

                using (PedidoEnderecoDao pedidoEnderecoDao = new PedidoEnderecoDao())
                {
                    var pedidoEndereco = pedidoEnderecoDao.GetForPedidoAsync(dataSet.codigo).Result;
                    if (pedidoEndereco != null)
                        ret = pedidoEnderecoDao.DeleteAsync(pedidoEndereco).Result;
                    if (dataSet.pedidoEndereco != null)
                        pedidoEndereco = pedidoEnderecoDao.InsertAsync(dataSet.pedidoEndereco).Result;
                }

                using (NfceDao dao = new NfceDao())
                {
                    // Finds the NFC-e to replace by the store, ERP order code, number and series
                    // taken from dataSet.
                    var nfce = dao.FirstAsync(dataSet.codigoLoja, dataSet.codigoPedidoErp, dataSet.numeroNfce, dataSet.serieNfce).Result;
                    if (nfce != null)
                        ret = dao.DeleteAsync(nfce).Result;
                    if (dataSet.nfce != null)
                        nfce = dao.InsertAsync(dataSet.nfce).Result;
                }

                // ret holds the last value assigned to it. For example, with no stored NFC-e but a
                // stored address, the result is the one returned by deleting that address.
                return ret;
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
