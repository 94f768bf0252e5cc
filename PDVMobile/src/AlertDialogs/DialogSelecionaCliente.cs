/*
 * Lets the user pick a client from a searchable list. Each tapped client is checked with
 * ValidacoesErp.validaDadosCliente. With no findings, the client is broadcast as JSON under
 * "CLIENTE" on the given flag and the dialog closes. With findings, the details are listed, and
 * the user can request a release by remote supervisor request, supervisor login or a release key.
 * Each route registers the nested receiver on "LIBERACAO_REMOTA", and on a successful result the
 * receiver sends the client just as a normal selection would. Since the receiver reads static
 * fields, only the state of the most recently shown dialog is used.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.GenericDao;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Newtonsoft.Json;
using PDVMobile.Adapters;
using PDVMobile.AsyncTasks;
using PDVMobile.Helpers;
using PDVMobile.Utils;
using static Android.Widget.AdapterView;

namespace PDVMobile.AlertDialogs
{
    public class DialogSelecionaCliente
    {
        private readonly Context context;
        private ListView listView;
        /// <summary>
        /// Static, so the nested receiver can unregister it. Each option handler unregisters the
        /// previous receiver before registering a new one, which keeps at most one registered.
        /// </summary>
        private static LiberacaoRemotaReceiver receiver;
        private static ClientesAdapter adapter;
        private List<Cliente> _dataSet;
        private readonly string intentFlag;
        /// <summary>
        /// Static copy of the intent flag for the nested receiver, which has no reference to this
        /// instance. It is refreshed whenever one of the Show methods runs.
        /// </summary>
        private static string _intentFlag;
        /// <summary>
        /// The last tapped client. The receiver broadcasts it when a release succeeds.
        /// </summary>
        private static Cliente cliente;
        /// <summary>
        /// The selection dialog, which the receiver dismisses when a release succeeds.
        /// </summary>
        private static AlertDialog _alertDialog;
        private Android.Support.V7.Widget.SearchView _searchView;
        public DialogSelecionaCliente(Context context, List<Cliente> _dataSet, string intentFlag)
        {
            this.context = context;
            this._dataSet = _dataSet;
            this.intentFlag = intentFlag;
        }

        public void Show()
        {
            _intentFlag = intentFlag;

            LayoutInflater inflater = LayoutInflater.From(context);
            AlertDialog.Builder builder = new AlertDialog.Builder(context);
            builder.SetTitle("Selecione um cliente");
            // The dialog cannot be cancelled by tapping outside it, so it closes only through
            // Cancel, a valid selection or a successful release.
            builder.SetCancelable(false);
            var view = inflater.Inflate(Resource.Layout.dialog_find_cliente_view, null);

            listView = view.FindViewById<ListView>(Resource.Id.lv_clientes);
            _searchView = view.FindViewById<Android.Support.V7.Widget.SearchView>(Resource.Id.search_cliente);

            adapter = new ClientesAdapter(context, _dataSet);
            listView.Adapter = adapter;

            builder.SetView(view);

            builder.SetNegativeButton("Cancelar", (senderAlert, args) =>
            {
                Intent clienteIntentFilter = new Intent(intentFlag);
                LocalBroadcastManager.GetInstance(context).SendBroadcast(clienteIntentFilter);
            });

            _searchView.QueryTextChange += (sender, e) =>
            {
                // Each text change filters the adapter by the full current query.
                adapter.filterShearc(_searchView.Query);
            };

            _alertDialog = builder.Show();

            listView.ItemClick += (object sender, ItemClickEventArgs args) =>
            {
                // The client is read through the adapter, so the position follows the filtered
                // rows, not _dataSet.
                cliente = adapter.find(args.Position);
                var listDetalhes = ValidacoesErp.validaDadosCliente(context, cliente);

                // An empty result means the client has no restrictions.
                if (listDetalhes.Count == 0)
                {
                    Intent intent = new Intent(intentFlag);
                    intent.PutExtra("CLIENTE", JsonConvert.SerializeObject(cliente));

                    LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
                    _alertDialog.Dismiss();
                }
                else
                {
                    // The selection dialog stays open while the release flow runs.
                    ClienteComRestricaoShow(listDetalhes, cliente, "Pedido de liberação de compra", "Cliente com restrições.", intentFlag);
                }
            };
        }

        public void ClienteComRestricaoShow(List<Detalhes> listDetalhes, Cliente cliente, string titulo, string mensagem, string intentFlag)
        {
            _intentFlag = intentFlag;

            LayoutInflater inflater = LayoutInflater.From(context);
            AlertDialog.Builder builder = new AlertDialog.Builder(context);
            builder.SetTitle(titulo);
            builder.SetCancelable(false);

            var view = inflater.Inflate(Resource.Layout.dialog_list_detalhes_view, null);

            listView = view.FindViewById<ListView>(Resource.Id.lv_clientes);
            DetalhesAdapter adapter = new DetalhesAdapter(context, listDetalhes);
            listView.Adapter = adapter;

            // alertDialog first holds a dialog created before the view and buttons were set, and
            // is then replaced by the shown dialog below. The positive handler reads the variable
            // at tap time, so it dismisses the shown one.
            AlertDialog alertDialog = builder.Create();

            builder.SetView(view);

            builder.SetNegativeButton("Cancelar", (senderAlert, args) =>
            {
                return;
            });

            builder.SetPositiveButton("Solicitar liberação", (senderAlert, args) =>
            {
                // Despite the Async suffix, this call runs synchronously and only opens the
                // options dialog.
                SolicitarLiberacaoShowAsync(cliente, titulo, mensagem);

                alertDialog.Dismiss();
            });

            alertDialog = builder.Show();
        }

        /// <summary>
        /// Uses the instance's intentFlag field, since this method takes no flag parameter.
        /// </summary>
        public void SolicitarLiberacaoShowAsync(Cliente cliente, string titulo, string mensagem)
        {
            _intentFlag = intentFlag;

            LayoutInflater inflater = LayoutInflater.From(context);
            AlertDialog.Builder builder = new AlertDialog.Builder(context);
            builder.SetTitle("Selecione uma das opções");
            builder.SetCancelable(false);
            var view = inflater.Inflate(Resource.Layout.dialog_vendas_liberacao, null);

            Button senha = view.FindViewById<Button>(Resource.Id.btn_senha);
            Button supervisor = view.FindViewById<Button>(Resource.Id.btn_supervisor);
            Button permissao = view.FindViewById<Button>(Resource.Id.btn_permissao);

            builder.SetView(view);

            List<MobileDispositivo> liberacaoMobiles = new List<MobileDispositivo>();

            using (LiberacaoMobileDao dao = new LiberacaoMobileDao(Configuracoes.modoOffLine))
            {
                // Waits synchronously for the stored release keys, which decide the permission
                // button and are handed to the release-key dialog.
                liberacaoMobiles = dao.GetListAsync().Result;
            }

            // With no release keys, the permission button is disabled and removed from the layout.
            if (liberacaoMobiles.Count == 0)
            {
                permissao.Enabled = liberacaoMobiles.Count == 0 ? false : true;
                permissao.Visibility = ViewStates.Gone;
            }

            // In offline mode, the supervisor button is disabled and removed from the layout.
            if (Configuracoes.modoOffLine)
            {
                supervisor.Enabled = Configuracoes.modoOffLine ? false : true;
                supervisor.Visibility = ViewStates.Gone;
            }

            builder.SetNegativeButton("Cancelar", (senderAlert, args) =>
            {
                return;
            });

            AlertDialog alertDialog = builder.Show();

            //Solita pedido de liberação remota, onde leva ate aprovação do supervisor.
            supervisor.Click += (sender, e) =>
            {
                // A receiver still registered from an earlier click is unregistered first.
                var localBroad = LocalBroadcastManager.GetInstance(context);
                if (receiver != null)
                    localBroad.UnregisterReceiver(receiver);
                receiver = new LiberacaoRemotaReceiver();
                localBroad.RegisterReceiver(receiver, new IntentFilter("LIBERACAO_REMOTA"));

                // The receiver registered above waits for a "LIBERACAO_REMOTA" broadcast that
                // carries RESULT and MENSAGEM.
                new PedirLiberacaoRemota(context, cliente).Execute();

                alertDialog.Dismiss();
            };

            //Solicita autorização por login e senha de udm supervisor.
            senha.Click += (sender, e) =>
            {
                var localBroad = LocalBroadcastManager.GetInstance(context);
                if (receiver != null)
                    localBroad.UnregisterReceiver(receiver);
                receiver = new LiberacaoRemotaReceiver();
                localBroad.RegisterReceiver(receiver, new IntentFilter("LIBERACAO_REMOTA"));

                // The login dialog is given the same action name the receiver listens on.
                DialogLoginSupervisor dialog = new DialogLoginSupervisor(context, "LIBERACAO_REMOTA");
                dialog.Show();

                alertDialog.Dismiss();
            };

            //Solicita chave de liberação, sem autorização de supervisor.
            permissao.Click += (sender, e) =>
            {
                var localBroad = LocalBroadcastManager.GetInstance(context);
                if (receiver != null)
                    localBroad.UnregisterReceiver(receiver);
                receiver = new LiberacaoRemotaReceiver();
                localBroad.RegisterReceiver(receiver, new IntentFilter("LIBERACAO_REMOTA"));

                // The release-key dialog gets the keys loaded above and the same action name the
                // receiver listens on.
                DialogLiberacaoMobile dialogLiberacaoMobile = new DialogLiberacaoMobile(
                    context,
                    cliente,
                    titulo,
                    mensagem,
                    liberacaoMobiles,
                    "LIBERACAO_REMOTA");

                dialogLiberacaoMobile.Show();
                alertDialog.Dismiss();
            };
        }

        /// <summary>
        /// Registered at runtime through LocalBroadcastManager by the three option handlers. All
        /// the state it uses comes from the outer class's static fields.
        /// </summary>
        [BroadcastReceiver(Enabled = true, Exported = false)]
        [IntentFilter(new[] { "LIBERACAO_REMOTA" })]
        public class LiberacaoRemotaReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                LocalBroadcastManager localBroad = LocalBroadcastManager.GetInstance(context);
                // Unregisters the static receiver, so each registration handles a single result.
                localBroad.UnregisterReceiver(receiver);
                receiver.ClearAbortBroadcast();

                // A missing RESULT extra counts as a failure and only shows the warning toast.
                if (intent.GetBooleanExtra("RESULT", false))
                {
                    ToastAlert.success(context, intent.GetStringExtra("MENSAGEM"));

                    // On success, the client chosen earlier goes out on the stored flag, just as a
                    // normal selection would, and the selection dialog closes.
                    Intent clienteIntent = new Intent(_intentFlag);
                    clienteIntent.PutExtra("CLIENTE", JsonConvert.SerializeObject(cliente));

                    LocalBroadcastManager.GetInstance(context).SendBroadcast(clienteIntent);
                    _alertDialog.Dismiss();
                }
                else
                {
                    ToastAlert.warning(context, intent.GetStringExtra("MENSAGEM"));
                }
            }
        }
    }
}
