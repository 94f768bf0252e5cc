/*
 * Renders home-screen entries of BtnHome, each as an upper-cased caption beside an icon. GetView
 * reuses the holder cached in a recycled row's Tag and inflates home_row only when none is found,
 * then sets the caption text and the icon drawable from the record at that position. find exposes
 * the records of the list passed to the constructor by position.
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

namespace PDVMobile.Adapters
{
    class HomeAdapter : BaseAdapter
    {
        Context context;
        List<PDVMobile.Models.BtnHome> dataSet;

        public HomeAdapter(Context context, List<PDVMobile.Models.BtnHome> dataSet)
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
            HomeAdapterViewHolder holder = null;
            var record = dataSet[position];

            if (row != null)
                holder = row.Tag as HomeAdapterViewHolder;

            if (holder == null)
            {
                holder = new HomeAdapterViewHolder();
                var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
                row = inflater.Inflate(Resource.Layout.home_row, parent, false);
                holder.txtHomeTexto = row.FindViewById<TextView>(Resource.Id.txtHomeTexto);
                holder.imageView = row.FindViewById<ImageView>(Resource.Id.imageView);
                row.Tag = holder;
            }
            //fill in your items
            holder.txtHomeTexto.Text = record.nome.ToUpper();

            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                // record.icone is used as a drawable resource id and is loaded through the Context
                // into the row's ImageView.
                holder.imageView.SetImageDrawable(this.context.GetDrawable(record.icone));
            }
            else
            {
                holder.imageView.SetImageDrawable(this.context.GetDrawable(record.icone));
            }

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
	class HomeAdapterViewHolder : Java.Lang.Object
    {
        //Your adapter views to re-use
        public ImageView imageView { get; set; }
        public TextView txtHomeTexto { get; set; }
    }
}
