/*
 * Fills one list row per Cliente, showing code, city, name, razao and visit day, and colors each
 * row by whether the client's listTitulos is empty. Each row has a menu image that opens a
 * PopupMenu. Tapping it stores the tapped client in the shared row field, and OnMenuItemClick then
 * uses that field to open a detail dialog or start an activity for the client's titulos. Every
 * GetView call also overwrites row, so the tap handler re-reads the client from position just
 * before the menu opens.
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


namespace PDVMobile.Adapters
{
    class ClientesDiaVisitaAdapter : BaseAdapter, PopupMenu.IOnMenuItemClickListener
    {
        /// <summary>
        /// Stored by reference, not copied, so changes the caller makes to the list appear once the
        /// list is redrawn; positions index straight into it.
        /// </summary>
        private readonly List<Cliente> dataSet;
        Context context;
        /// <summary>
        /// Client the menu actions act on. GetView writes it for every bound row, and the menu tap
        /// handler writes it for the tapped one.
        /// </summary>
        Cliente row;

        public ClientesDiaVisitaAdapter(Context context, List<Cliente> dataSet) : base()
        {
            this.context = context;
            this.dataSet = dataSet;
        }

        public Cliente find(int position)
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
            ClientesDiaVisitaAdapterViewHolder holder = null;
            row = dataSet[position];

            if (holder == null)
            {
                // Builds the row layout and its holder, including a PopupMenu anchored on the menu
                // image with cliente_visita_popup_menu loaded into it, then keeps the holder in
                // view.Tag.
                holder = new ClientesDiaVisitaAdapterViewHolder();
                var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
                view = inflater.Inflate(Resource.Layout.row_item_clientes_dia_visita, parent, false);
                holder.linearLayout = view.FindViewById<LinearLayout>(Resource.Id.linearBackgruond);
                holder.txtNome = view.FindViewById<TextView>(Resource.Id.txtNome);
                holder.txtDia = view.FindViewById<TextView>(Resource.Id.txtDia);
                holder.txtCodigo = view.FindViewById<TextView>(Resource.Id.txtCodigo);
                holder.txtCidade = view.FindViewById<TextView>(Resource.Id.txtCidade);
                holder.txtRazao = view.FindViewById<TextView>(Resource.Id.txtRazao);
                holder.imageViewMenu = view.FindViewById<ImageView>(Resource.Id.imageViewMenu);
                holder.popup = new PopupMenu(context, holder.imageViewMenu);
                MenuInflater inflate = holder.popup.MenuInflater;
                inflate.Inflate(Resource.Menu.cliente_visita_popup_menu, holder.popup.Menu);
                view.Tag = holder;
            }
            else
            {
                holder = view.Tag as ClientesDiaVisitaAdapterViewHolder;
            }

            // Captures position rather than row because row keeps changing as other rows are
            // bound: tapping item 3 after rows 0 to 9 were drawn still sets row to dataSet[3]
            // before the menu opens.
            holder.imageViewMenu.Click += (o, e) =>
            {
                row = find(position);
                showMenu(holder.popup);
            };

            // A client with any entries in listTitulos, for example two, gets soft_red; an empty
            // list gives soft_green. A null listTitulos throws here.
            if (row.listTitulos.Count > 0)
                holder.linearLayout.SetBackgroundResource(Resource.Color.soft_red);
            else
                holder.linearLayout.SetBackgroundResource(Resource.Color.soft_green);

            holder.txtCodigo.Text = Convert.ToString(row.codigo);
            holder.txtCidade.Text = row.cidade;
            holder.txtNome.Text = row.nome;
            holder.txtRazao.Text = row.razao;
            holder.txtDia.Text = row.diaParaVisita.ToString();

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

        /// <summary>
        /// Registers this adapter as the listener on each open, so OnMenuItemClick receives the
        /// choice and reads the row set by the tap.
        /// </summary>
        void showMenu(PopupMenu popup)
        {
            popup.SetOnMenuItemClickListener(this);
            popup.Show();
        }

        /// <summary>
        /// Returns true for the two handled items so the menu treats the click as consumed, and
        /// false for anything else; both branches act on the row from the last tap.
        /// </summary>
        public bool OnMenuItemClick(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.masterDetalhe:
                    new AlertDialogs.DialogMasterDetalhes(context)
                        .Show(row);
                    return true;

                case Resource.Id.titulos:
                    // Passes the client's codigo and nome as extras under CODIGO_CLIENTE and
                    // NOME_CLIENTE, and the started activity must read them under the same keys.
                    var intent = new Intent(context, typeof(Activitys.TitulosDetalhesListAcitivity));
                    intent.PutExtra("CODIGO_CLIENTE", row.codigo);
                    intent.PutExtra("NOME_CLIENTE", row.nome);
                    context.StartActivity(intent);
                    return true;

                default:
                    return false;
            }
        }

    }
}
