/*
 * Binds a list of customers to list rows, colours each row by its open titles and active flag, and
 * gives each row a popup menu that opens details, titles, a maps search or a photo gallery for
 * that customer. GetView inflates the row and fills it from the customer at that position. It also
 * wires the menu icon so that a tap stores that customer in the shared row field before the menu
 * shows, and OnMenuItemClick then reads that field. filterShearc narrows the visible list by code
 * or by name, and the full list is kept in dataSetTemp so each new filter searches everything
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Net;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Fragment = Android.Support.V4.App.Fragment;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.Activitys;
using PDVMobile.AlertDialogs;
using Java.Lang;

namespace PDVMobile.Adapters
{
    class ClientesAdapter : BaseAdapter, PopupMenu.IOnMenuItemClickListener
    {
        Context context;
        /// <summary>
        /// The customer whose menu was opened last. The icon's click handler sets it, and every
        /// case in OnMenuItemClick reads it.
        /// </summary>
        Cliente row;
        List<Cliente> dataSet = new List<Cliente>();
        /// <summary>
        /// The full, unfiltered list. The constructor points both lists at the caller's list, and
        /// filterShearc later replaces only dataSet, never this one.
        /// </summary>
        List<Cliente> dataSetTemp = new List<Cliente>();

        public ClientesAdapter(Context context, List<Cliente> dataSet) : base()
        {
            this.context = context;
            this.dataSet = dataSet;
            this.dataSetTemp = dataSet;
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
            var view = convertView;
            ClientesAdapterViewHolder holder = null;

            // The customer being bound; the colour and texts below read it. The shared field is set
            // only when the menu is opened.
            var row = dataSet[position];

            // holder starts null, so this branch runs on every call. It inflates a new row, looks
            // up its views, builds a popup from popup_edit and tags the view, so the Click handler
            // below is added once to that fresh icon.
            if (holder == null)
            {
                holder = new ClientesAdapterViewHolder();
                var inflater = context.GetSystemService(Context.LayoutInflaterService).JavaCast<LayoutInflater>();
                view = inflater.Inflate(Resource.Layout.cliente_linha, parent, false);
                holder.linearLayout = view.FindViewById<LinearLayout>(Resource.Id.ll_item);
                holder.txtNome = view.FindViewById<TextView>(Resource.Id.txtNome);
                holder.txtCodigo = view.FindViewById<TextView>(Resource.Id.txtCodigo);
                holder.txtCidade = view.FindViewById<TextView>(Resource.Id.txtCidade);
                holder.txtRazao = view.FindViewById<TextView>(Resource.Id.txtRazao);
                holder.imageViewMenu = view.FindViewById<ImageView>(Resource.Id.imageViewMenu);

                holder.popup = new PopupMenu(context, holder.imageViewMenu);
                var menuInflater = holder.popup.MenuInflater;
                menuInflater.Inflate(Resource.Menu.popup_edit, holder.popup.Menu);

                view.Tag = holder;
            }
            else {
                holder = view.Tag as ClientesAdapterViewHolder;
            }

            // The handler captures position, so a tap reads the customer through find from the
            // list as it stands when tapped.
            holder.imageViewMenu.Click += (o, e) => {
                this.row = find(position);
                showMenu(holder.popup);
            };

            // Open titles take priority over the active flag. A customer with one title and ativo
            // == 1 still gets the error border. With no titles, ativo == 1 gives the normal border
            // and any other value gives the inactive border.
            if (row.listTitulos.Count > 0)
                holder.linearLayout.SetBackgroundResource(Resource.Drawable.cliente_error_border);
            else if (row.ativo == 1)
                holder.linearLayout.SetBackgroundResource(Resource.Drawable.cliente_border);
            else
                holder.linearLayout.SetBackgroundResource(Resource.Drawable.cliente_error_border_clienteInativo);

            holder.txtCodigo.Text = Convert.ToString(row.codigo);
            holder.txtCidade.Text = row.cidade;
            holder.txtNome.Text = row.nome;
            holder.txtRazao.Text = row.razao;

            return view;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        /// <summary>
        /// Counts the current list, which may be filtered, so the row count shrinks after a
        /// matching filter.
        /// </summary>
        public override int Count
        {
            get { return dataSet.Count(); }
        }
        private void showMenu(PopupMenu popup)
        {
            popup.SetOnMenuItemClickListener(this);
            popup.Show();
        }

        /// <summary>
        /// Action do menu popup.
        /// </summary>
        /// <param name="item">Item.</param>
        public bool OnMenuItemClick(IMenuItem item)
        {
            // The four handled ids return true so the menu treats the click as consumed, and any
            // other id returns false.
            switch (item.ItemId)
            {
                case Resource.Id.item_detalhar:
                    DialogMasterDetalhes detalhes = new DialogMasterDetalhes(context);
                    detalhes.Show(row);
                    return true;

                case Resource.Id.item_titulos:
                    Intent intentTitulos = new Intent(context, typeof(TitulosDetalhesListAcitivity));
                    intentTitulos.PutExtra("CODIGO_CLIENTE", row.codigo);
                    intentTitulos.PutExtra("NOME_CLIENTE", row.nome);
                    context.StartActivity(intentTitulos);

                    return true;

                case Resource.Id.item_maps:
                    // The geo query is built as "endereco, cidade - estado". SetPackage makes the
                    // Google Maps app the only receiver of the intent.
                    var urimaps = Android.Net.Uri.Parse(string.Format("geo:0,0?q={0}, {1} - {2}", row.endereco, row.cidade, row.estado));
                    var intentmaps = new Intent(Intent.ActionView, urimaps);
                    intentmaps.SetPackage("com.google.android.apps.maps");
                    context.StartActivity(intentmaps);

                    return true;

                case Resource.Id.itFotos:

                    Intent intentGalleria = new Intent(context, typeof(GalleryActivity));
                    intentGalleria.PutExtra("codigoTabela", row.codigo);
                    // The gallery is told which table and key the photos belong to: the class name
                    // of Cliente plus the customer code.
                    intentGalleria.PutExtra("tabelaNome", typeof(Cliente).Name);
                    context.StartActivity(intentGalleria);
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Busca correspondente na tabela selecionada
        /// </summary>
        /// <param name="filter"></param>
        public void filterShearc(string filter)
        {
            try
            {
                List<Cliente> dataSetFilter = new List<Cliente>();
                // If the filter converts to a number above zero, it is read as a customer code, so
                // "42" keeps only code 42. Otherwise the text is matched inside the name ignoring
                // case, so "mar" keeps names containing "MAR", and customers with no name are
                // skipped.
                var codigoFilter = Converters.ToInt32(filter);
                if (codigoFilter > 0)
                    dataSetFilter = dataSetTemp.Where(r => r.codigo == codigoFilter).ToList();
                else
                    dataSetFilter = dataSetTemp.Where(r => r.nome != null && r.nome.ToUpper().Contains(filter.ToUpper())).ToList();

                // A filter with no matches shows the whole list again instead of an empty one.
                if (dataSetFilter.Count == 0)
                    dataSet = dataSetTemp;
                else
                    dataSet = dataSetFilter;

                NotifyDataSetChanged();

            }
            catch (System.Exception e)
            {
                // A failure while matching is only written to the console, and dataSet keeps the
                // list it held before.
                System.Console.WriteLine(e.Message);
            }

        }
    }


    /// <summary>
    /// Holds the looked-up views of one customer row and its popup, and is stored in that row's
    /// Tag.
    /// </summary>
    class ClientesAdapterViewHolder : Java.Lang.Object
    {
        // Your adapter views to re-use

        public TextView txtNome { get; set; }
        public TextView txtCodigo { get; set; }
        public TextView txtRazao { get; set; }
        public TextView txtCidade { get; set; }
        public ImageView imgCliente { get; set; }
        public LinearLayout linearLayout { get; set; }
        public ImageView imageViewMenu { get; set; }

        public PopupMenu popup { get; set; }
    }
}
