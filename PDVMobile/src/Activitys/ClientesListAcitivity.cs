using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.Adapters;
using PDVMobile.Utils;
using PDVMobile.AsyncTasks;
using SearchView = Android.Support.V7.Widget.SearchView;

namespace PDVMobile.Activitys
{
    /// <summary>
    /// The store's clients: the first 100 on opening and when the search box is emptied; typing
    /// narrows the shown list, a submitted search reads the database again. Each row's menu is the
    /// adapter's (details, títulos, maps, gallery).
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
            searchView.QueryTextChange += (s, e) => { if (string.IsNullOrEmpty(e.NewText)) Carrega(new ClientesTask(FILTRO, this, 0)); else adapter?.filterShearc(e.NewText); };
            searchView.QueryTextSubmit += (s, e) => Carrega(new ClientesTask(FILTRO, this, e.Query, null));
            Carrega(new ClientesTask(FILTRO, this, 0));
        }

        void Carrega(ClientesTask task)
        {
            TarefaReceiver.Registra(this, true, intent =>
            {
                adapter = new ClientesAdapter(this, ComTitulos(intent));
                listView.Adapter = adapter;
            }, FILTRO);
            task.Execute();
        }

        /// <summary>The task's clients; a list read without its títulos gets an empty one (the adapters count them).</summary>
        internal static List<Cliente> ComTitulos(Intent intent)
        {
            var clientes = TarefaReceiver.Lista<Cliente>(intent);
            clientes.ForEach(c => c.listTitulos = c.listTitulos ?? new List<Titulo>());
            return clientes;
        }
    }
}
