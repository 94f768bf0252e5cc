/*
 * Binds a list of ParcelamentoPedido installments to list rows showing the installment number, the
 * issue and due dates, the gross and total values and the payment method name. Each GetView call
 * inflates a row, stores a ParcelamentoAdapterViewHolder with the six TextViews in its Tag, then
 * fills them from the installment at that position. Models are read through find, since GetItem
 * returns null and the item id is simply the position.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PDVMobile.Adapters
{
    internal class ParcelamentoPedidoAdapter : BaseAdapter
    {
        private Context context;
        private readonly List<ParcelamentoPedido> dataSet;

        public ParcelamentoPedidoAdapter(Context context, List<ParcelamentoPedido> dataSet)
        {
            this.context = context;
            this.dataSet = dataSet;
        }

        public ParcelamentoPedido find(int position)
        {
            return dataSet[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View view, ViewGroup parent)
        {
            var holder = default(ParcelamentoAdapterViewHolder);
            var _parcela = dataSet[position];

            // holder was set to its default just above, so this branch runs on each call: the
            // incoming view is replaced by a newly inflated layout, and a new holder is stored in
            // its Tag.
            if (holder == null)
            {
                holder = new ParcelamentoAdapterViewHolder();
                var vi = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
                view = vi.Inflate(Resource.Layout.child_fragment_parcelamento, parent, false);

                holder.txtParcela = view.FindViewById<TextView>(Resource.Id.txtParcela);
                holder.txtEmissao = view.FindViewById<TextView>(Resource.Id.txt_emissao);
                holder.txtVencimento = view.FindViewById<TextView>(Resource.Id.txt_vencimento);
                holder.txtValorBruto = view.FindViewById<TextView>(Resource.Id.txt_valor_bruto);
                holder.txtValorTotal = view.FindViewById<TextView>(Resource.Id.txt_valor_total);
                holder.txtFormadePagamento = view.FindViewById<TextView>(Resource.Id.txt_forma_pagamento);

                view.Tag = holder;
            }
            else
            {
                holder = view.Tag as ParcelamentoAdapterViewHolder;
            }

            //Preenchendo dados
            holder.txtParcela.Text = _parcela.parcela.ToString();
            // Both dates use a fixed day, month, two-digit-year order with no time part, whatever
            // order the device locale would pick.
            holder.txtEmissao.Text = _parcela.emissao.ToString("dd/MM/yy");
            holder.txtVencimento.Text = _parcela.vencimento.ToString("dd/MM/yy");
            // Each amount is turned into text with its default ToString and then passed to
            // FormataString.CasasDecimais with 2 as the decimal count. Both value columns
            // therefore go through the same two-decimal formatting.
            holder.txtValorBruto.Text = FormataString.CasasDecimais(_parcela.valorBruto.ToString(), 2);
            holder.txtValorTotal.Text = FormataString.CasasDecimais(_parcela.valorTotal.ToString(), 2);
            holder.txtFormadePagamento.Text = _parcela.formaPagamentoNome;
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

    /// <summary>
    /// Keeps the TextViews found in one inflated installment row, so GetView can fill them without
    /// searching the layout again.
    /// </summary>
    internal class ParcelamentoAdapterViewHolder : Java.Lang.Object
    {
        internal TextView txtNome { get; set; }
        internal TextView txtValor { get; set; }

        internal TextView txtVencimento;
        internal TextView txtParcela;
        internal TextView txtValorBruto;
        internal TextView txtFormadePagamento;
        internal TextView txtEmissao;
        internal TextView txtValorTotal;
    }
}
