/*
 * Keeps one chat row's views so a recycled view, reached through its Tag, is filled without new
 * lookups.
 */
using Android.Widget;
using Java.Lang;

namespace PDVMobile.Adapters
{
    class FuncionariosChatAdapterViewHolder : Object
    {
        //Your adapter views to re-use
        public TextView txtNome { get; set; }
        public TextView message_body { get; set; }
        public TextView txtDataTime { get; set; }
        public LinearLayout linearLayout { get; set; }

    }
}
