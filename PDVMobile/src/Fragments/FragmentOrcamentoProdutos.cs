/*
 * Shows a product list in a ListView whose rows come from a static list that nested broadcast
 * receivers fill. OnCreateView binds ProdutosAdapter to that list and registers SampleReceiver for
 * the local "PRODUTOS" broadcast. When that broadcast arrives, the receiver unregisters itself,
 * replaces the list with the JSON from the "result" extra, and refreshes the adapter. Submitting a
 * search query starts ProdutosTask with CONTEM and the trimmed text, then registers SearchReceiver
 * for "PRODUTOS_PESQUISA", which replaces the list the same way. Tapping a row opens
 * DialogItemProduto only if the product has a price entry for the configured store with positive
 * stock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

using Newtonsoft.Json;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Support.V4.Content;
using Android.Util;
using PDVMobile.Adapters;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Dominio.Helpers;
using PDVMobile.AsyncTasks;
using PDVMobile.AlertDialogs;
using PDVMobile.Utils;

namespace PDVMobile.Fragments
{
    public class FragmentOrcamentoProdutos : Android.Support.V4.App.Fragment
    {

        /// <summary>
        /// These fields are static so the nested receiver classes, which hold no reference to the
        /// fragment, can reach the adapter and their own registration. Every instance of the
        /// fragment shares them.
        /// </summary>
        private static ListView listView;
        private static ProdutosAdapter produtosAdapter;

        private static SampleReceiver receiver;
        private static SearchReceiver searchReceiver;
        private Android.Support.V7.Widget.SearchView _searchView;

        /// <summary>
        /// The receivers clear and refill this same list object, then notify the adapter.
        /// </summary>
        private static List<Produto> _dataSet = new List<Produto>();

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public static FragmentOrcamentoProdutos NewInstance()
        {
            var fragment = new FragmentOrcamentoProdutos();
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Without this, OnCreateOptionsMenu is not called and the search menu never appears.
            HasOptionsMenu = true;

            var view = inflater.Inflate(Resource.Layout.activity_orcamento_list_produto, null, false);
            listView = view.FindViewById<ListView>(Resource.Id.AndroidWorkingList);

            produtosAdapter = new ProdutosAdapter(Context, _dataSet);
            listView.Adapter = produtosAdapter;

            receiver = new SampleReceiver();
            // A new receiver is registered each time the view is created. It unregisters itself
            // after its first delivery.
            LocalBroadcastManager.GetInstance(Context).RegisterReceiver(receiver, new IntentFilter("PRODUTOS"));

            listView.ItemClick += (o, e) =>
            {
                // e.Position indexes _dataSet directly, so the list must stay in step with the
                // adapter's rows.
                Produto p = _dataSet[e.Position];
                // SingleOrDefault returns null when no entry matches the configured store, which
                // is handled below. It throws if two entries share that store code.
                PrecoProduto preco = p.listPrecoLojas.SingleOrDefault(r => r.codigoLoja == Configuracoes.empresa.codigo);


                if (preco == null)
                {
                    ToastAlert.warning(Context, "Produto sem preços cadastrado.");
                    return;
                }

                // Zero or negative stock blocks the dialog. For example, estoque_loja 0 shows the
                // warning.
                if (preco.estoque_loja <= 0)
                {
                    ToastAlert.warning(Context, "Produto sem estoque.");
                    return;
                }

                DialogItemProduto dialog = new DialogItemProduto(Activity, p, false);
                dialog.Show();
            };

            return view;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {

            }
            return base.OnOptionsItemSelected(item);
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // Clearing first keeps entries from being duplicated if the menu already holds items.
            menu.Clear();
            inflater.Inflate(Resource.Menu.search_menu, menu);

            // Any exception while wiring the search view is swallowed, which leaves the menu
            // without search handling.
            try
            {

                IMenuItem searchItem = menu.FindItem(Resource.Id.action_filter_search);

                var view = searchItem.ActionView;
                _searchView = view.JavaCast<Android.Support.V7.Widget.SearchView>();
                _searchView.QueryTextChange += (s, e) =>
                {
                };

                _searchView.QueryTextSubmit += (s, e) =>
                {
                    // Each submit starts a new task and registers a new SearchReceiver,
                    // overwriting the static field.
                    new ProdutosTask(Context, ProdutosTask.CONTEM, e.Query.Trim()).Execute();

                    searchReceiver = new SearchReceiver();
                    LocalBroadcastManager.GetInstance(Context).RegisterReceiver(searchReceiver, new IntentFilter("PRODUTOS_PESQUISA"));
                };
            }
            catch { }

            base.OnCreateOptionsMenu(menu, inflater);
        }

        [IntentFilter(new[] { "PRODUTOS" })]
        [BroadcastReceiver(Enabled = true)]
        public class SampleReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {

                // Unregistering through the static field makes each registration handle one
                // broadcast. The field is nulled at the end.
                LocalBroadcastManager.GetInstance(context).UnregisterReceiver(receiver);
                Log.Info("RECEIVE PRODUTOS", "recebido");

                // The "result" extra is read as a JSON array of Produto. If deserialization yields
                // null, the current list stays unchanged.
                List<Produto> produtos = JsonConvert.DeserializeObject<List<Produto>>(intent.GetStringExtra("result"));

                if (produtos != null)
                {
                    // The list is cleared and the adapter notified before refilling, so rows never
                    // read stale positions during the refill.
                    _dataSet.Clear();
                    produtosAdapter.NotifyDataSetChanged();

                    produtos.ForEach(r =>
                    {
                        _dataSet.Add(r);
                    });

                    produtosAdapter.NotifyDataSetChanged();

                }

                receiver = null;
            }
        }

        [IntentFilter(new[] { "PRODUTOS_PESQUISA" })]
        [BroadcastReceiver(Enabled = true)]
        public class SearchReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {

                // This receiver is one-shot, like SampleReceiver. A later search must register it
                // again.
                LocalBroadcastManager.GetInstance(context).UnregisterReceiver(searchReceiver);
                Log.Info("RECEIVE PRODUTOS_PESQUISA", "recebido");

                List<Produto> produtos = JsonConvert.DeserializeObject<List<Produto>>(intent.GetStringExtra("result"));

                if (produtos != null)
                {
                    _dataSet.Clear();
                    produtosAdapter.NotifyDataSetChanged();

                    produtos.ForEach(r =>
                    {
                        _dataSet.Add(r);
                    });

                    produtosAdapter.NotifyDataSetChanged();

                }

                searchReceiver = null;
            }
        }
    }
}
