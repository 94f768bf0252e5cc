/*
 * Keeps one visit-list row's views and its PopupMenu so they are looked up only once; deriving
 * from Java.Lang.Object lets it be stored in View.Tag.
 */
using Android.Widget;
using Java.Lang;

namespace PDVMobile.Adapters
{
    class ClientesDiaVisitaAdapterViewHolder : Object
    {
        //Your adapter views to re-use
        public TextView txtNome { get; set; }
        public TextView txtDia { get; set; }

        public TextView txtCodigo { get; set; }

        public TextView txtRazao { get; set; }

        public TextView txtCidade { get; set; }

        public ImageView imgCliente { get; set; }

        public LinearLayout linearLayout { get; set; }
        public ImageView imageViewMenu { get; set; }
        /// <summary>
        /// Created once per inflated row with the menu already loaded, then shown again on each tap
        /// of imageViewMenu.
        /// </summary>
        public PopupMenu popup { get; set; }

    }
}
