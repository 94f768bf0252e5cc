/*
 * Lists open títulos per client with a grand total. Each Carrega registers a receiver for FILTRO
 * and then starts TitulosTask with the search text. The answer replaces the adapter and the total
 * line. A click reads the row from the current adapter and opens the detail activity with that
 * client's code and name. Clearing the search box reloads everything.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.Adapters;
using PDVMobile.Utils;
using PDVMobile.AsyncTasks;
using SearchView = Android.Support.V7.Widget.SearchView;

namespace PDVMobile.Activitys
{
    /// <summary>
    /// Open títulos, one row per client with the client's total, and the grand total; a search
    /// (name or code) narrows them, a row opens that client's títulos.
    /// </summary>
    [Activity(Label = "Títulos", Icon = "@drawable/Icon")]
    public class TitulosListAcitivity : AppCompatActivity
    {
        const string FILTRO = "TITULOS_LIST";
        ListView listView;
        TextView txtTotalGeral;
        TitulosAdapter adapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_titulos_list);
            listView = FindViewById<ListView>(Resource.Id.listView);
            txtTotalGeral = FindViewById<TextView>(Resource.Id.txtTotalGeral);
            var searchView = FindViewById<SearchView>(Resource.Id.searchView);
            searchView.QueryTextSubmit += (s, e) => Carrega(e.Query);
            // Only an emptied box reloads here; other typing waits for a submit.
            searchView.QueryTextChange += (s, e) => { if (string.IsNullOrEmpty(e.NewText)) Carrega(string.Empty); };
            listView.ItemClick += (s, e) =>
            {
                var titulo = adapter.find(e.Position);
                var intent = new Intent(this, typeof(TitulosDetalhesListAcitivity));
                // These two extras are the keys the detail activity reads.
                intent.PutExtra("CODIGO_CLIENTE", titulo.codigoCliente);
                intent.PutExtra("NOME_CLIENTE", titulo.nomeCliente);
                StartActivity(intent);
            };
            Carrega(string.Empty);
        }

        void Carrega(string pesquisa)
        {
            // Registered before Execute so the answer arrives to a live receiver; each search
            // builds a fresh adapter and total.
            TarefaReceiver.Registra(this, true, intent =>
            {
                var titulos = TarefaReceiver.Lista<Titulo>(intent);
                adapter = new TitulosAdapter(this, titulos);
                listView.Adapter = adapter;
                // Reuses the detail activity's sum, so both screens compute the total the same
                // way.
                txtTotalGeral.Text = TitulosDetalhesListAcitivity.Total(titulos);
            }, FILTRO);
            new TitulosTask(FILTRO, this, pesquisa).Execute();
        }
    }
}
