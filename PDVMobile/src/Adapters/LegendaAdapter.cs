/*
 * Builds a legend list in which each BtnHome row shows its name next to a colored swatch. The
 * swatch uses the hex string in colorHex, converted by ColorConverter.GraphicsColor, when that
 * string is set, and otherwise uses the resource id in color. Count returns 0 for a null list, so
 * the legend then renders empty instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;


using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.Models;
using PDVMobile.Helpers;

namespace PDVMobile.Adapters
{
    class LegendaAdapter : BaseAdapter
    {
        Context context;
        List<PDVMobile.Models.BtnHome> dataSet = new List<PDVMobile.Models.BtnHome>();

        public LegendaAdapter(Context context, List<PDVMobile.Models.BtnHome> dataSet)
        {
            this.context = context;
            this.dataSet = dataSet;
        }

        public PDVMobile.Models.BtnHome find(int position)
        {
            return dataSet[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;
            LegendaAdapterViewHolder holder = null;
            var record = dataSet[position];

            if (row != null)
                holder = row.Tag as LegendaAdapterViewHolder;

            if (holder == null)
            {
                holder = new LegendaAdapterViewHolder();
                var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
                row = inflater.Inflate(Resource.Layout.legenda_row, parent, false);
                holder.txtNome = row.FindViewById<TextView>(Resource.Id.txtNome);
                holder.viewColor = row.FindViewById<View>(Resource.Id.viewColor);
                row.Tag = holder;
            }


            //fill in your items
            holder.txtNome.Text = record.nome;

            // colorHex takes precedence; color is used only when the hex string is null or empty.
            if(String.IsNullOrEmpty(record.colorHex))
            {
                // SetBackgroundResource takes a resource id, so record.color must be a color or
                // drawable resource id and not an ARGB value.
                holder.viewColor.SetBackgroundResource(record.color);
            }
            else
            {
                // A hex string gives a color value applied directly, without a resource lookup.
                holder.viewColor.SetBackgroundColor(ColorConverter.GraphicsColor(record.colorHex));
            }


            return row;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override int Count
        {
            get {

                // The constructor replaces the empty list from the field initializer with whatever
                // it receives, null included, which is why this check is needed.
                if (dataSet == null)
                    return 0;

                 return dataSet.Count();
            }
        }
    }
	
	class LegendaAdapterViewHolder : Java.Lang.Object
    {
        //Your adapter views to re-use
        public TextView txtNome { get; set; }
        public View viewColor { get; set; }
    }
}
