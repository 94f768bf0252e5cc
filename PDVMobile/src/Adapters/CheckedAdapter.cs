/*
 * Binds a list of DataModelChecked records to rows that each hold a label and a check box, and
 * writes each box's state back into its record. GetView reuses the view holder cached in a
 * recycled row's Tag when there is one and inflates options_label_list otherwise. On every bind it
 * stores the row's position in the check box Tag, and the click handler reads that Tag to find
 * which record to update before redrawing the list. The list is held by reference, so changes to
 * selecionado are visible in the list passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;

using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;



namespace PDVMobile.Adapters
{
    class CheckedAdapter : BaseAdapter
    {
        Context context;
        List<DataModelChecked> dataSet;

        public CheckedAdapter(Context context, List<DataModelChecked> dataSet)
        {
            this.context = context;
            this.dataSet = dataSet;
        }

        /// <summary>
        /// Returns the record at the position directly and throws ArgumentOutOfRangeException
        /// outside 0..Count-1.
        /// </summary>
        public DataModelChecked find(int position)
        {
            return dataSet[position];
        }

        public override long GetItemId(int position)
        {
            // The id is the position itself, so an item's id changes when the list order changes.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;
            CheckedAdapterViewHolder holder = null;
            var record = dataSet[position];

            if (row != null)
                holder = row.Tag as CheckedAdapterViewHolder;

            if (holder == null)
            {
                holder = new CheckedAdapterViewHolder();
                var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
                row = inflater.Inflate(Resource.Layout.options_label_list, parent, false);
                holder.txtNome = row.FindViewById<TextView>(Resource.Id.txtNome);
                holder.checkBox = row.FindViewById<CheckBox>(Resource.Id.checkBox);
                // The handler is attached once per inflated row, not once per bind, so it cannot
                // capture position; it reads the current position from the check box Tag instead.
                // For example, a row built for position 0 and later reused for position 7 updates
                // dataSet[7].
                holder.checkBox.Click += delegate
                {
                    var posicao = (int)holder.checkBox.Tag;
                    var item = dataSet[posicao];
                    item.selecionado = holder.checkBox.Checked;

                    System.Console.WriteLine(string.Format("{0} - {1} - {2}", item.nome, item.selecionado, item.codigo));

                    NotifyDataSetChanged();
                };
                row.Tag = holder;
            }


            System.Console.WriteLine(string.Format("{0} - {1} - {2}", record.nome, record.selecionado, record.codigo));

            // The Tag must be refreshed on every bind for the handler to find the right record;
            // Click fires only on user taps, so setting Checked here does not write back into the
            // record.
            holder.checkBox.Tag = position;
            holder.checkBox.Checked = record.selecionado;
            holder.txtNome.Text = record.nome;
            return row;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override int Count
        {
            get { return dataSet.Count(); }
        }
    }

    class CheckedAdapterViewHolder : Java.Lang.Object
    {
        //Your adapter views to re-use
        public TextView txtNome { get; set; }
        public CheckBox checkBox { get; set; }
    }
}
