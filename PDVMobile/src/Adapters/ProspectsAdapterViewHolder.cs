/*
 * Keeps one prospect-style row's views and its PopupMenu so they are resolved once and reached
 * through the view's Tag, which accepts it as a Java.Lang.Object.
 */
using Android.Widget;
using Java.Lang;

namespace PDVMobile.Adapters
{
    class ProspectsAdapterViewHolder : Object
    {
        //Your adapter views to re-use
        public TextView txtNome { get; set; }

        public TextView txtCodigo { get; set; }

        public TextView txtRazao { get; set; }

        public TextView txtCidade { get; set; }

        public ImageView imgCliente { get; set; }

        public LinearLayout linearLayout { get; set; }
        public ImageView imageViewMenu { get; set; }
        public PopupMenu popup { get; set; }

    }
}
