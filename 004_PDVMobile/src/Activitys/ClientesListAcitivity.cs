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
using SearchView = Android.Support.V7.Widget.SearchView;

namespace PDVMobile.Activitys
{
    /// <summary>
    /// The store's clients: the first 100 on opening; typing narrows the shown list, a submitted
    /// search reads the database again. Each row's menu is the adapter's (details, títulos, maps,
    /// gallery).
    /// </summary>
    [Activity(Label = "Clientes", Icon = "@drawable/Icon")]
    public class ClientesListAcitivity : AppCompatActivity
    {
        const string FILTRO = "CLIENTES_LIST";
        ListView listView;
        ClientesAdapter adapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_clientes_list);
            listView = FindViewById<ListView>(Resource.Id.listView);
            var searchView = FindViewById<SearchView>(Resource.Id.searchView);
            searchView.QueryTextChange += (s, e) => adapter?.filterShearc(e.NewText ?? string.Empty);
            searchView.QueryTextSubmit += (s, e) => Carrega(new ClientesTask(FILTRO, this, e.Query, null));
            Carrega(new ClientesTask(FILTRO, this, 0));
        }

        void Carrega(ClientesTask task)
        {
            LocalBroadcastManager.GetInstance(this).RegisterReceiver(new ClientesReceiver(this), new IntentFilter(FILTRO));
            task.Execute();
        }

        /// <summary>Shows the task's clients; a list read without its títulos gets an empty one (the adapter counts them).</summary>
        class ClientesReceiver : BroadcastReceiver
        {
            readonly ClientesListAcitivity activity;
            public ClientesReceiver(ClientesListAcitivity activity) { this.activity = activity; }

            public override void OnReceive(Context context, Intent intent)
            {
                LocalBroadcastManager.GetInstance(context).UnregisterReceiver(this);
                var clientes = JsonConvert.DeserializeObject<List<Cliente>>(intent.GetStringExtra("result") ?? "null") ?? new List<Cliente>();
                clientes.ForEach(c => c.listTitulos = c.listTitulos ?? new List<Titulo>());
                activity.adapter = new ClientesAdapter(activity, clientes);
                activity.listView.Adapter = activity.adapter;
            }
        }
    }
}
