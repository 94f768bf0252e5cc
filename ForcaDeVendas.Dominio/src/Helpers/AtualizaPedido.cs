/*
 * Keeps an order's items and its totals in step through the item, order and floor-info DAOs,
 * blocking on each asynchronous call with .Result. Atualiza renumbers the stored items and
 * recomputes each one's discount or surcharge amount. InsetPedido adds or overwrites the item for
 * one product, and AtualizaPedidoAllItensDescAcrescimo applies one percentage to every item; both
 * save the items first and the order after. InsetPedidoImportado reprices imported items in memory
 * without saving them, and all four finish in pedidoAtualizaValores, which rebuilds the order's
 * product total, sale total and net discount or surcharge from the item list it is given.
 */
using ForcaDeVendas.Dominio.GenericDao;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PedidoDao = ForcaDeVendas.Dominio.PDVMobile.Dao.PedidoDao;
using ProdutosDao = ForcaDeVendas.Dominio.GenericDao.ProdutosDao;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ForcaDeVendas.Dominio.Helpers
{
    public class AtualizaPedido
    {
        /// <summary>
        /// Reads the order's items, rewrites and saves each one, then sums that same in-memory list
        /// into the order and saves it, so the order totals match what was written.
        /// </summary>
        public static Pedido Atualiza(Pedido pedido)
        {
            List<ItensPedido> dataSetItens = new List<ItensPedido>();

            using (var pedidoDao = new ItensPedidoDao())
            {
                dataSetItens = pedidoDao.GetIdPedidoAsync(pedido.codigo).Result;
                // Item numbers restart at 1 in the order GetIdPedidoAsync returns the rows,
                // closing any gaps.
                var itemPedido = 1;

                 dataSetItens.ForEach(r =>
                 {
                     r.item = itemPedido++;

                     // Only one side is recomputed and the other keeps its stored value. Example:
                     // original total 100 and total 90 with desconto 10 give valorDesconto 10.
                     if (r.desconto > 0)
                     {
                         r.valorDesconto = Math.Round(r.valorTotalOriginal.TODouble() - r.valorTotal.TODouble(), 2);
                     }
                     else
                     {
                         r.valorAcrescimo = Math.Round(r.valorTotal.TODouble() - r.valorTotalOriginal.TODouble(), 2);
                     }

                     // Each item is saved before the next one is touched, and the result is not
                     // checked.
                     var res = pedidoDao.UpdateAsync(r).Result;
                 });
            }            

            pedido = pedidoAtualizaValores(pedido, dataSetItens);

            using (PedidoDao dao = new PedidoDao())
            {
                var result = dao.UpdateAsync(pedido).Result;
            }

            return pedido;
        }

        /// <summary>
        /// Mutates and returns the same order. Totals are rounded to 2 places, and the net amount
        /// goes only to the side the totals favour. Example: valorTotalProduto 100, valorTotalVenda
        /// 97, item discounts summing to 5 and surcharges to 2 give desconto 3 and acrescimo 0.
        /// Equal totals, and an empty list, take the discount branch.
        /// </summary>
        private static Pedido pedidoAtualizaValores(Pedido pedido, List<ItensPedido> dataSetItens)
        {
            pedido.valorTotalProduto = Math.Round(dataSetItens.Sum(i => i.valorTotalOriginal).TODouble(), 2);
            pedido.valorTotalVenda = Math.Round(dataSetItens.Sum(i => i.valorTotal).TODouble(), 2);
            var desconto = dataSetItens.Sum(i => i.valorDesconto);
            var acrescimo = dataSetItens.Sum(i => i.valorAcrescimo);

            if (pedido.valorTotalVenda > pedido.valorTotalProduto)
            {
                pedido.acrescimo = acrescimo - desconto;
                pedido.desconto = 0;
            }
            else
            {
                pedido.desconto = desconto - acrescimo;
                pedido.acrescimo = 0;
            }

            return pedido;
        }

        public static Pedido InsetPedido(Pedido pedido, Empresa empresa, Produto produto, UsuarioErp usuario, PedidoInforPisos pedidoInforPisos,
            string quantidade, string valorUnitario, string valorAcrescimo, string valorDesconto, string valorTotal,
            double valorPercentualAcrescimo, double valorPercentualDesconto, string tabelaPreco = "")
        {
            try
            {
                using (var itensPedidosDao = new ItensPedidoDao())
                {
                    var listPedido = itensPedidosDao.GetIdPedidoAsync(pedido.codigo).Result;

                    ItensPedido dataSetItens = null;

                        // SingleOrDefault throws if the order already holds more than one item for
                        // this product.
                        dataSetItens = listPedido.SingleOrDefault(r => r.codigoProduto == produto.codigo);

                    if (dataSetItens == null)
                    {
                        dataSetItens = new ItensPedido();
                        // A new item takes count + 1, for example 4 when three items exist; an
                        // existing item keeps its number.
                        dataSetItens.item = listPedido.Count + 1;
                    }

                    dataSetItens.urlImagem = produto.urlImagem;
                    dataSetItens.codigoCliente = pedido.codigoCliente;
                    dataSetItens.produtoNome = produto.nome;
                    dataSetItens.codigoLoja = Convert.ToInt32(empresa.codigo);
                    dataSetItens.pedidoCodigo = pedido.codigo;
                    dataSetItens.codigoProduto = Convert.ToInt32(produto.codigo);
                    dataSetItens.data = DateTime.Now.Date;
                    dataSetItens.quantidade = Convert.ToDouble(quantidade);
                    dataSetItens.codigoVendedor = usuario.codigo;
                    
                    dataSetItens.valorUnitario = Convert.ToDouble(valorUnitario);
                    dataSetItens.unidade = produto.unidade;
                    dataSetItens.numeroUsuario = usuario.codigo;
                    dataSetItens.valorTotal = Math.Round(Convert.ToDouble(valorTotal), 2);
                    // The undiscounted total is unit price times quantity, unrounded, while
                    // valorTotal keeps the caller's rounded figure; Atualiza compares the two.
                    dataSetItens.valorTotalOriginal = Convert.ToDouble(valorUnitario) * Convert.ToDouble(quantidade);
                    dataSetItens.orcamentoVenda = "1";
                    // desconto and acrescimo are percentages, and empty or null strings mean 0.
                    dataSetItens.desconto = string.IsNullOrEmpty(valorDesconto) ? 0.0 : Convert.ToDouble(valorDesconto);
                    dataSetItens.acrescimo = string.IsNullOrEmpty(valorAcrescimo) ? 0.0 : Convert.ToDouble(valorAcrescimo);
                    dataSetItens.valorAcrescimo = valorPercentualAcrescimo;
                    dataSetItens.valorDesconto = valorPercentualDesconto;
                    dataSetItens.tablePreco = tabelaPreco;

                    // A nonzero desconto wins and acrescimo is ignored. Example: unit 50 with
                    // desconto 10 gives a reduction of 5 and valorUnitarioLiquido 45. With neither
                    // set, the net price equals the unit price.
                    if (dataSetItens.desconto != 0)
                    {
                        var umPorcDesconto = (Convert.ToDouble(dataSetItens.valorUnitario) * Convert.ToDouble(dataSetItens.desconto)) / 100;
                        dataSetItens.valorUnitarioLiquido = dataSetItens.valorUnitario - (Math.Round(umPorcDesconto, 2));
                    }
                    else
                    {
                        var umPorcDesconto = (Convert.ToDouble(dataSetItens.valorUnitario) * Convert.ToDouble(dataSetItens.acrescimo)) / 100;
                        dataSetItens.valorUnitarioLiquido = dataSetItens.valorUnitario + (Math.Round(umPorcDesconto, 2));
                    }

                    // A positive codigo marks a stored row. Otherwise the item returned by
                    // InsertAsync replaces the local one, and the floor info below uses it.
                    if (dataSetItens.codigo > 0)
                    {
                        var result = itensPedidosDao.UpdateAsync(dataSetItens).Result;
                    }
                    else
                    {
                        dataSetItens = itensPedidosDao.InsertAsync(dataSetItens).Result;
                    }

                    // The floor info copies the item's keys and quantity and is always saved with
                    // UpdateAsync.
                    if (pedidoInforPisos != null)
                    {
                        pedidoInforPisos.quantidadeMetros = Convert.ToDouble(dataSetItens.quantidade);
                        pedidoInforPisos.pedidoCodigo = pedido.codigo;
                        pedidoInforPisos.codigoProduto = dataSetItens.codigoProduto;
                        pedidoInforPisos.item = dataSetItens.item;
                        pedidoInforPisos.codigoLoja = dataSetItens.codigoLoja;
                        pedidoInforPisos.tokenLoja = pedido.token;
                        pedidoInforPisos.dataCadastro = pedido.dataCadastro;

                        using (var db = new PedidoInforPisosDao())
                        {
                            var res = db.UpdateAsync(pedidoInforPisos).Result;
                        }
                    }

                    // Re-read after the save so the totals include the item just inserted or
                    // changed.
                    listPedido = itensPedidosDao.GetIdPedidoAsync(pedido.codigo).Result;

                    pedido = pedidoAtualizaValores(pedido, listPedido);

                    using (PedidoDao dao = new PedidoDao())
                        {
                            var result = dao.UpdateAsync(pedido).Result;
                        }
                }

                return pedido;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reprices an imported order's items from store prices in memory and rebuilds the totals.
        /// Items whose product or store price is not found are dropped; only product reads go
        /// through a DAO.
        /// </summary>
        public static Pedido InsetPedidoImportado(bool modoOffLine, Pedido pedido, Empresa empresa, UsuarioErp usuario)
        {
            try
            {
                // The counter advances only for kept items, so the survivors are numbered 1..n
                // without gaps.
                var item = 1;
                List<ItensPedido> dataSetItenNew = new List<ItensPedido>();

                pedido.itensPedido.ForEach(itenPedido =>
                {
                    Produto result = null;
                    PrecoProduto precoLoja = null;

                    // A new ProdutosDao is opened for each item, with the offline flag passed
                    // through.
                    using (ProdutosDao produtosDao = new ProdutosDao(modoOffLine))
                    {
                        result = produtosDao.GetAsync(itenPedido.codigoProduto, Convert.ToInt32(empresa.codigo)).Result;

                        // return leaves only this item's lambda, so the item is never added to
                        // dataSetItenNew and drops out of the order.
                        if (result == null)
                            return;

                        // SingleOrDefault requires at most one price entry per store; a product
                        // with no entry for this store is skipped like one not found.
                        precoLoja = result.listPrecoLojas.SingleOrDefault(r => r.codigoLoja == empresa.codigo);
                        if (precoLoja == null)
                            return;
                    }

                    itenPedido.item = item++;

                    var valorPadrao = precoLoja.precoRemarcacao;
                    var valorTotalVenda = precoLoja.precoRemarcacao * Convert.ToDouble(itenPedido.quantidade);
                    // The empty strings and zero amounts leave every imported item undiscounted:
                    // desconto and acrescimo are 0 and valorUnitarioLiquido equals valorUnitario.
                    // Example: precoRemarcacao 12.5 and quantity 4 give valorTotal and
                    // valorTotalOriginal 50.
                    var valorDesconto = string.Empty;
                    var valorAcrescimo = string.Empty;
                    double valorTotalDesconto = 0;
                    double valorTotalAcrescimo = 0;

                    itenPedido.urlImagem = result.urlImagem;
                    itenPedido.codigoCliente = pedido.codigoCliente;
                    itenPedido.produtoNome = result.nome;
                    itenPedido.codigoLoja = Convert.ToInt32(empresa.codigo);
                    itenPedido.pedidoCodigo = pedido.codigo;
                    itenPedido.codigoProduto = result.codigo.ToInt32();
                    itenPedido.data = DateTime.Now.Date;
                    itenPedido.codigoVendedor = usuario.codigo;

                    itenPedido.valorUnitario = valorPadrao.TODouble();
                    itenPedido.unidade = result.unidade;
                    itenPedido.numeroUsuario = usuario.codigo;
                    itenPedido.valorTotal = Math.Round(Convert.ToDouble(valorTotalVenda), 2);
                    itenPedido.valorTotalOriginal = Convert.ToDouble(valorPadrao) * Convert.ToDouble(itenPedido.quantidade);
                    itenPedido.orcamentoVenda = "1";
                    itenPedido.desconto = string.IsNullOrEmpty(valorDesconto) ? 0.0 : Convert.ToDouble(valorDesconto);
                    itenPedido.acrescimo = string.IsNullOrEmpty(valorAcrescimo) ? 0.0 : Convert.ToDouble(valorAcrescimo);

                    itenPedido.valorAcrescimo = valorTotalAcrescimo;
                    itenPedido.valorDesconto = valorTotalDesconto;

                    if (itenPedido.desconto != 0)
                    {
                        var umPorcDesconto = (Convert.ToDouble(itenPedido.valorUnitario) * Convert.ToDouble(itenPedido.desconto)) / 100;
                        itenPedido.valorUnitarioLiquido = itenPedido.valorUnitario - (Math.Round(umPorcDesconto, 2));
                    }
                    else
                    {
                        var umPorcDesconto = (Convert.ToDouble(itenPedido.valorUnitario) * Convert.ToDouble(itenPedido.acrescimo)) / 100;
                        itenPedido.valorUnitarioLiquido = itenPedido.valorUnitario + (Math.Round(umPorcDesconto, 2));
                    }

                    dataSetItenNew.Add(itenPedido);
                });

                // Clear empties the original list object before the field points to the new list,
                // so any other reference to the old list sees it empty.
                pedido.itensPedido.Clear();
                pedido.itensPedido = dataSetItenNew;

                pedido = pedidoAtualizaValores(pedido, pedido.itensPedido);

                return pedido;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Applies one percentage to every item, as a discount when descontoAcrescimo is true and
        /// as a surcharge otherwise, clearing the opposite side; a discount leaves promotion products
        /// at their price, with neither discount nor surcharge, unless permitirDescProdutoPromocao is set.
        /// </summary>
        public static Pedido AtualizaPedidoAllItensDescAcrescimo(Pedido pedido, List<ProdutoPromocaoItem> promocaoItems, UsuarioErp usuario, bool permitirDescProdutoPromocao, bool descontoAcrescimo, double valorPercentual)
        {
            try
            {
                using (var itensPedidosDao = new ItensPedidoDao())
                {
                    foreach (var item in pedido.itensPedido)
                    {
                        // Only the first promotion entry for the product is used.
                        ProdutoPromocaoItem itemPromocao = promocaoItems.FirstOrDefault(p => p.codigoProduto == item.codigoProduto);

                        // Only the discount side is blocked for promotion items; the surcharge
                        // branch uses valorPercentual directly.
                        var percentual = descontoAcrescimo && itemPromocao != null && !permitirDescProdutoPromocao ? 0 : valorPercentual;

                        item.pedidoCodigo = pedido.codigo;
                        item.codigoVendedor = usuario.codigo;
                        item.numeroUsuario = usuario.codigo;
                        item.orcamentoVenda = "1";

                        // Example, 10% discount on unit 10 and quantity 3: original 30,
                        // valorDesconto 3, unit reduction 1, valorUnitarioLiquido 9, valorTotal
                        // 27. valorTotal is rebuilt from the rounded net unit price, so it can
                        // differ by cents from original minus valorDesconto.
                        if (descontoAcrescimo)
                        {
                            item.valorTotalOriginal = Convert.ToDouble(item.valorUnitario) * Convert.ToDouble(item.quantidade);
                            item.acrescimo = 0;
                            item.valorAcrescimo = 0;
                            item.desconto = percentual;
                            item.valorDesconto = Math.Round(Convert.ToDouble(item.valorTotalOriginal) * percentual / 100, 2);
                            var umPorcDesconto = (Convert.ToDouble(item.valorUnitario) * Convert.ToDouble(item.desconto)) / 100;
                            item.valorUnitarioLiquido = item.valorUnitario - (Math.Round(umPorcDesconto, 2));
                            item.valorTotal = Math.Round(Convert.ToDouble(item.valorUnitarioLiquido) * Convert.ToDouble(item.quantidade), 2);
                        }
                        else
                        {
                            item.valorTotalOriginal = Convert.ToDouble(item.valorUnitario) * Convert.ToDouble(item.quantidade);
                            item.desconto = 0;
                            item.valorDesconto = 0;
                            item.acrescimo = valorPercentual;
                            item.valorAcrescimo = Math.Round(Convert.ToDouble(item.valorTotalOriginal) * valorPercentual / 100, 2);
                            var umPorcDesconto = (Convert.ToDouble(item.valorUnitario) * Convert.ToDouble(item.acrescimo)) / 100;
                            item.valorUnitarioLiquido = item.valorUnitario + (Math.Round(umPorcDesconto, 2));
                            item.valorTotal = Math.Round(Convert.ToDouble(item.valorUnitarioLiquido) * Convert.ToDouble(item.quantidade), 2);
                        }

                        var result = itensPedidosDao.UpdateAsync(item).Result;
                    }

                    // Totals come from the in-memory items just saved, not from a re-read.
                    pedido = pedidoAtualizaValores(pedido, pedido.itensPedido);

                    using (PedidoDao dao = new PedidoDao())
                    {
                        var result = dao.UpdateAsync(pedido).Result;
                    }

                }

                return pedido;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
