/*
 * Shows a list of BtnHome items as RecyclerView rows, each inflated from the item_home layout and
 * holding one button. OnCreateViewHolder builds a holder that looks up that button once, and
 * OnBindViewHolder gives it a click handler that reports the row's idItem to the hosting activity.
 * The item count comes straight from the list passed to the constructor.
 */
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using PDVMobile.Models;
using ForcaDeVendas.Dominio;
using Android.Content;

namespace PDVMobile.Adapters
{
    /// <summary>
    /// Home screen buttons. A click tells the hosting MainActivity which section to open, using the
    /// item's idItem.
    /// </summary>
    public class HomeRecyclerAdapter : RecyclerView.Adapter
    {
        Context context;
        List<BtnHome> dataSet;

        public HomeRecyclerAdapter(Context context, List<BtnHome> dataSet)
        {
            this.context = context;
            this.dataSet = dataSet;
        }

        /// <summary>
        /// Indexes the list directly, so a position outside 0 to Count - 1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public BtnHome find(int position)
        {
            return this.dataSet[position];
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            HomeRecyclerAdapterViewHolder view = holder as HomeRecyclerAdapterViewHolder;
            // The handler captures this row, so a click reports the idItem of the item bound at
            // this position.
            var row = dataSet[position];

            // The context must be a MainActivity. Any other host throws an InvalidCastException
            // when a button is clicked.
            view.btnHome.Click += (o, e) => {
                ((Activitys.MainActivity)context).ListItemClicked(row.idItem);
            };
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Passing false for attachToRoot uses the parent for layout parameters only, since
            // RecyclerView adds the row itself.
            View itemView = LayoutInflater.From(parent.Context)
                        .Inflate(Resource.Layout.item_home, parent, false);

            HomeRecyclerAdapterViewHolder vh = new HomeRecyclerAdapterViewHolder(itemView);
            return vh;
        }

        public override int ItemCount
        {
            get
            {
                // Read on every call, so it follows changes made to the list the adapter was
                // given.
                return dataSet.Count;
            }
        }
    }

    internal class HomeRecyclerAdapterViewHolder : RecyclerView.ViewHolder
    {
        public Button btnHome { get; set; }

        public HomeRecyclerAdapterViewHolder(View itemView) : base(itemView)
        {
            // Looked up once per holder, so binding a recycled row does not search the view tree
            // again.
            btnHome = itemView.FindViewById<Button>(Resource.Id.btn_home);
        }
    }
}
