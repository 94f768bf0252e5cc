// Stand-in for the Android.Widget adapters (Mono.Android): IAdapter, BaseAdapter(+<T>), ArrayAdapter(+<T>),
// SimpleAdapter and Android.Database.DataSetObserver. Rows are always made by the adapter's own GetView.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;

namespace Android.Database
{
    public abstract class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged() { }
        public virtual void OnInvalidated() { }
    }
}

namespace Android.Widget
{
    using Android.Database;

    public interface IAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
        void RegisterDataSetObserver(DataSetObserver observer);
        void UnregisterDataSetObserver(DataSetObserver observer);
    }

    public interface IListAdapter : IAdapter { bool IsEnabled(int position); }
    public interface ISpinnerAdapter : IAdapter { View GetDropDownView(int position, View convertView, ViewGroup parent); }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        readonly List<DataSetObserver> observers = new List<DataSetObserver>();
        protected BaseAdapter() { }

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
        public virtual bool IsEnabled(int position) => true;
        public virtual bool HasStableIds => false;
        public virtual bool IsEmpty => Count == 0;
        public virtual int ViewTypeCount => 1;
        public virtual int GetItemViewType(int position) => 0;

        /// <summary>
        /// Here an observer can be added twice, and removing one that is absent does nothing, while
        /// Android's BaseAdapter throws IllegalStateException in both cases.
        /// </summary>
        public void RegisterDataSetObserver(DataSetObserver observer) => observers.Add(observer);
        public void UnregisterDataSetObserver(DataSetObserver observer) => observers.Remove(observer);
        public virtual void NotifyDataSetChanged() { foreach (var o in observers.ToArray()) o.OnChanged(); }
        public virtual void NotifyDataSetInvalidated() { foreach (var o in observers.ToArray()) o.OnInvalidated(); }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem(int position) => AndroidStub.Peers.Wrap(this[position]);
    }

    /// <summary>Shows each item's ToString() in the text view of the row layout (android:id/text1 unless named).</summary>
    public class ArrayAdapter : BaseAdapter
    {
        protected readonly Context context;
        readonly int resource, dropDownResource, textViewId;
        readonly IList items;

        public ArrayAdapter(Context context, int textViewResourceId) : this(context, textViewResourceId, 0, new ArrayList()) { }
        public ArrayAdapter(Context context, int textViewResourceId, IList objects) : this(context, textViewResourceId, 0, objects) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList objects)
        {
            this.context = context; this.resource = dropDownResource = resource; textViewId = textViewResourceId; items = objects ?? new ArrayList();
        }

        public Context Context => context;
        public override int Count => items.Count;
        public override Java.Lang.Object GetItem(int position) => AndroidStub.Peers.Wrap(items[position]);
        public override long GetItemId(int position) => position;
        /// <summary>
        /// Android finds the position with indexOf on the list, while this stub also accepts an
        /// item whose ToString text equals the searched item's.
        /// </summary>
        public int GetPosition(Java.Lang.Object item) => items.Cast<object>().ToList().FindIndex(i => Equals(AndroidStub.Peers.Wrap(i), item) || Equals(i?.ToString(), item?.ToString()));
        public void Add(Java.Lang.Object item) { items.Add(item); NotifyDataSetChanged(); }
        public void Clear() { items.Clear(); NotifyDataSetChanged(); }
        int dropDown;
        public void SetDropDownViewResource(int resource) => dropDown = resource;

        public override View GetView(int position, View convertView, ViewGroup parent) => Row(resource, position, convertView, parent);
        public override View GetDropDownView(int position, View convertView, ViewGroup parent) => Row(dropDown != 0 ? dropDown : dropDownResource, position, convertView, parent);

        View Row(int layout, int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? LayoutInflater.From(context).Inflate(layout, parent, false);
            // With no text view id, Android requires the row itself to be a TextView and throws
            // otherwise, while this stub also looks for android:id/text1 inside the row.
            var text = textViewId == 0 ? view as TextView ?? view.FindViewById<TextView>(Android.Resource.Id.Text1) : view.FindViewById<TextView>(textViewId);
            if (text == null) throw new System.InvalidOperationException("ArrayAdapter requires the resource ID to be a TextView");
            text.Text = items[position]?.ToString();
            return view;
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        readonly IList<T> list;
        public ArrayAdapter(Context context, int textViewResourceId) : this(context, textViewResourceId, new List<T>()) { }
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) : base(context, textViewResourceId, 0, (IList)Wrap(objects)) { list = objects; }
        public ArrayAdapter(Context context, int textViewResourceId, T[] objects) : this(context, textViewResourceId, (IList<T>)objects.ToList()) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects) : base(context, resource, textViewResourceId, (IList)Wrap(objects)) { list = objects; }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, T[] objects) : this(context, resource, textViewResourceId, (IList<T>)objects.ToList()) { }
        static IList Wrap(IList<T> l) => l as IList ?? new List<T>(l);
        public T this[int position] => list[position];
        public void Add(T item) { list.Add(item); NotifyDataSetChanged(); }
        public void AddAll(ICollection<T> items) { foreach (var i in items) list.Add(i); NotifyDataSetChanged(); }
        public new void Clear() { list.Clear(); NotifyDataSetChanged(); }
        public int GetPosition(T item) => list.IndexOf(item);
    }

    /// <summary>Binds each map's values (keys in "from") to the views with the ids in "to" of the row layout.</summary>
    public class SimpleAdapter : BaseAdapter
    {
        readonly Context context; readonly IList<IDictionary<string, object>> data; readonly int resource; readonly string[] from; readonly int[] to;
        public SimpleAdapter(Context context, IList<IDictionary<string, object>> data, int resource, string[] from, int[] to)
        { this.context = context; this.data = data; this.resource = resource; this.from = from; this.to = to; }
        public override int Count => data.Count;
        public override Java.Lang.Object GetItem(int position) => AndroidStub.Peers.Wrap(data[position]);
        public override long GetItemId(int position) => position;
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? LayoutInflater.From(context).Inflate(resource, parent, false);
            for (int i = 0; i < from.Length && i < to.Length; i++)
            {
                data[position].TryGetValue(from[i], out var value);
                var v = view.FindViewById(to[i]);
                // Android's SimpleAdapter binds a Checkable view first by setting its checked
                // state, and throws IllegalStateException for a found view that is neither
                // Checkable, TextView nor ImageView, while this stub sets the text of a check box
                // and skips any other view.
                if (v is TextView t) t.Text = value?.ToString() ?? "";
                else if (v is ImageView iv && value != null)
                {
                    if (value is int res || int.TryParse(value.ToString(), out res)) iv.SetImageResource(res); else iv.SetImageURI(Android.Net.Uri.Parse(value.ToString()));
                }
            }
            return view;
        }
    }
}

namespace AndroidStub
{
    public static class Peers
    {
        /// <summary>A managed value as a Java object: itself when it is one, else a wrapper keeping it (strings become Java strings).</summary>
        public static Java.Lang.Object Wrap(object value) => value switch
        {
            null => null,
            Java.Lang.Object o => o,
            string s => new Java.Lang.String(s),
            _ => new Boxed(value)
        };

        public sealed class Boxed : Java.Lang.Object
        {
            public Boxed(object value) { Value = value; }
            public object Value { get; }
            public override string ToString() => Value?.ToString();
        }
    }
}
