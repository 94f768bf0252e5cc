/*
 * Holds the widget references for one product list row: five text views, a layout, a menu image
 * and a popup menu, all settable, with no logic.
 */
using System;
using SupportFragment = Android.Support.V4.App.Fragment;
using Android.Support.V7.App;
using Android.Support.V4.Widget;
using Android.Content;
using Android.OS;
using Android.Preferences;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using static Android.Icu.Text.ListFormatter;
using Android.Support.V7.Widget;
using Android.Gestures;
using ForcaDeVendas.Dominio.Entidades;
using Android.Locations;
using Com.Bumptech.Glide;
using static Android.Widget.AbsListView;

namespace PDVMobile.Adapters
{
    /// <summary>
    /// Deriving from Java.Lang.Object lets an instance be passed to Android APIs that expect a Java
    /// object, such as a view's tag.
    /// </summary>
    class ProdutosAdapterViewHolder : Java.Lang.Object
    {
        public TextView txtNome { get; set; }
        public TextView txtCodigo { get; set; }
        public TextView txtPreco { get; set; }
        public TextView txtUnidade { get; set; }
        public TextView txtEstoque { get; set; }
        public LinearLayout linearLayout { get; set; }
        public ImageView imageViewMenu { get; set; }
        /// <summary>
        /// Stays null until assigned, since nothing here creates the menu.
        /// </summary>
        public Android.Widget.PopupMenu popup { get; set; }
    }
}
