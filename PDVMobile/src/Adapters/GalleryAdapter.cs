/*
 * Shows media records as cards in a RecyclerView, loading each image or video frame with Glide
 * from a device path or from an address that aws builds from the record's url. Each bind replaces
 * the card's menu and card click handlers. The menu handler stores the tapped record in the shared
 * row field before opening the popup, and the adapter itself receives the popup's item clicks.
 * Choosing delete asks for confirmation, then deletes through the DAO, calls aws.Delete with the
 * url, drops the record from dataSet and refreshes. Tapping a card opens ViewImageVideoActivity
 * with the record as JSON.
 */
using Android.App;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Support.V4.Widget;
using ForcaDeVendas.Dominio.GenericDao;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using Android.Widget;
using Newtonsoft.Json;
using PDVMobile.Utils;
using Bumptech.Glide.Request;
using Bumptech.Glide.Request.Target;
using Bumptech.Glide.Load.Engine;
using Bumptech.Glide.Load;
using Bumptech.Glide;
using Android.Support.Design.Widget;

namespace PDVMobile.Adapters
{
    /// <summary>
    /// Binds SolnonexMedia items to gallery cards. The adapter also listens to every card's popup menu,
    /// so one handler serves all rows.
    /// </summary>
    public class GalleryAdapter : RecyclerView.Adapter, Android.Support.V7.Widget.PopupMenu.IOnMenuItemClickListener
    {
        /// <summary>
        /// Holds one card's views and the handlers last attached to them, so a rebind can detach
        /// the old handler before adding a new one; the popup menu is built once per holder and
        /// reused across rebinds.
        /// </summary>
        public class GalleryViewHolder : RecyclerView.ViewHolder
        {
            public TextView title;
            public ImageView img;
            public ProgressBar progressBar;
            public ImageView imageViewMenu;
            public Android.Support.V7.Widget.PopupMenu popup;
            public LinearLayout linearLayout;
            public FrameLayout frameLayout;
            /// <summary>
            /// Kept so OnBindViewHolder can unsubscribe the previous delegate; without it a
            /// recycled card would fire one handler for every past binding.
            /// </summary>
            public EventHandler menuClick;
            public EventHandler cardClick;

            public GalleryViewHolder(View view) : base(view)
            {
                title = view.FindViewById<TextView>(Resource.Id.txtTitleListAccount);
                img = view.FindViewById<ImageView>(Resource.Id.imgItemGallery);
                progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);
                imageViewMenu = view.FindViewById<ImageView>(Resource.Id.imageviewMenu);
                linearLayout = view.FindViewById<LinearLayout>(Resource.Id.linearLayoutContainerViewGallery);

                frameLayout = view.FindViewById<FrameLayout>(Resource.Id.frameLayoutGallery);

                // The popup is anchored to the menu icon and its menu is inflated once here, so
                // showing it later needs no inflation.
                popup = new Android.Support.V7.Widget.PopupMenu(view.Context, imageViewMenu);
                var inflater = popup.MenuInflater;
                inflater.Inflate(Resource.Menu.menu_list_gallery, popup.Menu);
            }
        }

        /// <summary>
        /// Hides the card's spinner when Glide finishes, whether the load failed or succeeded;
        /// returning false in both callbacks lets Glide continue its default handling, so the
        /// target still receives the placeholder or the loaded image.
        /// </summary>
        public class RequestListener : Java.Lang.Object, IRequestListener
        {
            ProgressBar progressBar;
            public RequestListener(ProgressBar progressBar)
            {
                this.progressBar = progressBar;
            }
            public bool OnLoadFailed(GlideException p0, Java.Lang.Object p1, ITarget p2, bool p3)
            {
                progressBar.Visibility = ViewStates.Gone;
                return false;
            }
            public bool OnResourceReady(Java.Lang.Object p0, Java.Lang.Object p1, ITarget p2, DataSource p3, bool p4)
            {
                progressBar.Visibility = ViewStates.Gone;
                return false;
            }
        }

        Context context;
        List<SolnonexMedia> dataSet;
        TelvarenAmazonS3 aws;
        /// <summary>
        /// Record the popup menu acts on, set in the menu click handler just before the popup shows
        /// and read by deleteRow; OnBindViewHolder also overwrites it, so only the value set at
        /// menu click time is meaningful.
        /// </summary>
        SolnonexMedia row;
        public GalleryAdapter(Context context, List<SolnonexMedia> dataSet)
        {
            this.context = context;
            this.dataSet = dataSet;
            aws = new TelvarenAmazonS3("sellevo.pdvmobile");
        }

        public override int ItemCount
        {
            get
            {
                return dataSet.Count;
            }
        }

        /// <summary>
        /// Indexes dataSet directly, so an out-of-range position throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public SolnonexMedia GetItemI(int position)
        {
            return dataSet[position];
        }

