/*
 * Supplies ProspectEstagio records to a list view, showing each record's nome in a simple text
 * row. GetView reuses a recycled row when its Tag holds a view holder, and otherwise inflates a
 * new row and stores a holder in its Tag.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Android.Graphics;

namespace PDVMobile.Adapters
{
    class ProspectEstagioAdapter : BaseAdapter
    {
        Context context;
        readonly List<ProspectEstagio> dataSet;

        public ProspectEstagioAdapter(Context context, List<ProspectEstagio> dataSet)
        {
            this.context = context;
            this.dataSet = dataSet;
        }

        /// <summary>
        /// Callers fetch records by position through find, since GetItem returns null rather than
        /// the record.
        /// </summary>
        public ProspectEstagio find(int position)
        {
            return this.dataSet[position];
        }

        /// <summary>
        /// The position doubles as the id, so ids shift whenever the list changes.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View v = convertView;
            UfAdapterViewHolder holder = null;

            var row = this.dataSet[position];

            // A convertView whose Tag is not this holder type leaves holder null, so a fresh row
            // is inflated instead of reused.
            if (v != null)
                holder = v.Tag as UfAdapterViewHolder;

            if (holder == null)
            {
                holder = new UfAdapterViewHolder();

                var inflater = context.GetSystemService(Context.LayoutInflaterService).JavaCast<LayoutInflater>();
                v = inflater.Inflate(Resource.Layout.list_item_simple, parent, false);
                holder.txtNome = v.FindViewById<TextView>(Resource.Id.txtTipoEndereco);

                v.Tag = holder;
            }

            holder.txtNome.Text = row.nome;

            return v;
        }

        public override Java.Lang.Object GetItem(int position) => null;

        /// <summary>
        /// Uses LINQ's Count() over the list, which yields the same value as dataSet.Count.
        /// </summary>
        public override int Count => this.dataSet.Count();
    }

    internal class ProspectEstagioAdapterViewHolder : Java.Lang.Object
    {
        public TextView txtNome { get; set; }
    }
}
