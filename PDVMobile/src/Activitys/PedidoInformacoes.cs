/*
 * Shows a stored order read-only, and shares it from the toolbar menu. Everything reads the static
 * _dataSet, which the caller fills before starting the activity. OnCreate renders the order as
 * HTML in a WebView and builds two tab pages over a ViewPager. The menu hands the same order, and
 * for the picture the WebView, to SharePedido's async exports.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Views;
using Android.Webkit;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.Adapters;
using PDVMobile.Fragments;
using PDVMobile.Utils;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace PDVMobile.Activitys
{
    /// <summary>
    /// Read-only details of the order in _dataSet (set by the list): its items
    /// (FragmentItensPedidoInfor) and its closing (FragmentInforFechamentoVenda); the menu shares
    /// it as a picture, a PDF (the page, or the laid-out document), or a workbook.
    /// </summary>
    [Activity(Label = "Pedido", Icon = "@drawable/Icon")]
    public class PedidoInformacoes : AppCompatActivity
    {
        /// <summary>
        /// Must be set before this activity starts, because OnCreate reads it with no null check;
        /// it stays in place after the activity closes.
        /// </summary>
        public static Pedido _dataSet;
        WebView webView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_pedido_informacoes);
            SetSupportActionBar(FindViewById<Toolbar>(Resource.Id.toolbar));
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            webView = FindViewById<WebView>(Resource.Id.webView);
            // gerarHtml loads the order's items and address; an order without an address row gets an empty one.
            webView.LoadDataWithBaseURL(null, SharePedido.gerarHtml(_dataSet), "text/html", "UTF-8", null);
            // Runs after the HTML is built, so from here on every reader of _dataSet sees a
            // non-null address.
            _dataSet.pedidoEndereco = _dataSet.pedidoEndereco ?? new PedidoEndereco();

            // Pages and the titles passed below are paired by position: "Itens" first,
            // "Fechamento" second.
            var fragments = new List<FragmentBase> { FragmentItensPedidoInfor.NewInstance(), FragmentInforFechamentoVenda.NewInstance() };
            var viewPager = FindViewById<ViewPager>(Resource.Id.viewpager);
            viewPager.Adapter = new ListFragmentPagerAdapter(SupportFragmentManager, fragments, new List<string> { "Itens", "Fechamento" });
            FindViewById<TabLayout>(Resource.Id.tabs).SetupWithViewPager(viewPager);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.menu_pedido_informacoes, menu);
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home: Finish(); return true;
                // The task is discarded, so the menu reports the item handled at once while the
                // share runs on.
                case Resource.Id.action_share_imagem: _ = SharePedido.ShareImageAsync(this, webView, _dataSet); return true;
                case Resource.Id.action_share_pdf: _ = SharePedido.SharePdfAsync(this, _dataSet); return true;
                // This PDF is built from the items page's layout view rather than from the order
                // data alone.
                case Resource.Id.action_share_pdf_itens: _ = SharePedido.SharePdfAsync(this, FragmentItensPedidoInfor.linearLayout, _dataSet); return true;
                case Resource.Id.action_share_excel: _ = SharePedido.ShareExcelAsync(this, _dataSet); return true;
            }
            // Ids not handled above go to the base class.
            return base.OnOptionsItemSelected(item);
        }
    }
}