        /// <summary>
        /// Defers to the base adapter, which returns RecyclerView.NoId unless stable ids are
        /// enabled.
        /// </summary>
        public override long GetItemId(int position)
        {
            return base.GetItemId(position);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            var holder = viewHolder as GalleryViewHolder;

            row = dataSet[position];

            holder.title.Text = row.nome;

            holder.img.SetScaleType(ImageView.ScaleType.CenterCrop);

            // A null or empty url means the file exists only on the device, so its local path is
            // loaded; otherwise the url goes through aws.GetUrlFileAutorization and Glide loads
            // the result. Example: url null and pathDevice "/storage/a.jpg" loads that local path.
            string path = string.IsNullOrEmpty(row.url) ? row.pathDevice : aws.GetUrlFileAutorization(row.url);


            // The file type is judged from pathDevice even when the image comes from the url, or
            // from the url when there is no pathDevice. Video is loaded as a bitmap so a still frame serves as
            // the thumbnail.
            holder.frameLayout.Visibility = ViewStates.Visible;
            // Both views are reset to visible first because a recycled holder may come from a card
            // where an earlier branch hid them.
            holder.title.Visibility = ViewStates.Visible;
            // Only pathDevice is tested for ".mp4", so a record without a pathDevice never takes
            // this branch; Contains matches the text anywhere in the path.
            if (row.pathDevice?.Contains(".mp4") == true)
            {
                Glide.With(context)
                .AsBitmap()
                .FitCenter()
                .Load(path)
                .Placeholder(Resource.Mipmap.file)
                .Listener(new RequestListener(holder.progressBar))
                .SetDiskCacheStrategy(DiskCacheStrategy.All)
                .Into(holder.img);

                holder.title.Visibility = ViewStates.Gone;
            }
            else if ((row.pathDevice ?? row.url ?? string.Empty).Contains(".png") || (row.pathDevice ?? row.url ?? string.Empty).Contains(".jpg"))
            {
                Glide.With(holder.img)
                    .Load(path)
                    .CenterCrop()
                    .FitCenter()
                    .Placeholder(Resource.Mipmap.file)
                   .Listener(new RequestListener(holder.progressBar))
                   .SetDiskCacheStrategy(DiskCacheStrategy.All)
                   .Into(holder.img);

                holder.title.Visibility = ViewStates.Gone;
            }
            else
            {
                // For any other file type the image frame is hidden and only the title remains.
                holder.frameLayout.Visibility = ViewStates.Gone;
            }

            // Removing the old delegate before adding the new one leaves exactly one click handler
            // per card after recycling.
            if (holder.menuClick != null)
                holder.imageViewMenu.Click -= holder.menuClick;
            // Sets row at click time because later bindings have overwritten it since this card
            // was bound; deleteRow depends on this value.
            holder.menuClick = (o, e) => {
                row = dataSet[position];
                showMenu(holder.popup);
            };
            holder.imageViewMenu.Click += holder.menuClick;

            if (holder.cardClick != null)
                holder.linearLayout.Click -= holder.cardClick;
            holder.cardClick = (o, e) =>
            {
                var intent = new Intent(context, typeof(Activitys.ViewImageVideoActivity));
                // The viewer activity gets the record serialized to JSON under the key "json".
                intent.PutExtra("json", JsonConvert.SerializeObject(dataSet[position]));
                context.StartActivity(intent);
            };
            holder.linearLayout.Click += holder.cardClick;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup viewGroup, int viewType)
        {
            var itemView = LayoutInflater.From(viewGroup.Context).Inflate(Resource.Layout.item_gallery, viewGroup, false);
            return new GalleryViewHolder(itemView);
        }

        private void showMenu(Android.Support.V7.Widget.PopupMenu popup)
        {
            // The adapter registers itself each time, so OnMenuItemClick serves whichever card's
            // popup is open.
            popup.SetOnMenuItemClickListener(this);
            popup.Show();
        }

        /// <summary>
        /// Only the delete item is handled; returning false for others leaves the click unconsumed.
        /// </summary>
        public bool OnMenuItemClick(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.delete:
                    deleteRow();
                    return true;
                default:
                    return false;
            }
        }

        private void deleteRow()
        {
            // Copies row into a local when the dialog is built, so the confirmed delete targets
            // the record whose menu was opened even if row changes while the dialog is open.
            var alvo = row;
            var builder = new AlertDialog.Builder(context);

            builder.SetTitle("Confirme");
            builder.SetCancelable(false);
            // Cancel only closes the dialog; with SetCancelable(false), back or outside taps don't
            // dismiss it, so one of the two buttons must be chosen.
            builder.SetNegativeButton("Cancelar", delegate (object senderAlert, DialogClickEventArgs args)
            {
                return;
            });

            builder.SetPositiveButton("Ok", async (c, e) =>
            {
                // The steps run in order: database delete, then aws.Delete, then list removal and
                // refresh. If any step throws, the later steps are skipped and the message appears
                // in an error dialog; the DAO is disposed either way.
                using(SolnonexMediaDao dao = new SolnonexMediaDao(Configuracoes.modoOffLine))
                {
                    try
                    {
                        await dao.DeleteAsync(alvo);

                        aws.Delete(alvo.url);

                        dataSet.Remove(alvo);

                        // Rebinding every card also recaptures the positions used by the click
                        // handlers after the removal.
                        NotifyDataSetChanged();
                    }
                    catch(Exception ex)
                    {
                        AlertDialogUtil.error(context, ex.Message);
                    }
                }
            });

            builder.Show();
        }
    }
}
