/*
 * Lists order items with quantity, item number, product name, unit price and total, and filters
 * them in place from a search string. The constructor stores the same list in both dataSet and
 * dataSetTemp; filterShearc reassigns only dataSet, so dataSetTemp keeps the full set and every
 * search runs against it, not against the previous result. GetView, Count and find all read
 * dataSet, so once NotifyDataSetChanged runs, the list shows the filtered items.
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
    class ItensPedido2Adapter : BaseAdapter
    {
        Context context;
        List<ItensPedido> dataSet = new List<ItensPedido>();
        /// <summary>
        /// Keeps the full, unfiltered list; filterShearc always searches this one and falls back to
        /// it.
        /// </summary>
        List<ItensPedido> dataSetTemp = new List<ItensPedido>();

        public ItensPedido2Adapter(Context context, List<ItensPedido> dataSet)
        {
            this.context = context;
            this.dataSet = dataSet;
            this.dataSetTemp = dataSet;
        }

        public ItensPedido find(int position)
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
            ItensPedido2AdapterViewHolder holder = null;
            var record = dataSet[position];

            if (row != null)
                holder = row.Tag as ItensPedido2AdapterViewHolder;

            if (holder == null)
            {
                holder = new ItensPedido2AdapterViewHolder();
                var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
                row = inflater.Inflate(Resource.Layout.itens_pedido2_row, parent, false);
                holder.txtQuantidade = row.FindViewById<TextView>(Resource.Id.txtQuantidade);
                holder.txtNome = row.FindViewById<TextView>(Resource.Id.txtNome);
                holder.txtValorUnitario = row.FindViewById<TextView>(Resource.Id.txtValorUnitario);
                holder.txtValorTotal = row.FindViewById<TextView>(Resource.Id.txtValorTotal);
                holder.txtItem = row.FindViewById<TextView>(Resource.Id.txtItem);
                row.Tag = holder;
            }

            holder.txtQuantidade.Text = string.Format("{0}", record.quantidade);
            holder.txtItem.Text = string.Format("{0}", record.item);
            holder.txtNome.Text = string.Format("{0}", record.produtoNome);
            // Both prices are turned into text and passed through FormataString.CasasDecimais with
            // 2 as the number of decimal places.
            holder.txtValorUnitario.Text = string.Format("{0}", FormataString.CasasDecimais(record.valorUnitario.ToString(), 2));
            holder.txtValorTotal.Text = string.Format("{0}", FormataString.CasasDecimais(record.valorTotal.ToString(), 2));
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
        /// <summary>
        /// Narrows dataSet to the items that match filter. A number above zero is matched first
        /// against codigoProduto and, if nothing matches, against item; any other text is matched
        /// as a case-insensitive substring of produtoNome. For example, "12" shows the items for
        /// product 12, or item 12 if no item has that product code, and "arroz" matches "Arroz Tipo
        /// 1".
        /// </summary>
        public void filterShearc(string filter)
        {
            try
            {
                List<ItensPedido> itensPedido = new List<ItensPedido>();

                // Text that converts to zero or less goes to the name search below.
                int idCodigo = Converters.ToInt32(filter);
                if (idCodigo > 0)
                {
                    itensPedido = dataSetTemp.Where(r => r.codigoProduto == idCodigo).ToList();

                    if (itensPedido.Count == 0)
                        itensPedido = dataSetTemp.Where(r => r.item == idCodigo).ToList();
                }
                else
                {
                    // Items with a null produtoNome are skipped so that ToUpper is never called on
                    // null.
                    itensPedido = dataSetTemp.Where(r => r.produtoNome != null && r.produtoNome.ToUpper().Contains(filter.ToUpper())).ToList();
                }


                // An empty result restores the full list rather than showing nothing, so a search
                // with no match looks the same as clearing the search.
                if (itensPedido.Count == 0)
                {
                    dataSet = dataSetTemp;
                }
                else
                {
                    dataSet = itensPedido;
                }

                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                // Any exception leaves dataSet unchanged and is only written to the console; no
                // redraw is requested.
                Console.WriteLine(ex.Message);
            }
        }
    }
	
class ItensPedido2AdapterViewHolder : Java.Lang.Object
    {
        //Your adapter views to re-use
        public TextView txtNome { get; set; }
        public TextView txtValorUnitario { get; set; }
        public TextView txtValorTotal { get; set; }
        public TextView txtItem { get; set; }
        public TextView txtQuantidade { get; set; }
    }
}
