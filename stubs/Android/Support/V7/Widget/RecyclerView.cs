// Stand-in for Android.Support.V7.Widget.RecyclerView, its Adapter, ViewHolder and layout managers (Android Support v7
// RecyclerView): rows are made with the adapter's OnCreateViewHolder (by view type) and filled with OnBindViewHolder
// when the adapter is set or its data changes; the host prints the rows and "item ID N" clicks row N's item view.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V7.Widget
{
    public class RecyclerView : ViewGroup, AndroidStub.Host.IItemView
    {
        public const int NoPosition = -1;
        public const long NoId = -1;
        public const int Vertical = 1, Horizontal = 0;

        readonly List<ViewHolder> holders = new List<ViewHolder>();
        Adapter adapter;

        public RecyclerView(Context context) : base(context) { }
        public RecyclerView(Context context, IAttributeSet attrs) : this(context) { }

        public LayoutManager GetLayoutManager() => layoutManager;
        public void SetLayoutManager(LayoutManager layout) { layoutManager = layout; }
        LayoutManager layoutManager;
        public bool HasFixedSize { get; set; }
        public void SetHasFixedSize(bool hasFixedSize) => HasFixedSize = hasFixedSize;

        public Adapter GetAdapter() => adapter;
        public void SetAdapter(Adapter a)
        {
            if (adapter != null) adapter.observers.Remove(this);
            adapter = a;
            if (adapter != null) adapter.observers.Add(this);
            holders.Clear();    // a new adapter gets fresh holders, as Android does
            Rebuild();
        }

        public ViewHolder FindViewHolderForAdapterPosition(int position) => position >= 0 && position < holders.Count ? holders[position] : null;

        /// <summary>Makes and binds one holder per item (holders of the same view type are reused by position).</summary>
        internal void Rebuild()
        {
            // Every item gets a bound row, not only those on screen, and the layout manager is
            // never consulted, so rows appear even with none set. Android binds only the visible
            // rows and lays out nothing without a layout manager.
            var old = new List<ViewHolder>(holders);
            holders.Clear();
            RemoveAllViews();
            if (adapter == null) return;
            for (int i = 0; i < adapter.ItemCount; i++)
            {
                int type = adapter.GetItemViewType(i);
                var h = i < old.Count && old[i].ItemViewType == type ? old[i] : adapter.OnCreateViewHolder(this, type);
                if (h == null) throw new InvalidOperationException("OnCreateViewHolder returned null");
                h.ItemViewType = type; h.owner = this;
                h.ItemId = adapter.HasStableIds ? adapter.GetItemId(i) : NoId;
                holders.Add(h);
                AddView(h.ItemView);
                h.position = i;
                adapter.OnBindViewHolder(h, i);
            }
        }

        internal void RebindItem(int position)
        {
            if (position < 0 || position >= holders.Count) { Rebuild(); return; }
            adapter.OnBindViewHolder(holders[position], position);
        }

        void AndroidStub.Host.IItemView.PerformItem(int position, bool longClick)
        {
            var h = FindViewHolderForAdapterPosition(position) ?? throw new ArgumentOutOfRangeException(nameof(position), "no row " + position);
            if (longClick) h.ItemView.PerformLongClick(); else h.ItemView.PerformClick();
        }

        protected internal override IEnumerable<Android.Views.View> DescribeChildren()
        {
            for (int i = 0; i < holders.Count; i++) yield return new AndroidStub.Host.RowMarker(i, holders[i].ItemView);
        }

        protected internal override string DescribeState() => holders.Count + " rows";
        internal override bool SavesChildren => false;

        public abstract class Adapter : Java.Lang.Object
        {
            internal readonly List<RecyclerView> observers = new List<RecyclerView>();
            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual int GetItemViewType(int position) => 0;
            public virtual long GetItemId(int position) => NoId;
            /// <summary>
            /// This is a plain property here. Android throws when stable IDs are changed while the
            /// adapter has registered observers, but this stub allows the change at any time.
            /// </summary>
            public bool HasStableIds { get; set; }
            public void NotifyDataSetChanged() { foreach (var r in observers.ToArray()) r.Rebuild(); }
            public void NotifyItemChanged(int position) { foreach (var r in observers.ToArray()) r.RebindItem(position); }
            public void NotifyItemInserted(int position) => NotifyDataSetChanged();
            public void NotifyItemRemoved(int position) => NotifyDataSetChanged();
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            internal RecyclerView owner;
            internal int position = NoPosition;
            protected ViewHolder(Android.Views.View itemView) { ItemView = itemView ?? throw new ArgumentException("itemView may not be null"); }
            public Android.Views.View ItemView { get; }
            public int ItemViewType { get; internal set; }
            public long ItemId { get; internal set; } = NoId;
            public int AdapterPosition => owner == null ? NoPosition : position;
            public int LayoutPosition => AdapterPosition;
        }

        public abstract class LayoutManager : Java.Lang.Object { }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public LinearLayoutManager(Context context) : this(context, RecyclerView.Vertical, false) { }
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { Orientation = orientation; ReverseLayout = reverseLayout; }
        public int Orientation { get; set; }
        public bool ReverseLayout { get; set; }
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) : base(context) { SpanCount = spanCount; }
        public GridLayoutManager(Context context, int spanCount, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout) { SpanCount = spanCount; }
        public int SpanCount { get; set; }
    }
}
