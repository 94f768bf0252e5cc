/*
 * Lists promotions and shows their items, with one receiver registered for two broadcast actions.
 * OnCreate registers Recebe for both names before the first promotion task starts, and OnDestroy
 * unregisters it. Recebe tells the answers apart by Action: a promotion list refills dataSet in
 * place, and an item list opens a dialog. A submitted search starts a new promotion task whose
 * answer replaces the list.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using AlertDialog = Android.Support.V7.App.AlertDialog;
using Android.Support.V7.Widget;
using Android.Widget;
using SearchView = Android.Support.V7.Widget.SearchView;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.Adapters;
using PDVMobile.Utils;
using PDVMobile.AsyncTasks;

namespace PDVMobile.Activitys
{
    /// <summary>
    /// The store's promotions (ProdutoPromocaoTask), searched by name; a click on one shows its
    /// items (ProdutoPromocaoItemTask) in a dialog.
    /// </summary>
    [Activity(Label = "Promoções")]
    public class PromocaoListAcitivity : AppCompatActivity
    {
        /// <summary>
        /// Each name is both the key given to a task and the action its result comes back on;
        /// Recebe switches on them.
        /// </summary>
        const string PROMOCOES = "PROMOCOES", PROMOCAO_ITENS = "PROMOCAO_ITENS";
        readonly List<ProdutoPromocao> dataSet = new List<ProdutoPromocao>();
        PromocaoAdapterList adapter;
        TarefaReceiver receiver;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_promocao_list);
            SetSupportActionBar(FindViewById<Toolbar>(Resource.Id.toolbar));
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            adapter = new PromocaoAdapterList(this, dataSet);
            var listView = FindViewById<ListView>(Resource.Id.listViewPromocoes);
            listView.Adapter = adapter;
            // The clicked row's promotion code selects the items; the answer arrives on
            // PROMOCAO_ITENS.
            listView.ItemClick += (s, e) => new ProdutoPromocaoItemTask(PROMOCAO_ITENS, this, adapter.find(e.Position).codigo, null).Execute();
            FindViewById<SearchView>(Resource.Id.searchPromocoes).QueryTextSubmit += (s, e) => new ProdutoPromocaoTask(PROMOCOES, this, e.Query.Trim()).Execute();

            receiver = TarefaReceiver.Registra(this, false, Recebe, PROMOCOES, PROMOCAO_ITENS);
            // The first load runs before any search, with a null text.
            new ProdutoPromocaoTask(PROMOCOES, this, null).Execute();
        }

        void MostraItens(List<ProdutoPromocaoItem> itens)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.listview_dialog, null);
            view.FindViewById<ListView>(Resource.Id.simpleListView).Adapter = new PromocaoAdapter(this, itens);
            new AlertDialog.Builder(this)
                .SetTitle(itens.Count > 0 && itens[0].promocao != null ? itens[0].promocao.nome : "Itens da promoção")
                .SetView(view)
                .SetPositiveButton("Fechar", (s, e) => { })
                .Show();
        }

        protected override void OnDestroy()
        {
            // Stops the results of tasks still running from reaching this destroyed activity.
            LocalBroadcastManager.GetInstance(this).UnregisterReceiver(receiver);
            base.OnDestroy();
        }

        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home) Finish();
            return base.OnOptionsItemSelected(item);
        }

        void Recebe(Intent intent)
        {
            if (intent.Action == PROMOCAO_ITENS)
            {
                MostraItens(TarefaReceiver.Lista<ProdutoPromocaoItem>(intent));
                return;
            }
            // Refills the list the adapter already holds instead of replacing it, so
            // NotifyDataSetChanged is enough.
            dataSet.Clear();
            dataSet.AddRange(TarefaReceiver.Lista<ProdutoPromocao>(intent));
            adapter.NotifyDataSetChanged();
        }
    }
}
