/*
 * Lists individual Titulo records with store code, code, total, issue date, due date and
 * observation, and tints each row by status. GetView picks the background in two steps: a red
 * accent when the current time is past vencimento and a light color otherwise, then green
 * overriding either when pagamento has a value. Both dates go through Converters.ToDateTime and
 * are shown as dd/MM/yy, and the total is formatted to two places. showMenu registers the adapter
 * as a popup listener before showing the popup, and OnMenuItemClick reports each click as not
 * consumed.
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
    class TitulosDetalhesAdapter : BaseAdapter, PopupMenu.IOnMenuItemClickListener
    {
        Context context;
        /// <summary>
        /// Holds the record most recently bound by GetView; each call overwrites it.
        /// </summary>
        Titulo row;
        readonly List<Titulo> dataSet;

        public TitulosDetalhesAdapter(Context context, List<Titulo> dataSet)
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
            TitulosDetalhesAdapterViewHolder holder = null;
            row = dataSet[position];

            if (holder == null)
            {
                holder = new TitulosDetalhesAdapterViewHolder();
                var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
                view = inflater.Inflate(Resource.Layout.titulos_detalhes_row, parent, false);
                holder.linearLayout = view.FindViewById<LinearLayout>(Resource.Id.linearLayout);
                holder.txtTotal = view.FindViewById<TextView>(Resource.Id.txtTotal);
                holder.txtVencimento = view.FindViewById<TextView>(Resource.Id.txtVencimento);
                holder.txtEmissao = view.FindViewById<TextView>(Resource.Id.txtEmissao);
                holder.txtObservacao = view.FindViewById<TextView>(Resource.Id.txtObservacao);
                holder.txtCodigoLoja = view.FindViewById<TextView>(Resource.Id.txtCodigoLoja);
                holder.txtCodigo = view.FindViewById<TextView>(Resource.Id.txtCodigo);
                view.Tag = holder;
            }
            else
            {
                holder = view.Tag as TitulosDetalhesAdapterViewHolder;
            }


            // DateTime.Now includes the time of day, so a vencimento at midnight counts as overdue
            // from the first moment of that day onward.
            if (DateTime.Now > row.vencimento)
                holder.linearLayout.SetBackgroundResource(Resource.Color.material_deep_red_accent_200);
            else
                holder.linearLayout.SetBackgroundResource(Resource.Color.background_light);

            // This check runs after the due-date check so that a paid title shows green even when
            // it is overdue; the last SetBackgroundResource call wins.
            if (row.pagamento.HasValue)                
                holder.linearLayout.SetBackgroundResource(Resource.Color.green_750);
            
            holder.txtCodigoLoja.Text = Convert.ToString(row.codigoLoja);
            holder.txtCodigo.Text = Convert.ToString(row.codigo);
            holder.txtTotal.Text = FormataString.CasasDecimais(row.totalDebito, 2);
            // In a custom format, "/" is replaced by the current culture's date separator, and
            // "yy" gives a two-digit year.
            holder.txtEmissao.Text = Converters.ToDateTime(row.emissao).ToString("dd/MM/yy");
            holder.txtVencimento.Text = Converters.ToDateTime(row.vencimento).ToString("dd/MM/yy");
            // The observation is shown as it is; a null value leaves the view empty.
            holder.txtObservacao.Text = row.observacao;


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
        /// The listener is set before Show so that clicks reach OnMenuItemClick.
        /// </summary>
        void showMenu(PopupMenu popup)
        {
            popup.SetOnMenuItemClickListener(this);
            popup.Show();
        }

        /// <summary>
        /// Returns false for every item, leaving the click to any other handling.
        /// </summary>
        public bool OnMenuItemClick(IMenuItem item)
        {
            return false;
        }
    }
	
	class TitulosDetalhesAdapterViewHolder : Java.Lang.Object
    {
        public TextView txtEmissao { get; set; }

        public TextView txtCodigoLoja { get; set; }
        public TextView txtCodigo { get; set; }
        public TextView txtTotal { get; set; }
        public TextView txtObservacao { get; set; }
        public TextView txtVencimento { get; set; }
        public ImageView imgCliente { get; set; }
        public LinearLayout linearLayout { get; set; }
        public ImageView imageViewMenu { get; set; }
        public PopupMenu popup { get; set; }
    }
}
