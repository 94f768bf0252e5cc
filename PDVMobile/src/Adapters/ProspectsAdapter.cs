/*
 * Lists prospects and lets the user search for them, delete them or find them on a map. Two list
 * fields start as the same list: dataSet is what is displayed, and dataSetTemp is the full set
 * that filterShearc searches. Filtering points dataSet at a list of matches or back at the full
 * set. A tap on a row's menu image records that prospect in the shared row field. OnMenuItemClick
 * then either confirms a delete, which removes the prospect's photos, its record and its list
 * entries, or opens a maps intent for its address.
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
using Android.App;
using Android.Net;
using ForcaDeVendas.Dominio.GenericDao;
using ForcaDeVendas.Dominio.Helpers;

namespace PDVMobile.Adapters
{
    class ProspectsAdapter : BaseAdapter, PopupMenu.IOnMenuItemClickListener
    {
        private List<Prospect> dataSet = new List<Prospect>();
        /// <summary>
        /// Full set that every filter starts from; dataSet is either this same list or a filtered
        /// copy of it.
        /// </summary>
        private List<Prospect> dataSetTemp = new List<Prospect>();
        Context context;
        /// <summary>
        /// Prospect the menu actions target; the tap handler sets it before the menu opens.
        /// </summary>
        Prospect row;

        public ProspectsAdapter(Context context, List<Prospect> dataSet) : base()
        {
            this.context = context;
            this.dataSet = dataSet;
            this.dataSetTemp = dataSet;
        }

        public Prospect find(int position)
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
            ClientesAdapterViewHolder holder = null;
            // Binds from a local, so the shared row field keeps the last tapped prospect while
            // other rows are drawn.
            Prospect prospect = dataSet[position];

            if (holder == null)
            {
                holder = new ClientesAdapterViewHolder();
                var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
                view = inflater.Inflate(Resource.Layout.row_item_cliente, parent, false);
                holder.linearLayout = view.FindViewById<LinearLayout>(Resource.Id.linearBackgruond);
                holder.txtNome = view.FindViewById<TextView>(Resource.Id.txtNome);
                holder.txtCodigo = view.FindViewById<TextView>(Resource.Id.txtCodigo);
                holder.txtCidade = view.FindViewById<TextView>(Resource.Id.txtCidade);
                holder.txtRazao = view.FindViewById<TextView>(Resource.Id.txtRazao);
                holder.imageViewMenu = view.FindViewById<ImageView>(Resource.Id.imageViewMenu);
                holder.popup = new PopupMenu(context, holder.imageViewMenu);
                MenuInflater inflate = holder.popup.MenuInflater;
                inflate.Inflate(Resource.Menu.prospect_popup_menu, holder.popup.Menu);
                view.Tag = holder;
            }
            else
            {
                holder = view.Tag as ClientesAdapterViewHolder;
            }

            // Captures position and looks the prospect up with find at tap time, so row points at
            // the prospect that was tapped.
            holder.imageViewMenu.Click += (o, e) =>
            {
                row = find(position);
                showMenu(holder.popup);
            };

            // The code cell shows id, while filterShearc matches numeric filters against codigo.
            holder.txtCodigo.Text = Convert.ToString(prospect.id);
            holder.txtCidade.Text = prospect.cidade;
            holder.txtNome.Text = prospect.nome;
            holder.txtRazao.Text = prospect.razao;
            return view;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            throw new NotImplementedException();
        }

        public override int Count
        {
            get
            {
                return dataSet.Count();
            }
        }

        void showMenu(PopupMenu popup)
        {
            popup.SetOnMenuItemClickListener(this);
            popup.Menu.FindItem(Resource.Id.cadastrarMapa).SetVisible(true);
            popup.Show();
        }

        public bool OnMenuItemClick(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.removeProspect:
                    deleteRow();
                    return true;
                case Resource.Id.cadastrarMapa:
                    // Puts address, city and state into a geo query: endereco "Rua A, 10", cidade
                    // "Lins" and estado "SP" give geo:0,0?q=Rua A, 10, Lins - SP. SetPackage
                    // limits the intent to that maps app, so StartActivity throws if no activity
                    // in it can handle the intent.
                    var uri = Android.Net.Uri.Parse($"geo:0,0?q={row.endereco}, {row.cidade} - {row.estado}");
                    Intent mapIntent = new Intent(Intent.ActionView, uri);
                    mapIntent.SetPackage("com.google.android.apps.maps");
                    context.StartActivity(mapIntent);
                    return true;
                default:
                    return false;
            }
        }

        void deleteRow()
        {
            // The dialog cannot be dismissed except through its buttons; Cancelar does nothing,
            // and Ok runs the deletion asynchronously.
            var dialog = new AlertDialog.Builder(context);
            dialog.SetTitle("Confirme");
            dialog.SetCancelable(false);
            dialog.SetNegativeButton("Cancelar", (senderAlert, args) => { });
            dialog.SetPositiveButton("Ok", async (c, e) =>
            {
                try
                {
                    NsysAmazonS3 aws = new NsysAmazonS3("sellevo.pdvmobile");
                    using (ProspectDao daoProspect = new ProspectDao(Configuracoes.modoOffLine))
                    {
                        using (SolnonexMediaDao daoMedia = new SolnonexMediaDao(Configuracoes.modoOffLine))
                        {
                            // First deletes each photo linked to the prospect's idGuid, from the
                            // DAO and then from storage by its url, and only then deletes the
                            // prospect itself.
                            var fotos = await daoMedia.GetListIdGuidTabela(row.idGuid);
                            foreach (var Row in fotos)
                            {
                                await daoMedia.DeleteAsync(Row);
                                aws.Delete(Row.url);
                            }
                        }

                        // The lists change and the view refreshes only after the DAO delete
                        // returns. An exception at any earlier step skips them, and the catch
                        // shows its message instead.
                        await daoProspect.DeleteAsync(row);
                        dataSet.Remove(row);
                        dataSetTemp.Remove(row);
                        NotifyDataSetChanged();
                    }

                    Utils.AlertDialogUtil.success(context, "Removido com sucesso");
                }
                catch (System.Exception ex)
                {
                    Utils.AlertDialogUtil.error(context, ex.Message);
                }
            });
            dialog.Show();
        }

        /// <summary>
        /// If Converters.ToInt32 turns the filter into a positive number, for example 12, only
        /// prospects with codigo 12 are kept. Otherwise, for example "ana", the filter is matched
        /// case-insensitively as a substring of nome, so "Mariana" matches and null names are
        /// skipped. When nothing matches, the full dataSetTemp is shown again instead of an empty
        /// list.
        /// </summary>
        public void filterShearc(string filter)
        {
            try
            {
                var temp = new List<Prospect>();
                int codigo = Converters.ToInt32(filter);
                if (codigo > 0)
                {
                    temp = dataSetTemp
                            .Where(r => r.codigo == codigo)
                            .ToList();
                }
                else
                {
                    temp = dataSetTemp
                            .Where(r => r.nome != null && r.nome.ToUpper().Contains(filter.ToUpper()))
                            .ToList();
                }

                if (temp.Count == 0)
                {
                    dataSet = dataSetTemp;
                }
                else
                {
                    dataSet = temp;
                }
                NotifyDataSetChanged();
            }
            catch (System.Exception ex)
            {
                // Errors only go to the console, and dataSet keeps whatever list it held before
                // the failing step.
                System.Console.WriteLine(ex.Message);
            }
        }
    }
}
