/*
 * Binds a list of Uf records to one-line rows showing each record's nome. GetView reuses a
 * recycled row when its Tag holds a UfAdapterViewHolder, and otherwise inflates the row layout and
 * keeps its TextView in a new holder. find returns the model for a row, since GetItem returns
 * null.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Java.Lang;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PDVMobile.Adapters
{
    internal class UfAdapter : BaseAdapter
    {
        private Context context;
        private readonly List<Uf> dataSet;

        public UfAdapter(Context context, List<Uf> dataSet)
        {
            this.context = context;
            this.dataSet = dataSet;
        }

        public Uf find(int position)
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
            var holder = default(UfAdapterViewHolder);
            var _uf = dataSet[position];

            if (view != null)
            {
                // The as-cast yields null when the Tag is missing or of another type, which sends
                // control into the inflate branch, so txtNome is always set before use.
                holder = view.Tag as UfAdapterViewHolder;
            }

            if (holder == null)
            {
                holder = new UfAdapterViewHolder();
                var vi = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
                view = vi.Inflate(Resource.Layout.child_fragment_uf, parent, false);
                holder.txtNome = view.FindViewById<TextView>(Resource.Id.txt_nome);
                view.Tag = holder;
            }

            //Preenchendo dados
            holder.txtNome.Text = _uf.nome;
            return view;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override int Count
        {
            get
            {
                return dataSet.Count();
            }
        }
    }

    internal class UfAdapterViewHolder : Java.Lang.Object
    {
        public TextView txtNome { get; set; }
    }
}
