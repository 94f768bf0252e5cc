/*
 * Home screen fragment that sets the action bar title to the app name, inflates modal_home and
 * binds its grid to a HomeAdapter. The list handed to the adapter is created empty, and nothing in
 * this fragment fills it. When the options menu is built it is cleared, so menu items already in
 * it are removed on this screen.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using PDVMobile.Models;
using PDVMobile.Adapters;

namespace PDVMobile.Fragments
{
    public class FragmentHome : Android.Support.V4.App.Fragment
    {
        public static FragmentHome NewInstance()
        {
            FragmentHome fragmentHome = new FragmentHome();
            return fragmentHome;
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
            ((AppCompatActivity)Activity).SupportActionBar.Title = Resources.GetString(Resource.String.app_name);
            View view = inflater.Inflate(Resource.Layout.modal_home, null);
            GridView gridView = view.FindViewById<GridView>(Resource.Id.btn_home);
            List<BtnHome> list = new List<BtnHome>();
            gridView.Adapter = new HomeAdapter(Activity, list);

            return view;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            menu.Clear();
            base.OnCreateOptionsMenu(menu, inflater);
        }
    }
}
