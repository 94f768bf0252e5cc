// Stand-in for Android.Support.V4.View.ViewPager, PagerAdapter and GravityCompat (Android Support v4): the pager asks
// its adapter for the pages within OffscreenPageLimit of the current one, tells the adapter the primary page, raises
// PageSelected when the current page changes, and shows (prints) only the current page.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.View
{
    public static class GravityCompat
    {
        public const int Start = 8388611, End = 8388613;
    }

    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1, PositionNone = -2;
        internal event Action Changed;

        public abstract int Count { get; }
        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object);
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new NotSupportedException("Required method instantiateItem was not overridden");
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => throw new NotSupportedException("Required method destroyItem was not overridden");
        public virtual void StartUpdate(ViewGroup container) { }
        public virtual void FinishUpdate(ViewGroup container) { }
        public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object) { }
        public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;
        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
        public string GetPageTitle(int position) => GetPageTitleFormatted(position)?.ToString();
        public virtual void NotifyDataSetChanged() => Changed?.Invoke();
    }

    public class ViewPager : ViewGroup
    {
        public interface IOnPageChangeListener
        {
            void OnPageScrollStateChanged(int state);
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) { Position = position; }
            public int Position { get; }
        }

        readonly Dictionary<int, Java.Lang.Object> pages = new Dictionary<int, Java.Lang.Object>();
        readonly List<IOnPageChangeListener> listeners = new List<IOnPageChangeListener>();
        PagerAdapter adapter;
        int current, offscreenPageLimit = 1;

        public ViewPager(Context context) : base(context) { }
        /// <summary>
        /// The attributes are ignored here, unlike Android, whose constructor passes them on to the
        /// base view classes.
        /// </summary>
        public ViewPager(Context context, IAttributeSet attrs) : this(context) { }

        public event EventHandler<PageSelectedEventArgs> PageSelected;
        internal event Action AdapterChanged;

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null)
                {
                    adapter.Changed -= DataSetChanged;
                    adapter.StartUpdate(this);
                    foreach (var kv in pages.ToList()) adapter.DestroyItem(this, kv.Key, kv.Value);
                    adapter.FinishUpdate(this);
                    pages.Clear();
                }
                adapter = value; current = 0;
                if (adapter != null) { adapter.Changed += DataSetChanged; Populate(); }
                AdapterChanged?.Invoke();
            }
        }

        public int CurrentItem { get => current; set => SetCurrentItem(value, false); }

        public int OffscreenPageLimit { get => offscreenPageLimit; set { offscreenPageLimit = Math.Max(1, value); Populate(); } }

        /// <summary>
        /// The smoothScroll argument is ignored, so the page changes at once with no scrolling.
        /// Unlike Android, listeners only ever get OnPageSelected here, never OnPageScrolled or
        /// OnPageScrollStateChanged.
        /// </summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (adapter == null || adapter.Count == 0) return;
            item = Math.Clamp(item, 0, adapter.Count - 1);
            if (item == current && pages.ContainsKey(item)) return;
            current = item;
            Populate();
            foreach (var l in listeners.ToArray()) l.OnPageSelected(item);
            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
        }

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => listeners.Add(listener);
        public void RemoveOnPageChangeListener(IOnPageChangeListener listener) => listeners.Remove(listener);

        void DataSetChanged()
        {
            adapter.StartUpdate(this);
            // Only pages whose GetItemPosition is PositionNone, or whose index is now past Count,
            // are destroyed. A page reported at a new index keeps its old index here, unlike
            // Android, which moves it to the returned position.
            foreach (var kv in pages.ToList())
                if (adapter.GetItemPosition(kv.Value) == PagerAdapter.PositionNone || kv.Key >= adapter.Count)
                {
                    adapter.DestroyItem(this, kv.Key, kv.Value);
                    pages.Remove(kv.Key);
                }
            adapter.FinishUpdate(this);
            current = Math.Clamp(current, 0, Math.Max(0, adapter.Count - 1));
            Populate();
            AdapterChanged?.Invoke();
        }

        /// <summary>Keeps the pages current ± OffscreenPageLimit, as the pager does.</summary>
        void Populate()
        {
            if (adapter == null) return;
            adapter.StartUpdate(this);
            foreach (var kv in pages.ToList())
                if (Math.Abs(kv.Key - current) > offscreenPageLimit) { adapter.DestroyItem(this, kv.Key, kv.Value); pages.Remove(kv.Key); }
            for (int p = Math.Max(0, current - offscreenPageLimit); p <= Math.Min(adapter.Count - 1, current + offscreenPageLimit); p++)
                if (!pages.ContainsKey(p)) pages[p] = adapter.InstantiateItem(this, p);
            if (pages.TryGetValue(current, out var primary)) adapter.SetPrimaryItem(this, current, primary);
            adapter.FinishUpdate(this);
        }

        /// <summary>The view of the current page (null while it has none).</summary>
        public Android.Views.View CurrentPageView
        {
            get
            {
                if (adapter == null || !pages.TryGetValue(current, out var obj)) return null;
                for (int i = 0; i < ChildCount; i++) if (adapter.IsViewFromObject(GetChildAt(i), obj)) return GetChildAt(i);
                return null;
            }
        }

        protected internal override IEnumerable<Android.Views.View> DescribeChildren()
        {
            var v = CurrentPageView;
            return v == null ? Array.Empty<Android.Views.View>() : new[] { v };
        }

        protected internal override string DescribeState()
            => adapter == null ? null : $"page {current + 1}/{adapter.Count}" + (adapter.GetPageTitle(current) is string t ? ": " + t : "");
    }
}
