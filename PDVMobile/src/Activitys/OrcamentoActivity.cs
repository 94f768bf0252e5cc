using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Views;
using PDVMobile.Adapters;
using PDVMobile.Fragments;
using PDVMobile.Fragments.FragmentItens;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace PDVMobile.Activitys
{
    /// <summary>
    /// The order editor: page 0 the client and address (FragmentCapa, which starts the order or
    /// reloads the one given by PEDIDO_ID/PEDIDO_ATUALIZAR), page 1 the items, page 2 the closing.
    /// </summary>
    [Activity(Label = "Orçamento")]
    public class OrcamentoActivity : AppCompatActivity
    {
        public static ViewPager mViewPager;
        static List<FragmentBase> fragments;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_orcamento);
            var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            fragments = new List<FragmentBase> { FragmentCapa.NewInstance(), FragmentItensOrcamento.NewInstance(), FragmentFecharVenda.NewInstance() };
            var titulos = new List<string> { "Cliente", "Itens", "Fechar venda" };
            mViewPager = FindViewById<ViewPager>(Resource.Id.viewpager);
            mViewPager.Adapter = new ListFragmentPagerAdapter(SupportFragmentManager, fragments, titulos);
            // Each page reloads from the current order when it comes to the front.
            mViewPager.PageSelected += (s, e) => RefreshView(e.Position);
            FindViewById<TabLayout>(Resource.Id.tabs).SetupWithViewPager(mViewPager);
        }

        /// <summary>Reloads a page from the current order; a page not built yet loads when it is.</summary>
        public static void RefreshView(int pagina)
        {
            if (fragments != null && pagina >= 0 && pagina < fragments.Count && fragments[pagina].View != null)
                fragments[pagina].RefreshDados();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
