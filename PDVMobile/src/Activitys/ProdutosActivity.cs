using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Widget;
using SearchView = Android.Support.V7.Widget.SearchView;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.Adapters;
using PDVMobile.AsyncTasks;
using PDVMobile.Utils;

namespace PDVMobile.Activitys
{
    /// <summary>
    /// The store's products (ProdutosTask, "PRODUTOS_PESQUISA"): all of them at start and when the
    /// search box is emptied, else those the search finds (none found: an empty list). A row's menu
    /// shows the product's details.
    /// </summary>
    [Activity(Label = "Produtos")]
    public class ProdutosActivity : AppCompatActivity
    {
        /// <summary>The adapter's list: refilled in place, never replaced.</summary>
        readonly List<Produto> dataSet = new List<Produto>();
        ProdutosAdapter adapter;
        TarefaReceiver receiver;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                adapter = new ProdutosAdapter(this, dataSet);
            }
            catch (Exception ex)
            {
                // The adapter first reads the promotion items: without the database there is no list.
                ToastAlert.error(this, (ex.InnerException ?? ex).Message);
                Finish();
                return;
            }
            SetContentView(Resource.Layout.activity_produtos);
            SetSupportActionBar(FindViewById<Toolbar>(Resource.Id.toolbar));
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            FindViewById<ListView>(Resource.Id.listViewProdutos).Adapter = adapter;
            var searchView = FindViewById<SearchView>(Resource.Id.searchProdutos);
            searchView.QueryTextSubmit += (s, e) => Pesquisa(e.Query.Trim());
            searchView.QueryTextChange += (s, e) => { if (string.IsNullOrEmpty(e.NewText)) Pesquisa(string.Empty); };

            receiver = TarefaReceiver.Registra(this, false, intent =>
            {
                dataSet.Clear();
                dataSet.AddRange(TarefaReceiver.Lista<Produto>(intent));
                adapter.NotifyDataSetChanged();
            }, "PRODUTOS_PESQUISA");
            Pesquisa(string.Empty);
        }

        void Pesquisa(string texto)
        {
            new ProdutosTask(this, ProdutosTask.CONTEM, texto).Execute();
        }

        protected override void OnDestroy()
        {
            if (receiver != null) LocalBroadcastManager.GetInstance(this).UnregisterReceiver(receiver);
            base.OnDestroy();
        }

        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home) Finish();
            return base.OnOptionsItemSelected(item);
        }
    }
}
