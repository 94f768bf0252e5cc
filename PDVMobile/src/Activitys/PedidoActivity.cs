using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Widget;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Newtonsoft.Json;
using PDVMobile.Adapters;
using PDVMobile.AsyncTasks;
using PDVMobile.Utils;
using SearchView = Android.Support.V7.Widget.SearchView;

namespace PDVMobile.Activitys
{
    /// <summary>
    /// The orders on the phone with their state (PedidoAdapter's badge); a row opens its details, a
    /// long press asks to delete it (or to cancel it, once the API holds it), the row menu syncs,
    /// edits, sends, prints, or makes a new quote of it. Results of the sync tasks come back on
    /// "SINC_PEDIDO" to the static receiver.
    /// </summary>
    [Activity(Label = "Pedidos", Icon = "@drawable/Icon")]
    public class PedidoActivity : AppCompatActivity
    {
        public static PedidoReceiver receiver;
        /// <summary>tipoAcao of SincVendaListTask for a check before removal (1 sync, 2 edit, 3 send).</summary>
        public const int EXCLUIR = 4;
        static PedidoActivity atual;
        ListView listView;
        PedidoAdapter adapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_pedido);
            atual = this;
            listView = FindViewById<ListView>(Resource.Id.listView);
            var searchView = FindViewById<SearchView>(Resource.Id.searchView);
            searchView.QueryTextSubmit += (s, e) => adapter?.filterShearc(e.Query);
            searchView.QueryTextChange += (s, e) => { if (string.IsNullOrEmpty(e.NewText)) adapter?.filterShearc(string.Empty); };
            listView.ItemClick += (s, e) =>
            {
                PedidoInformacoes._dataSet = adapter.find(e.Position);
                StartActivity(new Intent(this, typeof(PedidoInformacoes)));
            };
            listView.ItemLongClick += (s, e) => Sincroniza(adapter.find(e.Position), EXCLUIR);
            Carrega();
        }

        /// <summary>Reads the orders again (PedidoTask, "PEDIDOS").</summary>
        public void Carrega()
        {
            TarefaReceiver.Registra(this, true, intent =>
            {
                adapter = new PedidoAdapter(this, TarefaReceiver.Lista<Pedido>(intent));
                listView.Adapter = adapter;
            }, "PEDIDOS");
            new PedidoTask(this, 0).Execute();
        }

        void Sincroniza(Pedido pedido, int tipoAcao)
        {
            new SincVendaListTask("SINC_PEDIDO", this, pedido, tipoAcao, false).Execute();
            Registra(this);
        }

        static void Registra(Context context)
        {
            receiver = new PedidoReceiver();
            LocalBroadcastManager.GetInstance(context).RegisterReceiver(receiver, new IntentFilter("SINC_PEDIDO"));
        }

        /// <summary>
        /// After a check (PEDIDO_ATUALIZAR_EXCLUIR): 1 sends the verified order (SincVendaTask, which
        /// checks the credit limit), 2 opens it for editing, 4 asks to remove it; otherwise the list
        /// is read again.
        /// </summary>
        public class PedidoReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                LocalBroadcastManager.GetInstance(context).UnregisterReceiver(this);
                var activity = atual;
                if (activity == null || activity.IsFinishing) return;
                if (!intent.GetBooleanExtra("PEDIDO_ATUALIZAR_EXCLUIR", false))
                {
                    activity.Carrega();
                    return;
                }
                var pedido = JsonConvert.DeserializeObject<Pedido>(intent.GetStringExtra("JSON") ?? "null");
                var erro = intent.GetStringExtra("ERROR");
                if (!string.IsNullOrEmpty(erro)) ToastAlert.error(activity, erro);
                if (pedido == null) return;
                switch (intent.GetIntExtra("PEDIDO_VERIFICA", 0))
                {
                    case 1:
                        if (string.IsNullOrEmpty(erro) && pedido.pedidoVerificado && !pedido.sincronizadoErp)
                        {
                            new SincVendaTask("SINC_PEDIDO", activity, pedido, false).Execute();
                            Registra(activity);
                        }
                        else activity.Carrega();
                        break;
                    case 2: activity.adapter.metodoAtualizarPedidoAsync(pedido); break;
                    case EXCLUIR: activity.adapter.metodoExcluir(pedido); break;
                    default: activity.Carrega(); break;
                }
            }
        }
    }
}
