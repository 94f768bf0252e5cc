// Stand-in for Android.Widget.AdapterView, AbsListView, ListView, GridView, AbsSpinner and Spinner
// (Mono.Android): rows are made through the adapter's GetView and kept until the data set changes;
// item clicks and selections raise the adapter view's events.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Database;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public abstract class AdapterView : ViewGroup, AndroidStub.Host.IItemView
    {
        public const int InvalidPosition = -1;
        List<View> rows;
        IAdapter observed;
        readonly Observer observer;
        /// <summary>Rows the host prints of a list (at most; "item" reaches any row).</summary>
        public static int PrintedRows = 50;

        protected AdapterView(Context context) : base(context) { observer = new Observer(this); }
        protected AdapterView(Context context, IAttributeSet attrs) : this(context) { }

        internal abstract IAdapter RawAdapter { get; }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        public event EventHandler<NothingSelectedEventArgs> NothingSelected;

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; } public View View { get; } public int Position { get; } public long Id { get; }
        }
        public class ItemLongClickEventArgs : ItemClickEventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) : base(parent, view, position, id) { Handled = handled; }
            public bool Handled { get; set; }
        }
        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id) { }
        }
        public class NothingSelectedEventArgs : EventArgs
        {
            public NothingSelectedEventArgs(AdapterView parent) { Parent = parent; }
            public AdapterView Parent { get; }
        }

        public int Count => RawAdapter?.Count ?? 0;
        public Java.Lang.Object GetItemAtPosition(int position) => RawAdapter == null || position < 0 || position >= Count ? null : RawAdapter.GetItem(position);
        /// <summary>
        /// Without an adapter this stub gives -1, and it hands a negative position on to the
        /// adapter, while Android gives INVALID_ROW_ID (Long.MIN_VALUE) for a missing adapter or a
        /// negative position.
        /// </summary>
        public long GetItemIdAtPosition(int position) => RawAdapter?.GetItemId(position) ?? -1;
        public int SelectedItemPosition { get; protected set; } = InvalidPosition;
        public Java.Lang.Object SelectedItem => GetItemAtPosition(SelectedItemPosition);
        public virtual void SetSelection(int position) => SelectedItemPosition = position;
        public View EmptyView { get; set; }

        internal void AdapterChanged()
        {
            if (observed != RawAdapter) { observed?.UnregisterDataSetObserver(observer); observed = RawAdapter; observed?.RegisterDataSetObserver(observer); }
            DataChanged();
        }

        internal virtual void DataChanged() => fresh.Clear();
        readonly HashSet<int> fresh = new HashSet<int>();

        /// <summary>The row view at a position, made through the adapter (the old row is handed back as convertView).</summary>
        public View GetRow(int position)
        {
            var a = RawAdapter;
            if (a == null || position < 0 || position >= a.Count) throw new ArgumentOutOfRangeException(nameof(position), "no row " + position + " (" + Count + " rows)");
            rows ??= new List<View>();
            while (rows.Count > a.Count) { var last = rows[rows.Count - 1]; if (last != null) base.RemoveView(last); rows.RemoveAt(rows.Count - 1); }
            while (rows.Count <= position) rows.Add(null);
            if (!fresh.Contains(position))
            {
                var old = rows[position];
                var v = a.GetView(position, old, this);
                if (old != null && old != v) base.RemoveView(old);
                rows[position] = v;
                fresh.Add(position);
                if (v != null && v.Parent != this) base.AddView(v, -1);
            }
            return rows[position];
        }

        internal void SetEntries(string[] entries) => SetAdapterFromEntries(new ArrayAdapter<string>(Context, Android.Resource.Layout.SimpleListItem1, entries));
        internal virtual void SetAdapterFromEntries(ArrayAdapter<string> a) { }

        public bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null) return false;
            ItemClick(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        protected void RaiseItemSelected(int position)
        {
            if (position == InvalidPosition) NothingSelected?.Invoke(this, new NothingSelectedEventArgs(this));
            else ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, Count > 0 ? GetRow(position) : null, position, GetItemIdAtPosition(position)));
        }

        /// <summary>The host's "item ID N": a click on row N (a spinner selects it instead).</summary>
        public virtual void PerformItem(int position, bool longClick)
        {
            var row = GetRow(position);
            if (RawAdapter is IListAdapter la && !la.IsEnabled(position)) throw new InvalidOperationException("row " + position + " is disabled");
            if (longClick)
            {
                var e = new ItemLongClickEventArgs(true, this, row, position, GetItemIdAtPosition(position));
                ItemLongClick?.Invoke(this, e);
            }
            else PerformItemClick(row, position, GetItemIdAtPosition(position));
        }

        protected internal override IEnumerable<View> DescribeChildren()
        {
            var n = Math.Min(Count, PrintedRows);
            for (int i = 0; i < n; i++) yield return new AndroidStub.Host.RowMarker(i, GetRow(i));
            if (Count > n) yield return new AndroidStub.Host.RowMarker(-1, null, "... " + (Count - n) + " more rows");
        }

        protected internal override string DescribeState() => Count + " rows";

        protected internal override View FindViewTraversal(int id)
        {
            if (id == Id) return this;
            for (int i = 0; i < Math.Min(Count, PrintedRows); i++) { var v = GetRow(i)?.FindViewTraversal(id); if (v != null) return v; }
            return null;
        }

        public override void AddView(View child) => throw new NotSupportedException("addView(View) is not supported in AdapterView");
        internal override bool SavesChildren => false;

        sealed class Observer : DataSetObserver
        {
            readonly AdapterView view;
            public Observer(AdapterView v) { view = v; }
            public override void OnChanged() => view.DataChanged();
            public override void OnInvalidated() => view.DataChanged();
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        T adapter;
        protected AdapterView(Context context) : base(context) { }
        public virtual T Adapter { get => adapter; set { adapter = value; AdapterChanged(); } }
        internal override IAdapter RawAdapter => adapter;
    }

    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        protected AbsListView(Context context) : base(context) { }
        public event EventHandler<ScrollEventArgs> Scroll;
        public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;
        public class ScrollEventArgs : EventArgs
        {
            public ScrollEventArgs(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount) { View = view; FirstVisibleItem = firstVisibleItem; VisibleItemCount = visibleItemCount; TotalItemCount = totalItemCount; }
            public AbsListView View { get; } public int FirstVisibleItem { get; } public int VisibleItemCount { get; } public int TotalItemCount { get; }
        }
        public class ScrollStateChangedEventArgs : EventArgs { public int ScrollState { get; set; } }
        public ChoiceMode ChoiceMode { get; set; }
        public bool FastScrollEnabled { get; set; }
        /// <summary>
        /// An empty body: Android scrolls the list smoothly to the position, while this stub leaves
        /// the list where it is.
        /// </summary>
        public void SmoothScrollToPosition(int position) { }
        public bool IsItemChecked(int position) => checkedItems.Contains(position);
        /// <summary>
        /// This stub records the check in every choice mode, while Android ignores setItemChecked
        /// when the choice mode is None.
        /// </summary>
        public void SetItemChecked(int position, bool value) { if (value) { if (ChoiceMode == ChoiceMode.Single) checkedItems.Clear(); checkedItems.Add(position); } else checkedItems.Remove(position); }
        /// <summary>
        /// In every choice mode this stub gives the lowest checked position, while Android gives
        /// one only in Single mode and InvalidPosition otherwise.
        /// </summary>
        public int CheckedItemPosition => checkedItems.Count == 0 ? InvalidPosition : checkedItems.Min();
        readonly HashSet<int> checkedItems = new HashSet<int>();

        internal override void DataChanged()
        {
            base.DataChanged();
            var n = Count;
            AndroidStub.UiLoop.Post(() => Scroll?.Invoke(this, new ScrollEventArgs(this, 0, Math.Min(n, PrintedRows), n)));
        }

        internal override void SetAdapterFromEntries(ArrayAdapter<string> a) => Adapter = a;

        public override void PerformItem(int position, bool longClick)
        {
            if (!longClick && ChoiceMode != ChoiceMode.None) SetItemChecked(position, ChoiceMode == ChoiceMode.Single || !IsItemChecked(position));
            base.PerformItem(position, longClick);
        }
    }

    public enum ChoiceMode { None = 0, Single = 1, Multiple = 2 }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }
        /// <summary>
        /// The attributes are ignored here, unlike Android, which applies the ones set in the
        /// layout XML.
        /// </summary>
        public ListView(Context context, IAttributeSet attrs) : base(context) { }
        public int DividerHeight { get; set; }
        /// <summary>
        /// An empty body: Android adds the view as a row above the items, while this stub adds
        /// nothing.
        /// </summary>
        public void AddHeaderView(View v) { }
        /// <summary>
        /// An empty body: Android adds the view as a row below the items, while this stub adds
        /// nothing.
        /// </summary>
        public void AddFooterView(View v) { }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context) { }
        public GridView(Context context, IAttributeSet attrs) : base(context) { }
        public int NumColumns { get; set; } = 1;
        public void SetNumColumns(int n) => NumColumns = n;
    }

    public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        protected AbsSpinner(Context context) : base(context) { }

        public override ISpinnerAdapter Adapter
        {
            get => base.Adapter;
            set
            {
                SelectedItemPosition = InvalidPosition;
                base.Adapter = value;   // selects row 0 (DataChanged)
            }
        }

        internal override void SetAdapterFromEntries(ArrayAdapter<string> a) => Adapter = a;

        /// <summary>Selects a position; ItemSelected follows on the UI loop when it changed (as Android does after layout).</summary>
        public override void SetSelection(int position)
        {
            if (position == SelectedItemPosition) return;
            if (position < 0 || position >= Count) return;
            SelectedItemPosition = position;
            AndroidStub.UiLoop.Post(() => { if (SelectedItemPosition == position) RaiseItemSelected(position); });
        }
        public void SetSelection(int position, bool animate) => SetSelection(position);
        protected internal override object SaveState() => SelectedItemPosition;
        protected internal override void RestoreState(object state) => SetSelection((int)state);

        internal override void DataChanged()
        {
            base.DataChanged();
            if (SelectedItemPosition >= Count) { SelectedItemPosition = InvalidPosition; if (Count > 0) SetSelection(Count - 1); }
            else if (SelectedItemPosition == InvalidPosition && Count > 0) SetSelection(0);
        }

        public override void PerformItem(int position, bool longClick)
        {
            if (position < 0 || position >= Count) throw new ArgumentOutOfRangeException(nameof(position), "no item " + position + " (" + Count + " items)");
            SetSelection(position);
        }

        /// <summary>A spinner prints its selected row, then its items' texts.</summary>
        protected internal override IEnumerable<View> DescribeChildren()
        {
            if (SelectedItemPosition != InvalidPosition) yield return new AndroidStub.Host.RowMarker(SelectedItemPosition, GetRow(SelectedItemPosition), "selected " + SelectedItemPosition);
        }

        protected internal override string DescribeState()
            => Count + " items: " + string.Join(" | ", Enumerable.Range(0, Math.Min(Count, PrintedRows)).Select(i => GetItemAtPosition(i)?.ToString()));

        protected internal override View FindViewTraversal(int id) => id == Id ? this : null;
    }

    public class Spinner : AbsSpinner
    {
        public Spinner(Context context) : base(context) { }
        public Spinner(Context context, IAttributeSet attrs) : base(context) { }
        public string Prompt { get; set; }
    }
}
