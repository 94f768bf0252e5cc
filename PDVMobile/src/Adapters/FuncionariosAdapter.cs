/*
 * Lists employees (Funcionario) with their code, address and name, using the customer row layout.
 * GetView reuses a recycled row when its Tag carries the matching holder, and otherwise inflates
 * and tags a new row. find returns the employee at a position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Java.Lang;

namespace PDVMobile.Adapters
{
    class FuncionariosAdapter : BaseAdapter
    {
        Context context;

        readonly List<Funcionario> dataSet;

        public FuncionariosAdapter(Context context, List<Funcionario> dataSet) : base()
        {
            this.context = context;
            this.dataSet = dataSet;
        }

        public Funcionario find(int position)
        {
            return dataSet[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            //get our item for this position
            var view = convertView;
            FuncionariosAdapterViewHolder holder = null;

            Funcionario row = dataSet[position];

            // The as cast yields null for a missing or foreign Tag, and that sends the call into
            // the inflate branch below.
            if (view != null)
            {
                holder = view.Tag as FuncionariosAdapterViewHolder;
            }

            if (holder == null)
            {
                holder = new FuncionariosAdapterViewHolder();
                var inflater = context.GetSystemService(Context.LayoutInflaterService).JavaCast<LayoutInflater>();
                // This adapter shares cliente_linha with the customer list, so the ids looked up
                // here are resolved in that layout.
                view = inflater.Inflate(Resource.Layout.cliente_linha, parent, false);
                holder.txtNome = view.FindViewById<TextView>(Resource.Id.txtNome);
                holder.txtCodigo = view.FindViewById<TextView>(Resource.Id.txtCodigo);
                holder.txtEndereco = view.FindViewById<TextView>(Resource.Id.txtEndereco);
                holder.txtRazao = view.FindViewById<TextView>(Resource.Id.txtRazao);

                view.Tag = holder;
            }


            // The code is shown without a label, so code 15 becomes "15". The address and name are
            // copied as they are.
            holder.txtCodigo.Text = System.Convert.ToString(row.codigo);
            holder.txtEndereco.Text = row.endereco;
            holder.txtNome.Text = row.nome;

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
    }


    /// <summary>
    /// Holds the looked-up views of one employee row, and is stored in the row's Tag for reuse.
    /// </summary>
    class FuncionariosAdapterViewHolder : Java.Lang.Object
    {
        // Your adapter views to re-use

        public TextView txtNome { get; set; }
        public TextView txtCodigo { get; set; }
        public TextView txtRazao { get; set; }
        public TextView txtEndereco { get; set; }

        public ImageView imgCliente { get; set; }

    }


}
