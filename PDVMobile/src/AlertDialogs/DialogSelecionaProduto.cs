/*
 * Picks a product for the current order. When the list holds exactly one product, no dialog is
 * shown and the item step opens directly. Otherwise a searchable list is shown. A chosen product
 * is matched by code against the items already in Configuracoes.pedido. If it is already there, a
 * confirmation dialog appears first, otherwise DialogItemProduto opens. "Sair" registers a
 * FragmentItens.ItensAddReceiver on "ADD_UP_PEDIDO" and broadcasts that action with SAIR set to
 * true.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.Adapters;
using PDVMobile.Fragments;
using static Android.Widget.ImageButton;

namespace PDVMobile.AlertDialogs
{
    public class DialogSelecionaProduto
    {
        private readonly Context context;
        private ListView listView;
        /// <summary>
        /// Static and replaced on each Show. The search handler reads it when the query changes, so
        /// it always uses the latest adapter.
        /// </summary>
        private static ProdutosAdapter adapter;
        private List<Produto> _dataSet;
        private Android.Support.V7.Widget.SearchView _searchView;
        public DialogSelecionaProduto(Context context, List<Produto> dataSet)
        {
            this.context = context;
            _dataSet = dataSet;
        }

        public void Show()
        {
            LayoutInflater inflater = LayoutInflater.From(context);
            AlertDialog.Builder builder = new AlertDialog.Builder(context);
            builder.SetTitle("Selecione um produto");
            builder.SetCancelable(false);
            var view = inflater.Inflate(Resource.Layout.dialog_selecionar_produto_list, null);
            _searchView = view.FindViewById<Android.Support.V7.Widget.SearchView>(Resource.Id.search_cliente);
            listView = view.FindViewById<ListView>(Resource.Id.list_view);
            // The handler is attached before the adapter is created. This works because it reads
            // the static field only when the text changes, after the adapter below has been
            // assigned.
            _searchView.QueryTextChange += (sender, e) =>
            {
                adapter.filterShearc(_searchView.Query);
            };

            adapter = new ProdutosAdapter(context, _dataSet);
            listView.Adapter = adapter;

            builder.SetView(view);

            builder.SetNegativeButton("Sair", (senderAlert, args) =>
            {
                // A new receiver is registered just before sending, so this broadcast has a
                // listener.
                PDVMobile.Fragments.FragmentItens.ItensAddReceiver addReceiver = new PDVMobile.Fragments.FragmentItens.ItensAddReceiver();
                LocalBroadcastManager localBroad = LocalBroadcastManager.GetInstance(context);
                localBroad.RegisterReceiver(addReceiver, new IntentFilter("ADD_UP_PEDIDO"));

                Intent intent = new Intent("ADD_UP_PEDIDO");
                intent.PutExtra("SAIR", true);

                LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
            });

            // For example, a list with one product shows no list dialog and no Sair button, and
            // its item dialog opens at once.
            if (_dataSet.Count == 1)
            {
                var produto = _dataSet[0];
                ProdutoSelecionado(produto);
            }
            else
            {
                AlertDialog alertDialog = builder.Show();

                // The list dialog stays open after a tap, so the user can choose several products
                // in turn.
                listView.ItemClick += (object sender, AdapterView.ItemClickEventArgs args) =>
                {
                    // Read through the adapter, so the position follows the filtered rows.
                    Produto produto = adapter.find(args.Position);
                    ProdutoSelecionado(produto);
                };
            }
        }

        private void ProdutoSelecionado(Produto produto)
        {
            // Matches on product code and takes the first order item with that code.
            var existItens = Configuracoes.pedido.itensPedido.FirstOrDefault(r => r.codigoProduto == produto.codigo);
            if (existItens != null)
            {
                ShowItemJaIncluso(produto);
            }
            else
            {
                DialogItemProduto dialogItemProduto = new DialogItemProduto(context, produto, false);
                dialogItemProduto.Show();
            }
        }

        /// <summary>
        /// Inflates a view but never sets it on the builder, so only the title and buttons appear.
        /// alert is assigned from Show before any button can be tapped, so both handlers cancel the
        /// shown dialog.
        /// </summary>
        private AlertDialog ShowItemJaIncluso(Produto produto)
        {
            AlertDialog alert = null;

            LayoutInflater inflater = LayoutInflater.From(context);
            AlertDialog.Builder builder = new AlertDialog.Builder(context);
            builder.SetTitle("Produto já incluso, deseja alterar?");
            builder.SetCancelable(false);
            var view = inflater.Inflate(Resource.Layout.dialog_selecionar_produto_list, null);

            builder.SetNegativeButton("Sair", (senderAlert, args) =>
            {
                alert.Cancel();
            });

            builder.SetPositiveButton("OK", (senderAlert, args) =>
            {
                // OK opens the same item dialog, with the same false flag, that a product not yet
                // in the order gets.
                DialogItemProduto dialogItemProduto = new DialogItemProduto(context, produto, false);
                dialogItemProduto.Show();
                alert.Cancel();
            });

            return alert = builder.Show();
        }
    }
}
