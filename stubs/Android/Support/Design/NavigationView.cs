// Stand-in for Android.Support.Design.Widget.NavigationView (Android Support Design): the drawer's header views
// (app:headerLayout) and menu (app:menu, inflated from Resources/menu). Each visible menu item is shown as a checkable
// row with the item's id, so the host's "click ID" on it selects the item and raises NavigationItemSelected.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.Design.Widget
{
    public class NavigationView : FrameLayout
    {
        public interface IOnNavigationItemSelectedListener { bool OnNavigationItemSelected(IMenuItem menuItem); }

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem menuItem) { Handled = handled; MenuItem = menuItem; }
            public bool Handled { get; set; }
            public IMenuItem MenuItem { get; }
        }

        readonly List<View> headers = new List<View>();
        readonly Dictionary<AndroidStub.MenuItem, CheckedTextView> rows = new Dictionary<AndroidStub.MenuItem, CheckedTextView>();
        readonly AndroidStub.Menu menu;
        IOnNavigationItemSelectedListener listener;

        public NavigationView(Context context) : base(context) { menu = new Android.Support.V7.View.Menu.MenuBuilder(context); }
        /// <summary>
        /// The attribute set is ignored here; the header and menu named in it are read in
        /// OnInflate, whereas Android's NavigationView reads app:headerLayout and app:menu in this
        /// constructor.
        /// </summary>
        public NavigationView(Context context, IAttributeSet attrs) : this(context) { }

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        public IMenu Menu => menu;
        public int HeaderCount => headers.Count;
        public View GetHeaderView(int index) => index >= 0 && index < headers.Count ? headers[index] : null;

        public View InflateHeaderView(int res)
        {
            var v = LayoutInflater.From(Context).Inflate(res, this, false);
            AddHeaderView(v);
            return v;
        }

        public void AddHeaderView(View view) { headers.Add(view); AddView(view, headers.Count - 1); }

        public void InflateMenu(int resId) { new MenuInflater(Context).Inflate(resId, menu); SyncRows(); }

        public void SetNavigationItemSelectedListener(IOnNavigationItemSelectedListener l) => listener = l;

        public void SetCheckedItem(int id)
        {
            var item = menu.FindItem(id) as AndroidStub.MenuItem;
            if (item == null) return;
            item.SetCheckable(true);
            foreach (var i in menu.AllItems()) if (i != item && i.IsChecked) i.SetChecked(false);
            item.SetChecked(true);
        }

        public IMenuItem CheckedItem => menu.AllItems().FirstOrDefault(i => i.IsChecked);

        /// <summary>A tap on a menu item: the listener (or the event) decides whether it becomes the checked one.</summary>
        public bool SelectItem(IMenuItem item)
        {
            if (!item.IsEnabled) return false;
            bool handled;
            if (listener != null) handled = listener.OnNavigationItemSelected(item);
            else
            {
                var e = new NavigationItemSelectedEventArgs(true, item);
                NavigationItemSelected?.Invoke(this, e);
                handled = NavigationItemSelected != null && e.Handled;
            }
            if (handled && item.IsCheckable) SetCheckedItem(item.ItemId);
            return handled;
        }

        protected internal override void OnInflate(IAttributeSet attrs)
        {
            base.OnInflate(attrs);
            var header = attrs.GetAttributeValue(null, "headerLayout");
            if (header != null) InflateHeaderView(AndroidStub.AppResources.Resolve(header));
            var m = attrs.GetAttributeValue(null, "menu");
            if (m != null) InflateMenu(AndroidStub.AppResources.Resolve(m));
        }

        /// <summary>One row per menu item (sub-menu titles included), kept in step with the menu.</summary>
        void SyncRows()
        {
            foreach (var item in menu.AllItems())
            {
                if (rows.ContainsKey(item)) continue;
                // Each menu item becomes a plain CheckedTextView child whose id is the item's id,
                // or -1 for id 0, where Android shows the menu in its own RecyclerView-based menu
                // view.
                var row = new CheckedTextView(Context) { Id = item.ItemId == 0 ? -1 : item.ItemId };
                var it = item;
                if (!item.HasSubMenu) row.Click += (s, e) => SelectItem(it);
                rows[item] = row;
                AddView(row);
            }
            foreach (var kv in rows.ToList())
            {
                if (!menu.AllItems().Contains(kv.Key)) { RemoveView(kv.Value); rows.Remove(kv.Key); continue; }
                kv.Value.Text = kv.Key.TitleFormatted ?? "";
                kv.Value.Checked = kv.Key.IsChecked;
                kv.Value.Enabled = kv.Key.IsEnabled;
                kv.Value.Visibility = kv.Key.IsVisible ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        protected internal override View FindViewTraversal(int id) { SyncRows(); return base.FindViewTraversal(id); }
        protected internal override IEnumerable<View> DescribeChildren() { SyncRows(); return base.DescribeChildren(); }
    }
}
