/*
 * Shows the items of one order along with its totals. OnCreate binds the views, builds the list
 * adapter over the shared item list and calls getItens with the order id from the intent. getItens
 * loads the order, loads its items by the order's codigo, refreshes the list and calls
 * atualizaValores. The views, adapter, item list and loaded order are static, so atualizaValores
 * can be called without an instance, but only after OnCreate and getItens have set them.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Support.V7.App;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Dominio.Helpers;
using System.Collections.Generic;
using System;
using PDVMobile.Adapters;
using Android.Widget;

namespace PDVMobile.Activitys
{
    [Activity(Label = "Itens Pedido", Icon = "@drawable/Icon", LaunchMode = LaunchMode.SingleTop)]
    public class ItensPedidoActivity_removido : AppCompatActivity
    {
        private ListView listView;
        private static ItensPedido2Adapter adapter;
        private static TextView txtRValorBruto;
        private static TextView txtRValorLiquido;
        private static TextView txtRValorlDesconto;
        private static TextView txtRValorAcrescimo;
        /// <summary>
        /// Static and created once, so it outlives any single activity instance. getItens clears it
        /// before each load, and the adapter reads from this same list object.
        /// </summary>
        private static List<ItensPedido> _dataSet = new List<ItensPedido>();
        private static Pedido _pedido;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_itens_pedido);

            var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            if (toolbar != null)
            {
                SetSupportActionBar(toolbar);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeButtonEnabled(true);
            }

            // Falls back to 0 when the intent carries no PEDIDO_ID extra.
            var pedidoId = Intent.GetIntExtra("PEDIDO_ID", 0);

            listView = FindViewById<ListView>(Resource.Id.listView);
            txtRValorlDesconto = FindViewById<TextView>(Resource.Id.txtRValorlDesconto);
            txtRValorAcrescimo = FindViewById<TextView>(Resource.Id.txtRValorAcrescimo);
            txtRValorBruto = FindViewById<TextView>(Resource.Id.txtRValorBruto);
            txtRValorLiquido = FindViewById<TextView>(Resource.Id.txtRValorLiquido);

            adapter = new ItensPedido2Adapter(this, _dataSet);
            listView.Adapter = adapter;

            // getItens is async void, so OnCreate returns before the data arrives and the list
            // first shows empty.
            getItens(pedidoId);

        }

        private async void getItens(int _pedidoId)
        {

            // Clearing and notifying first empties the list on screen before the awaits, so items
            // from an earlier load are not shown while the new ones are fetched.
            _dataSet.Clear();
            adapter.NotifyDataSetChanged();

            using (var dao = new PedidoDao())
            {
                _pedido = await dao.GetAsync(_pedidoId);
            }

            using (var dao = new ItensPedidoDao())
            {
                // Items are fetched by the loaded order's codigo, not by the id from the intent,
                // so the order must be loaded first.
                var lista = await dao.GetIdPedidoAsync(_pedido.codigo);
                lista.ForEach(i =>
                {
                    _dataSet.Add(i);
                });

                adapter.NotifyDataSetChanged();
                atualizaValores();
            }

        }

        public static void atualizaValores()
        {
            // Each total is turned into a string and passed to CasasDecimais with 2 as the number
            // of decimal places.
            txtRValorBruto.Text = FormataString.CasasDecimais(_pedido.valorTotalProduto.ToString(), 2);
            txtRValorLiquido.Text = FormataString.CasasDecimais(_pedido.valorTotalVenda.ToString(), 2);
            txtRValorlDesconto.Text = FormataString.CasasDecimais(_pedido.desconto.ToString(), 2);
            txtRValorAcrescimo.Text = FormataString.CasasDecimais(_pedido.acrescimo.ToString(), 2);
        }

        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    {
                        Finish();
                    }
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
