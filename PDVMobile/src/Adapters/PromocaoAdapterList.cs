/*
 * Lists promoted products, one row per ProdutoPromocao, showing code, description, the ativo
 * value, and start and end dates formatted with the dd/MM/yy pattern. Each GetView call binds the
 * item at the given position into the row's views through a holder stored in the view's Tag.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.Views;
using Android.Content;
using Android.Widget;

using ForcaDeVendas.Dominio.PDVMobile.Models;

using Java.Lang;
using BaseAdapter = Android.Widget.BaseAdapter;
using ForcaDeVendas.Dominio.Helpers;


namespace PDVMobile.Adapters
{
    class PromocaoAdapterList : BaseAdapter, PopupMenu.IOnMenuItemClickListener
    {
        /// <summary>
        /// Held by reference; Count and GetView read it directly, so after the caller changes the
        /// list, NotifyDataSetChanged is needed before the change shows.
        /// </summary>
        private readonly List<ProdutoPromocao> dataSet;
        Context context;
        /// <summary>
        /// Product bound by the most recent GetView call; it is only read inside that call.
        /// </summary>
        ProdutoPromocao row;

        public PromocaoAdapterList(Context context, List<ProdutoPromocao> dataSet) : base()
        {
            this.context = context;
            this.dataSet = dataSet;
        }

        public ProdutoPromocao find(int position)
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
            PromocaoAdapterListViewHolder holder = null;
            row = dataSet[position];

            if (holder == null)
            {
                // Inflates row_item_promocao and resolves its views once into the holder, which is
                // then kept in view.Tag.
                holder = new PromocaoAdapterListViewHolder();
                var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
                view = inflater.Inflate(Resource.Layout.row_item_promocao, parent, false);
                holder.linearLayout = view.FindViewById<LinearLayout>(Resource.Id.linearBackgruond);
                holder.txtCodigo = view.FindViewById<TextView>(Resource.Id.txtCodigo);
                holder.txtDescricao = view.FindViewById<TextView>(Resource.Id.txtDescricao);
                holder.txtDataInicio = view.FindViewById<TextView>(Resource.Id.txtDataInicio);
                holder.txtDataFim = view.FindViewById<TextView>(Resource.Id.txtDataFim);
                holder.txtAtiva = view.FindViewById<TextView>(Resource.Id.txtAtiva);
                view.Tag = holder;
            }
            else
            {
                holder = view.Tag as PromocaoAdapterListViewHolder;
            }

            // Every field is set on each call; txtAtiva shows the ativo string exactly as stored.
            holder.txtDescricao.Text = row.descricao;
            holder.txtCodigo.Text = row.codigo.ToString();
            holder.txtAtiva.Text = row.ativo;
            holder.txtDataInicio.Text = FormataString.FormataDateTimer(row.dataInicio, "dd/MM/yy");
            holder.txtDataFim.Text = FormataString.FormataDateTimer(row.dataFim, "dd/MM/yy");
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

        public bool OnMenuItemClick(IMenuItem item)
        {
            var _row = item.ItemId;
            return false;
        }

    }
}
