/*
 * Attribute whose constructor looks up the textosnack TextView on the shared static _view
 * activity, which must be set beforehand.
 */
using System;
using Android.App;
using Android.Widget;

namespace PDVMobile.Helpers
{
    public class ViewInject : Attribute
    {
        public static Activity _view { get; set; }

        public ViewInject(int id)
        {
            TextView textbtn = _view.FindViewById<TextView>(Resource.Id.textosnack);
        }
    }
}
