using System;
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
    /// Clients to visit from today's day of the month to a week later; a submitted search adds
    /// the clients it finds. Each row's menu is the adapter's (details, títulos).
    /// </summary>
    [Activity(Label = "Clientes a visitar", Icon = "@drawable/Icon")]
    public class ClientesDiaVisitaAcitivity : AppCompatActivity
    {
        const string FILTRO = "CLIENTES_DIA_VISITA";
        ListView listView;
        int diaVisita;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_clientes_dia_visita);
            diaVisita = DateTime.Today.Day;
            FindViewById<TextView>(Resource.Id.txtDiaVisita).Text = $"Visitas dos dias {diaVisita} a {diaVisita + 7}";
            listView = FindViewById<ListView>(Resource.Id.listView);
            var searchView = FindViewById<SearchView>(Resource.Id.searchView);
            searchView.QueryTextSubmit += (s, e) => Carrega(e.Query);
            searchView.QueryTextChange += (s, e) => { if (string.IsNullOrEmpty(e.NewText)) Carrega(null); };
            Carrega(null);
        }

        void Carrega(string pesquisa)
        {
            TarefaReceiver.Registra(this, true, intent => listView.Adapter = new ClientesDiaVisitaAdapter(this, ClientesListAcitivity.ComTitulos(intent)), FILTRO);
            new ClientesTask(FILTRO, this, pesquisa, diaVisita).Execute();
        }
    }
}
