/*
 * Lets the user search for customers and attach the chosen one to an existing order. Show binds a
 * list view to the static _dataSet through a static ClientesAdapter. Submitting a non-empty query
 * starts a ClientesTask and registers a SampleReceiver for the "CLIENTES" local broadcast; its
 * OnReceive refills _dataSet from the JSON in the "result" extra. Tapping a row copies that
 * customer, plus session data from Configuracoes, into the Pedido, saves it through PedidoDao and
 * broadcasts "ADD_UP_PEDIDO". The list, adapter and receiver are static, so every instance shares
 * them and they outlive the dialog.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Newtonsoft.Json;
using PDVMobile.AsyncTasks;
using PDVMobile.Utils;

namespace PDVMobile.AlertDialogs
{
    public class DialogSelecionaClientePedido
    {
        #region [ATRIBUTOS PRIVATE]

        private readonly Context context;
        private Pedido pedido;

        private ListView listView;
        private Android.Support.V7.Widget.SearchView txtSearch;
        private static Adapters.ClientesAdapter clientesAdapter;
        /// <summary>
        /// Holds the receiver for the current search; OnReceive unregisters it through this field
        /// and then sets the field to null.
        /// </summary>
        private static SampleReceiver receiver;
        /// <summary>
        /// Show never clears this list, so a newly opened dialog shows the previous search's
        /// customers until the next result arrives.
        /// </summary>
        private static List<Cliente> _dataSet = new List<Cliente>();

        #endregion

        public DialogSelecionaClientePedido(Context context, Pedido pedido)
        {
            this.context = context;
            this.pedido = pedido;
        }

        public void Show()
        {
            LayoutInflater inflater = LayoutInflater.From(context);
            AlertDialog.Builder alert = new AlertDialog.Builder(context);
            alert.SetTitle("Selecione um cliente");

            View view = inflater.Inflate(Resource.Layout.dialog_selecionar_cliente, null);

            listView = view.FindViewById<ListView>(Resource.Id.listView_Itens);
            txtSearch = view.FindViewById<Android.Support.V7.Widget.SearchView>(Resource.Id.search);
            clientesAdapter = new Adapters.ClientesAdapter(context, _dataSet);
            listView.Adapter = clientesAdapter;

            txtSearch.QueryTextSubmit += submetButton;

            alert.SetView(view);

            // The handler is empty: the negative button only closes the dialog and leaves the
            // order unchanged.
            alert.SetNegativeButton("Cancelar", (senderAlert, args) =>
            {

            });

            AlertDialog alertDialog = alert.Show();

            // The row position indexes _dataSet directly, which matches the rows because the
            // adapter was built on that same list.
            listView.ItemClick += (sender, args) =>
            {
                Cliente cliente = _dataSet[args.Position];
                pedido.codigoCliente = cliente.codigo;
                // emissao keeps only the date part, while hora stores the time as text, for
                // example "14:05:09".
                pedido.emissao = DateTime.Now.Date;
                pedido.codigoVendedor = Configuracoes.usuario.codigoFuncionario;
                pedido.nomeUsuario = Configuracoes.usuario.nome;
                pedido.hora = DateTime.Now.ToString("HH:mm:ss");
                pedido.codigoLoja = Convert.ToInt32(Configuracoes.empresa.codigo);
                pedido.nomeCliente = cliente.nome;
                pedido.cnpjCpf = cliente.cnpjCpf;
                pedido.varejoAtacado = Configuracoes.lojaVarejo();
                pedido.caixa = (double)1;
                using (PedidoDao pedidoDao = new PedidoDao())
                {
                    // .Result blocks the UI thread until the update finishes; the success toast
                    // and broadcast follow only when the returned flag is true.
                    bool retorno = pedidoDao.UpdateAsync(pedido).Result;
                    if (retorno)
                    {
                    Configuracoes.pedido = pedido;
                    ToastAlert.success(context, "Pedido atualizado com sucesso.", GravityFlags.Bottom, ToastLength.Short);

                    Intent intentBroadcast = new Intent("ADD_UP_PEDIDO");
                    LocalBroadcastManager.GetInstance(context).SendBroadcast(intentBroadcast);
                    }
                }
                // Dismiss runs whether or not the update succeeded; when the update returns false,
                // no message is shown.
                alertDialog.Dismiss();
            };
        }

        private void submetButton(object sender, Android.Support.V7.Widget.SearchView.QueryTextSubmitEventArgs e)
        {
            // A null or empty query is ignored, so no task is started and no receiver is
            // registered.
            if (!string.IsNullOrEmpty(e.Query))
            {
                new ClientesTask("CLIENTES", context, e.Query, null).Execute();

                DialogSelecionaClientePedido.receiver = new SampleReceiver();
                LocalBroadcastManager.GetInstance(context).RegisterReceiver(receiver, new IntentFilter("CLIENTES"));
            }

        }


        [BroadcastReceiver(Enabled = true)]
        [IntentFilter(new[] {"CLIENTES"})]
        public class SampleReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                // The list is cleared before the result is read, so a reply with no customers
                // still removes the rows from the last search.
                _dataSet.Clear();
                LocalBroadcastManager.GetInstance(context).UnregisterReceiver(receiver);
                Log.Info("RECEIVE CLIENTES", "recebido");
                // The "result" extra holds JSON for a list of Cliente. A null deserialization, for
                // example from the JSON literal null, takes the not-found branch.
                List<Cliente> clientes = JsonConvert.DeserializeObject<List<Cliente>>(intent.GetStringExtra("result"));
                if (clientes != null)
                {
                    clientes.ForEach(r =>
                    {
                        _dataSet.Add(r);
                    });
                    // The adapter is notified on both success and a miss, so the shown rows match
                    // the list.
                    clientesAdapter.NotifyDataSetChanged();
                }
                else
                {
                    clientesAdapter.NotifyDataSetChanged();
                    ToastAlert.Infor(context, "Cliente não encontrado.", GravityFlags.Bottom, ToastLength.Short);
                }
                receiver = null;
            }
        }

    }
}
