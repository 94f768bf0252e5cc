/*
 * Shows a dialog that lists Detalhes items. The list uses a DetalhesAdapter inside the
 * base_list_dialog layout. The two Show overloads build the same dialog and differ only in the
 * title: one uses the fixed "Detalhes" and the other takes the caller's string. Each call builds a
 * fresh dialog, so no state is kept between calls apart from the context.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.Adapters;

namespace PDVMobile.AlertDialogs
{
    public class DialogDetalhes : IDisposable
    {
        private readonly Context context;

        public DialogDetalhes(Context context)
        {
            this.context = context;
        }

        /// <summary>
        /// Uses the fixed "Detalhes" title; otherwise it matches the overload that takes a title.
        /// </summary>
        public void Show(List<Detalhes> listDetalhes)
        {
            var inflater = LayoutInflater.From(context);
            AlertDialog.Builder alert = new AlertDialog.Builder(context);
            alert.SetTitle("Detalhes");

            // No parent is passed because the builder attaches the inflated view through SetView
            // below.
            View view = inflater.Inflate(Resource.Layout.base_list_dialog, null);
            ListView list = view.FindViewById<ListView>(Resource.Id.list);

            list.Adapter = new DetalhesAdapter(context, listDetalhes);

            alert.SetView(view);
            // The handler is empty, so OK only closes the dialog through the builder's default
            // dismissal.
            alert.SetPositiveButton("OK", (senderAlert, args) => { });

            alert.Show();
        }

        public void Show(List<Detalhes> listDetalhes, string titulo)
        {
            var inflater = LayoutInflater.From(context);
            AlertDialog.Builder alert = new AlertDialog.Builder(context);
            alert.SetTitle(titulo);

            View view = inflater.Inflate(Resource.Layout.base_list_dialog, null);
            ListView list = view.FindViewById<ListView>(Resource.Id.list);

            list.Adapter = new DetalhesAdapter(context, listDetalhes);

            alert.SetView(view);
            alert.SetPositiveButton("OK", (senderAlert, args) => { });

            alert.Show();
        }

        /// <summary>
        /// Only suppresses finalization; the context and any dialog that is showing are left
        /// untouched.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
