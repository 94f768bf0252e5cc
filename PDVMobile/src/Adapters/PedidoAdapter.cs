/*
 * Shows a list of orders (Pedido) in an Android list, one inflated row per order with total,
 * customer name, day/month, code and a one-letter status badge, and handles a per-row popup menu.
 * Tapping a row's menu icon stores that order in the static row field; the chosen menu item then
 * starts sync tasks, opens other activities or prints, always reading that stored order. Each sync
 * action registers a fresh PedidoActivity.PedidoReceiver for "SINC_PEDIDO" broadcasts, and the
 * activity calls back into metodoAtualizarPedidoAsync or metodoExcluir with the resulting order.
 * dataSet is what is displayed, while dataSetTemp keeps the full list that filterShearc searches
 * and falls back to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Newtonsoft.Json;
using PDVMobile.Activitys;
using PDVMobile.AsyncTasks;
using PDVMobile.Helpers;
using PDVMobile.Utils;

namespace PDVMobile.Adapters
{

    /// <summary>
    /// Adapter and its own popup-menu listener: showMenu registers this instance, so
    /// OnMenuItemClick runs here for every row.
    /// </summary>
    class PedidoAdapter : BaseAdapter, PopupMenu.IOnMenuItemClickListener
    {
        Context context;
        /// <summary>
        /// The list currently displayed; Count and find read from it, so filterShearc changes what
        /// the ListView shows by replacing this reference.
        /// </summary>
        List<Pedido> dataSet = new List<Pedido>();
        /// <summary>
        /// The unfiltered list used as the search source and as the fallback when a search finds
        /// nothing.
        /// </summary>
        List<Pedido> dataSetTemp = new List<Pedido>();
        AlertDialog alertDialog;
        /// <summary>
        /// Static, so it is shared by every PedidoAdapter; the menu-icon click sets it just before
        /// the popup opens, and OnMenuItemClick and ShowConfirmSincronia act on whatever order it
        /// holds.
        /// </summary>
        static Pedido row;

        public PedidoAdapter(Context context, List<Pedido> dataSet)
        {
            this.context = context;
            this.dataSet = dataSet;
            // Both fields start as the same list object, so a change through one is visible
            // through the other until filterShearc assigns a new result list to dataSet.
            this.dataSetTemp = dataSet;
        }

        public Pedido find(int position)
        {
            // Indexes the displayed list, so positions refer to the filtered view and an
            // out-of-range position throws.
            return dataSet[position];

        }

        public override long GetItemId(int position)
        {
            return position;
        }



        /// <summary>
        /// Inflates a new row view on every call, wires its popup menu, then fills the texts and
        /// the status badge from the order at this position.
        /// </summary>
        public override View GetView(int position, View view, ViewGroup parent)
        {
            PedidoAdapterViewHolder holder = null;
            var row = find(position);

            if (holder == null)
            {
                holder = new PedidoAdapterViewHolder();
                var inflater = context.GetSystemService(Context.LayoutInflaterService).JavaCast<LayoutInflater>();
                view = inflater.Inflate(Resource.Layout.pedidos_itens, parent, false);



                holder.txtNome = view.FindViewById<TextView>(Resource.Id.txtNome);
                holder.txtCodigo = view.FindViewById<TextView>(Resource.Id.txtCodigo);
                holder.txtDataCadastro = view.FindViewById<TextView>(Resource.Id.txtDataCadastro);
                holder.txtTotal = view.FindViewById<TextView>(Resource.Id.txtTotal);
                holder.txtSincronizado = view.FindViewById<TextView>(Resource.Id.txtSincronizado);
                holder.imageViewMenu = view.FindViewById<ImageView>(Resource.Id.imageViewMenu);
                holder.popup = new PopupMenu(context, holder.imageViewMenu);
                var inflaterPopu = holder.popup.MenuInflater;
                inflaterPopu.Inflate(Resource.Menu.pedidoMenu, holder.popup.Menu);

                // Stores the holder on the view so the fields can be read back from view.Tag.
                view.Tag = holder;

            }
            else
            {
                holder = view.Tag as PedidoAdapterViewHolder;
            }

            // The handler captures position and looks the order up again on click, so the static
            // row points at the tapped order when the menu opens.
            holder.imageViewMenu.Click += (o, e) =>
            {
                PedidoAdapter.row = find(position);
                showMenu(holder.popup);
            };

            holder.txtTotal.Text = FormataString.CasasDecimais(row.valorTotalVenda.ToString(), 2);
            holder.txtNome.Text = row.nomeCliente;
            holder.txtDataCadastro.Text = row.dataCadastro.ToString("dd/MM");
            // Prefers the ERP number once one exists: codigo 57 with codigoPedidoErp 0 shows "57",
            // while codigoPedidoErp 1024 shows "1024".
            int codigoPedido = row.codigoPedidoErp == 0 ? row.codigo : row.codigoPedidoErp;
            holder.txtCodigo.Text = codigoPedido.ToString();


            // Badge letters: for LOCALMENTE, S (synced to ERP, colorVerdeLight) wins over C
            // (cancelado "S", colorVermelho), else N (colorLaranja); ENVIADO shows E in colorAzul
            // and FATURADO shows F in colorCincza; any other status leaves the badge as inflated.
            switch (row.status)
            {

                case PedidoSendStatus.LOCALMENTE:
                    if (row.sincronizadoErp)
                    {
                        holder.txtSincronizado.Text = "S";
                        holder.txtSincronizado.SetBackgroundResource(Resource.Color.colorVerdeLight);
                    }
                    else if (row.cancelado == "S")
                    {
                        holder.txtSincronizado.Text = "C";
                        holder.txtSincronizado.SetBackgroundResource(Resource.Color.colorVermelho);
                    }
                    else
                    {
                        holder.txtSincronizado.Text = "N";
                        holder.txtSincronizado.SetBackgroundResource(Resource.Color.colorLaranja);
                    }

                    break;
                case PedidoSendStatus.ENVIADO:
                    holder.txtSincronizado.Text = "E";
                    holder.txtSincronizado.SetBackgroundResource(Resource.Color.colorAzul);
                    break;
                case PedidoSendStatus.FATURADO:
                    holder.txtSincronizado.Text = "F";
                    holder.txtSincronizado.SetBackgroundResource(Resource.Color.colorCincza);
                    break;
            }

            return view;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // Returns no item; row data is reached through find instead.
            return null;
        }

        public override int Count
        {
            get
            {
                return dataSet.Count();
            }
        }

        private void showMenu(PopupMenu popup)
        {
            // The print entry is enabled only when Configuracoes.impressora is true.
            popup.Menu.FindItem(Resource.Id.menu_add_imprimir).SetEnabled(Configuracoes.impressora);
            popup.SetOnMenuItemClickListener(this);
            popup.Show();

        }

        /// <summary>
        /// Every branch acts on the static row, so the order used is the one whose menu icon was
        /// tapped last.
        /// </summary>
        public bool OnMenuItemClick(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_add_sincronizar:
                    // Each sync branch starts the task first and then replaces
                    // PedidoActivity.receiver with a new receiver on the local broadcast manager
                    // for "SINC_PEDIDO".
                    new SincVendaListTask("SINC_PEDIDO", context, row, 1, false).Execute();
                    PedidoActivity.receiver = new PedidoActivity.PedidoReceiver();
                    LocalBroadcastManager.GetInstance(context).RegisterReceiver(PedidoActivity.receiver, new IntentFilter("SINC_PEDIDO"));
                    return true;

                case Resource.Id.menu_add_edt:
                    new SincVendaListTask("SINC_PEDIDO", context, row, 2, false).Execute();
                    PedidoActivity.receiver = new PedidoActivity.PedidoReceiver();
                    LocalBroadcastManager.GetInstance(context).RegisterReceiver(PedidoActivity.receiver, new IntentFilter("SINC_PEDIDO"));
                    return true;
                case Resource.Id.menu_add_faturar:
                    ShowConfirmSincronia(row, "Enviar venda.", "Deseja realmente enviar venda agora?");
                    return true;
                case Resource.Id.menu_add_imprimir:
                    new NexgoPrintPedido(context, row).Imprimir();
                    return true;
                case Resource.Id.menu_add_orcamento:
                    // Opens ImportadorActivity for a new quote, passing the order code, a flag and
                    // the whole order serialized as JSON.
                    Intent intent = new Intent(Android.App.Application.Context, typeof(ImportadorActivity));
                    intent.PutExtra("PEDIDO_ID", row.codigo);
                    intent.PutExtra("PEDIDO_NOVO_ORCAMENTO", true);
                    intent.PutExtra("JSON", JsonConvert.SerializeObject(row));
                    context.StartActivity(intent);
                    return true;

                case Resource.Id.menu_add_duplicar:
                    // The duplicate entry prints the order on the Bluetooth thermal printer
                    // together with the configured company.
                    PrinterThermalBluetooh printerDuplicar = new PrinterThermalBluetooh(context);
                    printerDuplicar.Printer(row, Configuracoes.empresa);
                    return true;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Replaces the matching order in both lists by codigo and, when the order is marked
        /// verified, makes it the current order and opens OrcamentoActivity in update mode.
        /// </summary>
        public void metodoAtualizarPedidoAsync(Pedido pedido)
        {
            try
            {
                // If no displayed order has this codigo, FindIndex returns -1, the indexer throws,
                // and the catch shows the message as an error toast.
                var index = this.dataSet.FindIndex(r => r.codigo == pedido.codigo);
                this.dataSet[index] = pedido;
                var indexTemp = this.dataSetTemp.FindIndex(r => r.codigo == pedido.codigo);
                if (indexTemp >= 0)
                    this.dataSetTemp[indexTemp] = pedido;
                // Configuracoes.pedido is set before the activity starts, so OrcamentoActivity can
                // find the selected order there.
                if (pedido.pedidoVerificado)
                {
                    Configuracoes.pedido = pedido;
                    ToastAlert.success(context, "Pedido selecionado.");

                    Intent intent = new Intent(Android.App.Application.Context, typeof(OrcamentoActivity));
                    intent.PutExtra("PEDIDO_ID", pedido.codigo);
                    intent.PutExtra("PEDIDO_ATUALIZAR", true);
                    context.StartActivity(intent);
                }

            }
            catch (Exception ex)
            {
                ToastAlert.error(context, ex.Message);

            }

            // Runs even after an exception, so the list redraws whatever replacements succeeded.
            base.NotifyDataSetChanged();




        }



        /// <summary>
        /// Refreshes the order in both lists, then for a verified order asks for confirmation
        /// before removing it; unverified orders are only refreshed.
        /// </summary>
        public void metodoExcluir(Pedido pedido)
        {
            try
            {
                var index = this.dataSet.FindIndex(r => r.codigo == pedido.codigo);
                this.dataSet[index] = pedido;
                var indexTemp = this.dataSetTemp.FindIndex(r => r.codigo == pedido.codigo);
                if (indexTemp >= 0)
                    this.dataSetTemp[indexTemp] = pedido;
                if (pedido.pedidoVerificado)
                {

                    AlertDialog.Builder alert = new AlertDialog.Builder(context);
                    alert.SetTitle("Remover produto");
                    int codigoPedido = pedido.codigoPedidoErp == 0 ? pedido.codigo : pedido.codigoPedidoErp;
                    alert.SetMessage(string.Format("Deseja remover o pedido código {0}.", codigoPedido.ToString()));
                    alert.SetNegativeButton("Não", (senderAlert, args) =>
                    {

                    });
                    alert.SetPositiveButton("Sim", (c, e) =>
                    {
                        using (var dao = new PedidoDao())
                        {
                            // An order already known to the API (codigoPedidoApi above zero) is
                            // kept locally with cancelado set to "S" and sent again, while any
                            // other order is deleted from the local store.
                            if (pedido.codigoPedidoApi > 0)
                            {
                                pedido.cancelado = "S";
                                var pedidoExcluido = dao.UpdateAsync(pedido);
                                // Result waits on the update task; the order is dropped from both
                                // lists only if it reports true.
                                if (pedidoExcluido.Result)
                                {
                                    ToastAlert.success(context, "Item removido com sucesso");
                                    new SincVendaTask("SINC_PEDIDO", context, pedido, false).Execute();
                                    PedidoActivity.receiver = new PedidoActivity.PedidoReceiver();
                                    LocalBroadcastManager.GetInstance(context).RegisterReceiver(PedidoActivity.receiver, new IntentFilter("SINC_PEDIDO"));

                                    // Removes by reference from dataSet but by codigo from
                                    // dataSetTemp, since the two may hold different lists after
                                    // filtering.
                                    var itemRemover = dataSet.SingleOrDefault(r => r.codigo == pedido.codigo);
                                    dataSet.Remove(itemRemover);
                                    dataSetTemp.RemoveAll(r => r.codigo == pedido.codigo);

                                }
                            }
                            else
                            {
                                var pedidoExcluido = dao.DeleteAsync(pedido);
                                if (pedidoExcluido.Result)
                                {
                                    ToastAlert.success(context, "Item removido com sucesso");
                                    var itemRemover = dataSet.SingleOrDefault(r => r.codigo == pedido.codigo);
                                    dataSet.Remove(itemRemover);
                                    dataSetTemp.RemoveAll(r => r.codigo == pedido.codigo);

                                }
                            }
                            // Redraws whether or not the store operation succeeded.
                            NotifyDataSetChanged();
                        }


                    });
                    alert.Show();

                }

            }
            catch (Exception ex)
            {
                ToastAlert.error(context, ex.Message);

            }

        }
        private void ShowConfirmSincronia(Pedido pedido, string titulo, string mensagem)
        {
            // Invoiced orders cannot be sent again, so no dialog is shown for them.
            if (row.status == PedidoSendStatus.FATURADO)
            {
                ToastAlert.warning(context, "Pedido já foi faturado, não pode ser alterado ou removido.");
                return;
            }

            AlertDialog.Builder builder = new AlertDialog.Builder(context);
            builder.SetTitle(titulo);
            builder.SetMessage(mensagem);
            builder.SetNegativeButton("Cancelar", (senderAlert, args) =>
            {
            });
            builder.SetPositiveButton("Enviar", (senderAlert, args) =>
            {
                new SincVendaListTask("SINC_PEDIDO", context, pedido, 3, false).Execute();
                PedidoActivity.receiver = new PedidoActivity.PedidoReceiver();
                LocalBroadcastManager.GetInstance(context).RegisterReceiver(PedidoActivity.receiver, new IntentFilter("SINC_PEDIDO"));
                // alertDialog holds the dialog returned by builder.Show, so the positive button
                // closes that same dialog.
                alertDialog.Dismiss();
            });

            alertDialog = builder.Show();
        }

        /// <summary>
        /// Searches dataSetTemp and shows the result; a positive number tries codigo, then
        /// codigoPedidoErp, then codigoCliente, stopping at the first that matches, while any other
        /// input matches name, CPF/CNPJ or date text.
        /// </summary>
        public void filterShearc(string filter)
        {

            try
            {
                List<Pedido> resultado = new List<Pedido>();
                int codigo = Converters.ToInt32(filter);

                if (codigo > 0)
                {

                    resultado = (from r in dataSetTemp
                                 where r.codigo == codigo
                                 select r).ToList();
                }
                // Each numeric fallback runs only while the previous query found nothing, so
                // filter "123" matching a local codigo never shows orders whose ERP number is 123.
                if (codigo > 0 && resultado.Count == 0)
                {

                    resultado = (from r in dataSetTemp
                                 where r.codigoPedidoErp == codigo
                                 select r).ToList();
                }
                if (codigo > 0 && resultado.Count == 0)
                {

                    resultado = (from r in dataSetTemp
                                 where r.codigoCliente == codigo
                                 select r).ToList();
                }

                // The date is compared as "dd/MM/yyyy " with a trailing space, so "05/03" matches
                // every order registered on that day and month in any year; the name test ignores
                // case.
                if (codigo <= 0)
                {
                    resultado = (from r in dataSetTemp
                                 where ((r.nomeCliente != null && r.nomeCliente.ToUpper().Contains(filter.ToUpper()))
                                 ||
                                 (r.cnpjCpf != null && r.cnpjCpf.Contains(filter.ToUpper()))
                                 ||
                                  (r.dataCadastro.ToString("dd/MM/yyyy ").Contains(filter.ToUpper()))
                                 )
                                 select r).ToList();
                }

                // No match restores the full list instead of showing an empty one, so an unmatched
                // search looks like no filter.
                if (resultado.Count == 0)
                {
                    this.dataSet = dataSetTemp;
                }
                else
                {
                    this.dataSet = resultado;
                }


                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                // Search errors are only written to the console and leave the current list
                // unchanged.
                System.Console.WriteLine(ex.Message);
            }
        }
    }
    /// <summary>
    /// Holds the views found in one inflated row plus that row's popup menu, stored on the row
    /// through view.Tag.
    /// </summary>
    class PedidoAdapterViewHolder : Java.Lang.Object
    {
        public TextView txtNome { get; set; }
        public TextView txtTotal { get; set; }
        public TextView txtDataCadastro { get; set; }
        public TextView txtCodigo { get; set; }
        public TextView txtSincronizado { get; set; }

        public ImageView imageViewMenu { get; set; }

        public PopupMenu popup { get; set; }

    }
}
