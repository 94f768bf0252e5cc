/*
 * Lists sales as rows, one NVENDA2 per row, showing the sale code, the customer name and the
 * CGCCPF value. GetView reuses a recycled row whose Tag holds a ClientesAdapterViewHolder.
 * Otherwise it inflates the sales row layout, looks up its three TextViews and stores them in a
 * new holder of that type. Models are reached through find, since GetItem returns null and the
 * item id is the position.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVErp.Models;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Java.Lang;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PDVMobile.Adapters
{
    internal class VendasAdapter : BaseAdapter
    {
        private Context context;
        private readonly List<NVENDA2> dataSet;

        public VendasAdapter(Context context, List<NVENDA2> dataSet)
        {
            this.context = context;
            this.dataSet = dataSet;
        }

        public NVENDA2 find(int position)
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
            var holder = default(ClientesAdapterViewHolder);
            var _cliente = dataSet[position];

            // A convertView is reused only when its Tag casts to ClientesAdapterViewHolder;
            // otherwise holder stays null and a new row is inflated below.
            if (view != null)
            {
                holder = view.Tag as ClientesAdapterViewHolder;
            }

            if (holder == null)
            {
                holder = new ClientesAdapterViewHolder();
                var vi = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
                view = vi.Inflate(Resource.Layout.child_fragment_vendas, parent, false);
                holder.txtNome = view.FindViewById<TextView>(Resource.Id.txt_nome_cliente);
                holder.txtCodigo = view.FindViewById<TextView>(Resource.Id.txt_codigo);
                holder.txtRazao = view.FindViewById<TextView>(Resource.Id.txt_razao);
                view.Tag = holder;
            }

            //Preenchendo dados
            holder.txtCodigo.Text = Convert.ToString(_cliente.CODIGOVENDA);
            holder.txtNome.Text = _cliente.NOMECLI;
            // CGCCPF is written into txtRazao, the TextView bound to the txt_razao id of the row
            // layout.
            holder.txtRazao.Text = _cliente.CGCCPF;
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

    internal class VendasAdapterViewHolder : Java.Lang.Object
    {
        public TextView txtNome { get; set; }
        public TextView txtCodigo { get; set; }
        public TextView txtRazao { get; set; }
        public TextView txtEndereco { get; set; }
        public ImageView imgCliente { get; set; }
    }
}
