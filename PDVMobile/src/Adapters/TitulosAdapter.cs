/*
 * Lists Titulo records with store code, customer code, customer name and totalDebito formatted to
 * two decimal places. GetView inflates titulos_row, builds a view holder and fills it from
 * dataSet[position], which is also stored in the row field. showMenu registers the adapter as a
 * popup's click listener before showing the popup, and OnMenuItemClick returns false, so the popup
 * treats each click as not consumed.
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

namespace PDVMobile.Adapters
{
    class TitulosAdapter : BaseAdapter, PopupMenu.IOnMenuItemClickListener
    {
        Context context;
        /// <summary>
        /// Holds the record most recently bound by GetView; each call overwrites it.
        /// </summary>
        Titulo row;
        readonly List<Titulo> dataSet;

        public TitulosAdapter(Context context, List<Titulo> dataSet)
        {
            this.context = context;
            this.dataSet = dataSet;
        }

        public Titulo find(int position)
        {
            return dataSet[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            TitulosAdapterViewHolder holder = null;
            row = dataSet[position];

            if (holder == null)
            {
                holder = new TitulosAdapterViewHolder();
                var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
                view = inflater.Inflate(Resource.Layout.titulos_row, parent, false);
                holder.linearLayout = view.FindViewById<LinearLayout>(Resource.Id.linearLayout);
                holder.txtTotal = view.FindViewById<TextView>(Resource.Id.txtTotal);
                holder.txtNome = view.FindViewById<TextView>(Resource.Id.txtNome);
                holder.txtCodigoLoja = view.FindViewById<TextView>(Resource.Id.txtCodigoLoja);
                holder.txtCodigoCliente = view.FindViewById<TextView>(Resource.Id.txtCodigoCliente);
                view.Tag = holder;
            }
            else
            {
                holder = view.Tag as TitulosAdapterViewHolder;
            }
            // The codes go through Convert.ToString, so each cell gets the number's default string
            // form.
            holder.txtCodigoLoja.Text = Convert.ToString(row.codigoLoja);
            holder.txtCodigoCliente.Text = Convert.ToString(row.codigoCliente);
            // The total is formatted to two decimal places by FormataString.CasasDecimais.
            holder.txtTotal.Text = FormataString.CasasDecimais(row.totalDebito, 2);
            holder.txtNome.Text = row.nomeCliente;
            return view;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override int Count
        {
            get { return dataSet.Count(); }
        }

        /// <summary>
        /// The listener is set before Show so that clicks made while the popup is open reach
        /// OnMenuItemClick.
        /// </summary>
        void showMenu(PopupMenu popup)
        {
            popup.SetOnMenuItemClickListener(this);
            popup.Show();
        }

        public bool OnMenuItemClick(IMenuItem item)
        {
            return false;
        }
    }
	
	class TitulosAdapterViewHolder : Java.Lang.Object
    {
        public TextView txtCodigoLoja { get; set; }
        public TextView txtCodigoCliente { get; set; }
        public TextView txtTotal { get; set; }
        public TextView txtNome { get; set; }
        public LinearLayout linearLayout { get; set; }
        public ImageView imageViewMenu { get; set; }
        public PopupMenu popup { get; set; }
    }
}
