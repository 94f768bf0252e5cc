// Stand-in for Android.Support.Design.Widget.TabLayout (Android Support Design): tabs with text that can be selected
// (TabSelected / TabUnselected / TabReselected); SetupWithViewPager makes one tab per pager page (from its titles) and
// keeps tab and page in step. The host's "item ID N" selects tab N.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.Design.Widget
{
    public class TabLayout : HorizontalScrollView, AndroidStub.Host.IItemView
    {
        public sealed class Tab : Java.Lang.Object
        {
            internal TabLayout parent;
            public string Text { get; private set; }
            public int Icon { get; private set; }
            public Java.Lang.Object Tag { get; set; }
            public int Position => parent?.tabs.IndexOf(this) ?? -1;
            public bool IsSelected => parent != null && parent.selected == this;
            public Tab SetText(string text) { Text = text; return this; }
            public Tab SetIcon(int resId) { Icon = resId; return this; }
            public void Select() => parent?.SelectTab(this);
        }

        public class TabSelectedEventArgs : EventArgs
        {
            public TabSelectedEventArgs(Tab tab) { Tab = tab; }
            public Tab Tab { get; }
        }

        readonly List<Tab> tabs = new List<Tab>();
        Tab selected;
        ViewPager pager;

        public TabLayout(Context context) : base(context) { }
        /// <summary>
        /// The attribute set is ignored, so tab styling attributes from the layout have no effect
        /// here, unlike Android.
        /// </summary>
        public TabLayout(Context context, IAttributeSet attrs) : this(context) { }

        public event EventHandler<TabSelectedEventArgs> TabSelected;
        public event EventHandler<TabSelectedEventArgs> TabUnselected;
        public event EventHandler<TabSelectedEventArgs> TabReselected;

        public int TabCount => tabs.Count;
        public int SelectedTabPosition => selected?.Position ?? -1;
        public Tab GetTabAt(int index) => index >= 0 && index < tabs.Count ? tabs[index] : null;
        public Tab NewTab() => new Tab();

        public void AddTab(Tab tab) => AddTab(tab, tabs.Count == 0);
        public void AddTab(Tab tab, bool setSelected)
        {
            tab.parent = this;
            tabs.Add(tab);
            if (setSelected) SelectTab(tab);
        }

        public void RemoveAllTabs() { foreach (var t in tabs) t.parent = null; tabs.Clear(); selected = null; }

        internal void SelectTab(Tab tab)
        {
            if (tab == selected) { TabReselected?.Invoke(this, new TabSelectedEventArgs(tab)); return; }
            var old = selected;
            selected = tab;
            if (old != null) TabUnselected?.Invoke(this, new TabSelectedEventArgs(old));
            TabSelected?.Invoke(this, new TabSelectedEventArgs(tab));
            if (pager != null && tab.Position >= 0 && pager.CurrentItem != tab.Position) pager.CurrentItem = tab.Position;
        }

        public void SetupWithViewPager(ViewPager viewPager)
        {
            if (pager != null) { pager.PageSelected -= OnPageSelected; pager.AdapterChanged -= FromPager; }
            pager = viewPager;
            if (pager == null) return;
            pager.PageSelected += OnPageSelected;
            pager.AdapterChanged += FromPager;
            FromPager();
        }

        void OnPageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            if (e.Position < tabs.Count && tabs[e.Position] != selected) SelectTab(tabs[e.Position]);
        }

        /// <summary>One tab per page of the pager's adapter, titled by GetPageTitle; the pager's page is selected.</summary>
        void FromPager()
        {
            RemoveAllTabs();
            var a = pager.Adapter;
            if (a == null) return;
            for (int i = 0; i < a.Count; i++) AddTab(NewTab().SetText(a.GetPageTitle(i)), false);
            // The pager's page, clamped to the last tab, becomes the selected tab without raising
            // TabSelected, whereas Android selects it through selectTab, which notifies listeners.
            if (tabs.Count > 0) { selected = tabs[Math.Min(pager.CurrentItem, tabs.Count - 1)]; }
        }

        void AndroidStub.Host.IItemView.PerformItem(int position, bool longClick)
            => (GetTabAt(position) ?? throw new ArgumentOutOfRangeException(nameof(position), "no tab " + position)).Select();

        protected internal override IEnumerable<View> DescribeChildren()
        {
            for (int i = 0; i < tabs.Count; i++)
                yield return new AndroidStub.Host.RowMarker(i, null, (tabs[i] == selected ? "[" : " ") + (tabs[i].Text ?? "") + (tabs[i] == selected ? "]" : " "));
        }

        protected internal override string DescribeState() => tabs.Count + " tabs";
    }
}
