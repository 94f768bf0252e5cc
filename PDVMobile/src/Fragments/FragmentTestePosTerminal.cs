/*
 * Support screen fragment that sets a fixed action bar title, inflates modal_testeterminal and
 * returns it. The button looked up from the layout gets no handler here, so the view appears just
 * as it is laid out. When the options menu is built it is cleared, leaving this screen with no
 * action bar items.
 */
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Support.V4.App;
using Android.Widget;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.Utils;

namespace PDVMobile.Fragments
{
    public class FragmentTestePosTerminal : Android.Support.V4.App.Fragment
    {
        public static FragmentTestePosTerminal NewInstance()
        {
            FragmentTestePosTerminal fragmentTestePosTerminal = new FragmentTestePosTerminal();
            return fragmentTestePosTerminal;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

       
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Makes Android call OnCreateOptionsMenu for this fragment, which is where the menu is
            // cleared.
            this.HasOptionsMenu = true;
            ((AppCompatActivity)Activity).SupportActionBar.Title = "Suporte técnico Sellevo";
            View view = inflater.Inflate(Resource.Layout.modal_testeterminal, null);

            // Get our button from the layout resource
            Button presencaButton = view.FindViewById<Button>(Resource.Id.presencaButton);

            return view;

        }


        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            menu.Clear();
            base.OnCreateOptionsMenu(menu, inflater);
        }
    }
}
