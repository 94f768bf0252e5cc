/*
 * Shows a list of stores (Empresa) as rows with labelled code, address, name and CNPJ/CPF texts.
 * GetView recycles rows: it refills a convertView whose Tag holds a holder, and otherwise inflates
 * a new row and tags it. find returns the store model at a position.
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
    class EmpresaAdapter : BaseAdapter
    {
        Context context;
        /// <summary>
        /// The list is kept by reference, so Count and GetView read the caller's list as it is at
        /// the time of each call.
        /// </summary>
        readonly List<Empresa> dataSet;

        public EmpresaAdapter(Context context, List<Empresa> dataSet) : base()
        {
            this.context = context;
            this.dataSet = dataSet;
        }

        public Empresa find(int position)
        { 
            return dataSet[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            EmpresaAdapterViewHolder holder = null;

            Empresa row = dataSet[position];

            // A recycled row is reused only when its Tag is an EmpresaAdapterViewHolder. Otherwise
            // the as cast yields null, and the code falls through to inflating a new row.
            if (view != null)
            {
                holder = view.Tag as EmpresaAdapterViewHolder;
            }

            if (holder == null)
            {
                holder = new EmpresaAdapterViewHolder();
                var inflater = context.GetSystemService(Context.LayoutInflaterService).JavaCast<LayoutInflater>();
                view = inflater.Inflate(Resource.Layout.emprsa_linha, parent, false);
                holder.txtNome = view.FindViewById<TextView>(Resource.Id.txtNome);
                holder.txtCodigo = view.FindViewById<TextView>(Resource.Id.txtCodigo);
                holder.txtEndereco = view.FindViewById<TextView>(Resource.Id.txtEndereco);
                holder.txtCpfCnpj = view.FindViewById<TextView>(Resource.Id.txtCpfCnpj);
                
                view.Tag = holder; 
            }

            // Each value gets a label, so code 3 shows as "Loja: 3". A null value prints as just
            // the label, for example "Endereco: ".
            holder.txtCodigo.Text = $"Loja: {row.codigo}";
            holder.txtEndereco.Text = $"Endereco: {row.endereco}";
            holder.txtNome.Text = $"Nome: {row.nome}";
            holder.txtCpfCnpj.Text = $"Cnpj/Cpf: {row.cnpjCpf}";
            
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
    /// Holds the looked-up text views of one store row, and is stored in that row's Tag so a
    /// recycled row skips the lookups.
    /// </summary>
    class EmpresaAdapterViewHolder : Java.Lang.Object
    {
        // Your adapter views to re-use

        public TextView txtNome { get; set; }
        public TextView txtCodigo { get; set; }
        public TextView txtRazao { get; set; }
        public TextView txtEndereco { get; set; }
        public TextView txtCpfCnpj { get; set; }
        public ImageView imgCliente { get; set; }
    }
}
