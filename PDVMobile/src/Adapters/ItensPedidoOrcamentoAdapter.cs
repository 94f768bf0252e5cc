/*
 * Shows the items of the current order (quantity, item number, product code and name, unit and
 * total value) and gives each row a popup to edit or remove the item. The shared row field is
 * overwritten by every GetView call and again by the menu icon's tap, so at menu time it holds the
 * tapped item. Both edit and remove register an ItensAddReceiver and then send the local
 * "ADD_UP_PEDIDO" broadcast. Removal also deletes the item through ItensPedidoDao and updates the
 * order held in Configuracoes.pedido.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Java.Lang;
using PDVMobile.AsyncTasks;
using PDVMobile.Fragments.FragmentItens;
using PDVMobile.Utils;

namespace PDVMobile.Adapters
{
    class ItensPedidoOrcamentoAdapter : BaseAdapter, PopupMenu.IOnMenuItemClickListener
    {
        Context context;

        List<ItensPedido> dataSet;

        /// <summary>
        /// The item the menu acts on. GetView reassigns it for each row it binds, so only the tap
        /// handler's find(position) makes it point at the tapped item.
        /// </summary>
        ItensPedido row;

        public ItensPedidoOrcamentoAdapter(Context context, List<ItensPedido> dataSet) : base()
        {
            this.context = context;
            this.dataSet = dataSet;
        }

        public ItensPedido find(int position)
        {
            return dataSet[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            ItensPedidoAdapterViewHolder holder = null;

            row = dataSet[position];

            // holder is still null here, so each call inflates a new row and builds its popup from
            // popup_itens. The fresh icon therefore gets exactly one Click handler.
            if (holder == null)
            {
                holder = new ItensPedidoAdapterViewHolder();
                var inflater = context.GetSystemService(Context.LayoutInflaterService).JavaCast<LayoutInflater>();

                view = inflater.Inflate(Resource.Layout.itens_pedido_linha, parent, false);
                // The quantity is written into the view whose id is txtUnidade.
                holder.txtQuantidade = view.FindViewById<TextView>(Resource.Id.txtUnidade);
                holder.txtNome = view.FindViewById<TextView>(Resource.Id.txtNome);
                holder.txtValorUnitario = view.FindViewById<TextView>(Resource.Id.txtValorUnitario);
                holder.txtValorTotal = view.FindViewById<TextView>(Resource.Id.txtValorTotal);
                holder.txtItem = view.FindViewById<TextView>(Resource.Id.txtItem);
                holder.imageViewMenu = view.FindViewById<ImageView>(Resource.Id.imageViewMenu);
                holder.txtCodigoProduto = view.FindViewById<TextView>(Resource.Id.txtCodigoProduto);
                holder.popup = new PopupMenu(context, holder.imageViewMenu);
                var menuInflater = holder.popup.MenuInflater;
                menuInflater.Inflate(Resource.Menu.popup_itens, holder.popup.Menu);

                view.Tag = holder;
            }
            else
            {
                holder = view.Tag as ItensPedidoAdapterViewHolder;
            }

            holder.imageViewMenu.Click += (o, e) =>
            {
                row = find(position);
                showMenu(holder.popup);
            };
            holder.txtQuantidade.Text = string.Format("{0}", row.quantidade);
            holder.txtItem.Text = string.Format("{0}", row.item);
            holder.txtCodigoProduto.Text = string.Format("Cod.: {0}", row.codigoProduto);
            holder.txtNome.Text = string.Format("{0}", row.produtoNome);
            // The value's string form and 2 are passed to CasasDecimais to produce both the unit
            // and the total texts.
            holder.txtValorUnitario.Text = string.Format("{0}", FormataString.CasasDecimais(row.valorUnitario.ToString(), 2));
            holder.txtValorTotal.Text = string.Format("{0}", FormataString.CasasDecimais(row.valorTotal.ToString(), 2));
            
            return view;
        }
        private void showMenu(PopupMenu popup)
        {
            popup.SetOnMenuItemClickListener(this);
            popup.Show();
        }
        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }
        public bool OnMenuItemClick(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.item_editar:

                    // The receiver is registered before the broadcast is sent so the intent can
                    // reach it. The update task then runs with the tapped item, and the list
                    // redraws.
                    ItensAddReceiver receiver = new ItensAddReceiver();
                    LocalBroadcastManager.GetInstance(context).RegisterReceiver(receiver, new IntentFilter("ADD_UP_PEDIDO"));

                    Intent mIntent = new Intent("ADD_UP_PEDIDO");
                    LocalBroadcastManager.GetInstance(context).SendBroadcast(mIntent);

                    AtualiarProdutoPedidoTask atualiarProdutoPedidoTask = new AtualiarProdutoPedidoTask(context, row);
                    atualiarProdutoPedidoTask.Execute();

                    NotifyDataSetChanged();
                    return true;
                case Resource.Id.item_remover:

                    try
                    {
                        // The item is copied now because GetView may reassign row before the user
                        // answers, and the confirm handler must delete the item that was tapped.
                        ItensPedido itemSelecionado = row;
                        AlertDialog.Builder alert = new AlertDialog.Builder(context);
                        alert.SetTitle("Remover produto");
                        alert.SetMessage($"Deseja remover o produto {row.produtoNome}.");
                        alert.SetNegativeButton("Não", (senderAlert, args) => { });
                        alert.SetPositiveButton("Sim", (c, e) =>
                        {
                            bool resultado = false;
                            using (var itensPedidoDao = new ItensPedidoDao())
                            {
                                // .Result blocks the click handler until the delete finishes. When
                                // it reports false, nothing else happens.
                                resultado = itensPedidoDao.DeleteAsync(itemSelecionado).Result;
                                if (resultado)
                                {
                                    // On success the order is recalculated and the item is removed
                                    // from both the adapter list and the order's item list. The
                                    // list then redraws, a toast confirms, and the same broadcast
                                    // as for editing is sent.
                                    Configuracoes.pedido = AtualizaPedido.Atualiza(Configuracoes.pedido);
                                    dataSet.Remove(itemSelecionado);
                                    Configuracoes.pedido.itensPedido.Remove(itemSelecionado);
                                    NotifyDataSetChanged();
                                    ToastAlert.success(context, "Item removido com sucesso");

                                    ItensAddReceiver receiverRemover = new ItensAddReceiver();
                                    LocalBroadcastManager.GetInstance(context).RegisterReceiver(receiverRemover, new IntentFilter("ADD_UP_PEDIDO"));

                                    Intent intentRemover = new Intent("ADD_UP_PEDIDO");
                                    LocalBroadcastManager.GetInstance(context).SendBroadcast(intentRemover);
                                }
                            }
                        });
                        Dialog dialog = alert.Show();
                    }
                    catch (System.Exception e)
                    {
                        // Failures while building or showing the dialog appear as an error toast,
                        // and the menu click still counts as handled.
                        ToastAlert.error(context, e.Message);
                    }
                    return true;
                default:
                    return false;
            }
        }

        public override int Count
        {
            get { return dataSet.Count(); }
        }
    }


    class ItensPedidoAdapterViewHolder : Java.Lang.Object
    {
        // Your adapter views to re-use

        public TextView txtNome { get; set; }
        public TextView txtValorUnitario { get; set; }
        public TextView txtValorTotal { get; set; }
        public TextView txtItem { get; set; }
        public TextView txtQuantidade { get; set; }
        public TextView txtCodigoProduto { get; set; }

        public ImageView imageViewMenu { get; set; }

        public PopupMenu popup { get; set; }
    }
}
