/*
 * Keeps the views of one promotion row, including stock and price fields, so they are resolved
 * once and then reached through the view's Tag.
 */
using Android.Widget;
using Java.Lang;

namespace PDVMobile.Adapters
{
    class PromocaoAdapterListViewHolder : Object
    {
        //Your adapter views to re-use
        public TextView txtDataFim { get; set; }
        public TextView txtDescricao { get; set; }
        public TextView txtDataInicio { get; set; }
        public TextView txtCodigo { get; set; }
        public TextView txtQuantidadeEstoque { get; set; }
        public TextView txtPrecoVenda { get; set; }
        public TextView txtPrecoPromocional { get; set; }
        public TextView txtAtiva { get; set; }
        public LinearLayout linearLayout { get; set; }

    }
}
