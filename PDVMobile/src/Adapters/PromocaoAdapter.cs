/*
 * Lists products on promotion with code, name, promotional quantity, regular price and promotional
 * price. GetView inflates promocao_row, builds a view holder for it and fills the holder from the
 * record at that position, which is also stored in the row field. Both prices go through
 * FormataString.CasasDecimais with two places. The class also acts as a popup menu click listener
 * that reports every click as not handled.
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
    class PromocaoAdapter : BaseAdapter, PopupMenu.IOnMenuItemClickListener
    {
        Context context;
        /// <summary>
        /// Holds the record most recently bound by GetView; it is overwritten on each call, so it
        /// describes the current row only during that call.
        /// </summary>
        ProdutoPromocaoItem row;
        readonly List<ProdutoPromocaoItem> dataSet;

        public PromocaoAdapter(Context context, List<ProdutoPromocaoItem> dataSet)
        {
            this.context = context;
            this.dataSet = dataSet;
        }

        public ProdutoPromocaoItem find(int position)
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
            PromocaoAdapterViewHolder holder = null;
            // The record is kept in the field, and the fill steps below read it from there.
            row = dataSet[position];

            if (holder == null)
            {
                holder = new PromocaoAdapterViewHolder();
                var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
                view = inflater.Inflate(Resource.Layout.promocao_row, parent, false);
                holder.linearLayout = view.FindViewById<LinearLayout>(Resource.Id.linearLayout);
                holder.txtCodigo = view.FindViewById<TextView>(Resource.Id.txtCodigo);
                holder.txtNomeProduto = view.FindViewById<TextView>(Resource.Id.txtNomeProduto);
                holder.txtQuantidadeEstoque = view.FindViewById<TextView>(Resource.Id.txtQuantidadeEstoque);
                holder.txtPrecoVenda = view.FindViewById<TextView>(Resource.Id.txtPrecoVenda);
                holder.txtPrecoPromocional = view.FindViewById<TextView>(Resource.Id.txtPrecoPromocional);
                view.Tag = holder;
            }
            else
            {
                holder = view.Tag as PromocaoAdapterViewHolder;
            }

            //fill in your items
            holder.txtNomeProduto.Text = row.nomeProduto;
            holder.txtCodigo.Text = row.codigoProduto.ToString();
            // The view named for stock is filled from quantidadePromocional.
            holder.txtQuantidadeEstoque.Text = row.quantidadePromocional.ToString();
            // precoRemar fills the sale price view and precoPromocional fills the promotional
            // price view; each becomes a string before being formatted to two places.
            holder.txtPrecoVenda.Text = FormataString.CasasDecimais(Convert.ToString(row.precoRemar), 2);
            holder.txtPrecoPromocional.Text = FormataString.CasasDecimais(Convert.ToString(row.precoPromocional), 2);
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
        /// Returns false for every item, so the popup treats the click as not consumed.
        /// </summary>
        public bool OnMenuItemClick(IMenuItem item)
        {
            var menuItemId = item.ItemId;
            return false;
        }
    }
	
	class PromocaoAdapterViewHolder : Java.Lang.Object
    {
        public TextView txtNomeProduto { get; set; }

        public TextView txtDataInicio { get; set; }
        public TextView txtCodigo { get; set; }
        public TextView txtQuantidadeEstoque { get; set; }
        public TextView txtPrecoVenda { get; set; }
        public TextView txtPrecoPromocional { get; set; }
        public LinearLayout linearLayout { get; set; }
    }
}
