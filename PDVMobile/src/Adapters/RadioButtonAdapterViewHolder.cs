using Android.Widget;
using Java.Lang;

namespace PDVMobile.Adapters
{
    /// <summary>
    /// Views of one radio row, kept in View.Tag.
    /// </summary>
    class RadioButtonAdapterViewHolder : Object
    {
        //Your adapter views to re-use
        public TextView txtNome { get; set; }
        public RadioButton radioButton { get; set; }

    }
}
