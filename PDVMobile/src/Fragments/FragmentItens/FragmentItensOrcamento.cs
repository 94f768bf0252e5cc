using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Newtonsoft.Json;
using PDVMobile.Activitys;
using PDVMobile.Adapters;
using PDVMobile.AlertDialogs;
using PDVMobile.AsyncTasks;
using PDVMobile.Utils;
using SearchView = Android.Support.V7.Widget.SearchView;

namespace PDVMobile.Fragments.FragmentItens
{
    /// <summary>
    /// The order editor's items page: the current order's items (edit/remove through the
    /// adapter's menu), its totals, and the product search that opens DialogSelecionaProduto.
    /// </summary>
    public class FragmentItensOrcamento : FragmentBase
    {
        static FragmentItensOrcamento atual;
        static ItensAddReceiver itensReceiver;
        static readonly List<ItensPedido> _dataSet = new List<ItensPedido>();
        ItensPedidoOrcamentoAdapter adapter;
        SearchView searchView;
        TextView txtRValorBruto, txtRValorLiquido, txtRValorlDesconto, txtRValorAcrescimo;

        public static FragmentItensOrcamento NewInstance() => new FragmentItensOrcamento();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            atual = this;
            var view = inflater.Inflate(Resource.Layout.fragment_itens_orcamento, null);
            searchView = view.FindViewById<SearchView>(Resource.Id.searchViewProduto);
            txtRValorBruto = view.FindViewById<TextView>(Resource.Id.txtRValorBruto);
            txtRValorLiquido = view.FindViewById<TextView>(Resource.Id.txtRValorLiquido);
            txtRValorlDesconto = view.FindViewById<TextView>(Resource.Id.txtRValorlDesconto);
            txtRValorAcrescimo = view.FindViewById<TextView>(Resource.Id.txtRValorAcrescimo);
            adapter = new ItensPedidoOrcamentoAdapter(Activity, _dataSet);
            view.FindViewById<ListView>(Resource.Id.listViewItens).Adapter = adapter;
            view.FindViewById<Button>(Resource.Id.btnPesquisarProduto).Click += (s, e) => pesquisar(searchView.Query);
            searchView.QueryTextSubmit += (s, e) => pesquisar(e.Query);
            // One standing receiver per page for the item dialogs' "ADD_UP_PEDIDO".
            var broadcast = LocalBroadcastManager.GetInstance(Context);
            if (itensReceiver != null) broadcast.UnregisterReceiver(itensReceiver);
            broadcast.RegisterReceiver(itensReceiver = new ItensAddReceiver(), new IntentFilter("ADD_UP_PEDIDO"));
            RefreshDados();
            return view;
        }

        public override void RefreshDados()
        {
            base.RefreshDados();
            _dataSet.Clear();
            var pedido = Configuracoes.pedido;
            // The stored items are the order's items: the dialogs add and change them in the database.
            if (pedido != null)
                using (var dao = new ItensPedidoDao())
                    _dataSet.AddRange(pedido.itensPedido = dao.GetIdPedidoAsync(pedido.codigo).Result);
            adapter?.NotifyDataSetChanged();
            if (txtRValorBruto == null) return;
            txtRValorBruto.Text = "Bruto R$ " + FormataString.CasasDecimais((pedido?.valorTotalProduto ?? 0).ToString(), 2);
            txtRValorlDesconto.Text = "Desc. R$ " + FormataString.CasasDecimais((pedido?.desconto ?? 0).ToString(), 2);
            txtRValorAcrescimo.Text = "Acrésc. R$ " + FormataString.CasasDecimais((pedido?.acrescimo ?? 0).ToString(), 2);
            txtRValorLiquido.Text = "Líquido R$ " + FormataString.CasasDecimais((pedido?.valorTotalVenda ?? 0).ToString(), 2);
        }

        /// <summary>Searches products containing the text; the result comes back on "PRODUTOS_PESQUISA".</summary>
        void pesquisar(string query)
        {
            if (string.IsNullOrWhiteSpace(query)) return;
            if (Configuracoes.pedido == null)
            {
                ToastAlert.warning(Context, "Não há pedido aberto.");
                return;
            }
            if (query.Trim().Length < PreferenceUtils.sizePesquisa(Context))
            {
                ToastAlert.Infor(Context, string.Format("Mínimo caracteries permitido {0}.", PreferenceUtils.sizePesquisa(Context)), GravityFlags.Bottom);
                return;
            }
            LocalBroadcastManager.GetInstance(Context).RegisterReceiver(new PesquisaReceiver(), new IntentFilter("PRODUTOS_PESQUISA"));
            new ProdutosTask(Context, ProdutosTask.CONTEM, query.Trim()).Execute();
        }

        /// <summary>One-shot: the found products go to DialogSelecionaProduto, whose item dialog answers on "ADD_UP_PEDIDO".</summary>
        class PesquisaReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                LocalBroadcastManager.GetInstance(context).UnregisterReceiver(this);
                var produtos = JsonConvert.DeserializeObject<List<Produto>>(intent.GetStringExtra("result") ?? "null");
                if (produtos == null || produtos.Count == 0 || atual?.Activity == null)
                {
                    ToastAlert.Infor(context, "Produto não encontrado.", GravityFlags.Bottom);
                    return;
                }
                new DialogSelecionaProduto(atual.Activity, produtos).Show();
            }
        }

        internal static void Atualiza() => atual?.RefreshDados();
    }

    /// <summary>
    /// Receiver for "ADD_UP_PEDIDO" (an item added, edited or removed, or the product choice left
    /// with "SAIR"): reloads the items page and the closing page from the order. It stays
    /// registered, as the items adapter expects of the ones it registers on each edit.
    /// </summary>
    [BroadcastReceiver(Enabled = true), IntentFilter(new[] { "ADD_UP_PEDIDO" })]
    public class ItensAddReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            FragmentItensOrcamento.Atualiza();
            OrcamentoActivity.RefreshView(2);
            if (intent.GetBooleanExtra("SAIR", false) && OrcamentoActivity.mViewPager != null)
                OrcamentoActivity.mViewPager.SetCurrentItem(1, true);
        }
    }
}
