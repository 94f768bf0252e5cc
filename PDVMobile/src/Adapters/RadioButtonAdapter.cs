/*
 * Shows a single-choice list of DataModelChecked items, each row holding a name and a radio
 * button. selectedPosition decides which button GetView checks. The click handler also leaves
 * selecionado set only on the chosen item and calls NotifyDataSetChanged so every visible row is
 * rebound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;

using ForcaDeVendas.Dominio.PDVMobile.Models;

using BaseAdapter = Android.Widget.BaseAdapter;

namespace PDVMobile.Adapters
{
    class RadioButtonAdapter : BaseAdapter
    {
        private readonly List<DataModelChecked> dataSet;
        Context context;
        /// <summary>
        /// A value of -1 means nothing is selected, so no row is checked until the first tap.
        /// </summary>
        int selectedPosition = -1;

        public RadioButtonAdapter(Context context, List<DataModelChecked> dataSet) : base()
        {
            this.context = context;
            this.dataSet = dataSet;
        }

        public DataModelChecked find(int position)
        {
            return dataSet[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView; // re-use an existing view, if one is available
            RadioButtonAdapterViewHolder holder = null;
            var row = dataSet[position];

            if (view != null)
            {
                holder = view.Tag as RadioButtonAdapterViewHolder;
            }

            if (holder == null)
            {
                holder = new RadioButtonAdapterViewHolder();
                var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
                view = inflater.Inflate(Resource.Layout.row_item_radiobutton, parent, false);
                holder.txtNome = view.FindViewById<TextView>(Resource.Id.txtNome);
                holder.radioButton = view.FindViewById<RadioButton>(Resource.Id.radioButton);
                var createdHolder = holder;
                // The handler is attached only when a row is inflated, so a recycled view never
                // gets a second one. It reads the position from the button's Tag, which GetView
                // updates on every bind.
                createdHolder.radioButton.Click += (o, e) =>
                {
                    selectedPosition = (int)createdHolder.radioButton.Tag;
                    var selectedRow = dataSet[selectedPosition];
                    // All flags are cleared first, so the toggle that follows always leaves the
                    // tapped item selected: tapping row 2 sets selectedPosition to 2 and leaves
                    // selecionado true only for item 2.
                    dataSet.ForEach(r => r.selecionado = false);
                    selectedRow.selecionado = !selectedRow.selecionado;
                    createdHolder.radioButton.Checked = selectedRow.selecionado;
                    NotifyDataSetChanged();
                };
                view.Tag = holder;
            }

            holder.txtNome.Text = row.nome;
            // The checked state comes from selectedPosition, not from selecionado, which unchecks
            // a recycled button that was checked for another row.
            holder.radioButton.Checked = position == selectedPosition;
            holder.radioButton.Tag = position;

            return view;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            throw new NotImplementedException();
        }

        public override int Count
        {
            get { return dataSet.Count(); }
        }
    }
}
