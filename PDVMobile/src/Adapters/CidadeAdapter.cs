/*
 * Shows a list of Cidade records, one row per city with its name, code and state. GetView inflates
 * cidade_row only when the recycled view carries no CidadeAdapterViewHolder in its Tag, and then
 * refills the cached text views from the record at that position. find gives positional access to
 * the same list that was passed to the constructor.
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
    class CidadeAdapter : BaseAdapter
    {
        Context context;
        readonly List<Cidade> dataSet;

        public CidadeAdapter(Context context, List<Cidade> dataSet)
        {
            this.context = context;
            this.dataSet = dataSet;
        }

        public Cidade find(int position)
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
            CidadeAdapterViewHolder holder = null;
            var record = dataSet[position];

            // A recycled row whose Tag is not this holder type yields null and falls through to a
            // fresh inflate.
            if (row != null)
                holder = row.Tag as CidadeAdapterViewHolder;

            if (holder == null)
            {
                holder = new CidadeAdapterViewHolder();
                var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
                row = inflater.Inflate(Resource.Layout.cidade_row, parent, false);
                holder.txtNome = row.FindViewById<TextView>(Resource.Id.txtNome);
                holder.txtCodigo = row.FindViewById<TextView>(Resource.Id.txtCodigo);
                holder.txtUf = row.FindViewById<TextView>(Resource.Id.txtUf);
                row.Tag = holder;
            }

            // Every field is rewritten on each bind because a reused row still shows the previous
            // city's values.
            holder.txtCodigo.Text = Convert.ToString(record.codigo);
            holder.txtUf.Text = record.estado;
            holder.txtNome.Text = record.nome;

            return row;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override int Count
        {
            // For a List, the LINQ Count() extension reads its Count property, so this does not
            // walk the list.
            get { return dataSet.Count(); }
        }
    }
	
	class CidadeAdapterViewHolder : Java.Lang.Object
    {
        //Your adapter views to re-use
        public TextView txtNome { get; set; }
        public TextView txtCodigo { get; set; }
        public TextView txtUf { get; set; }
    }
}
