// Stand-in for Android.Support.V7.Widget.Toolbar and CardView (Android Support v7): the toolbar shows a title (its own,
// or its activity's when it is the support action bar), an up/navigation button that raises NavigationClick, and a menu.
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {
        string title;
        AndroidStub.Menu menu;

        public Toolbar(Context context) : base(context) { }
        public Toolbar(Context context, IAttributeSet attrs) : this(context) { }

        public event EventHandler<NavigationClickEventArgs> NavigationClick;
        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public class NavigationClickEventArgs : EventArgs { }
        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item) { Handled = handled; Item = item; }
            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }

        bool IsActionBar => Context is Android.Support.V7.App.AppCompatActivity a && ReferenceEquals(a.SupportActionBar?.Toolbar, this);

        public string Title { get => title ?? (IsActionBar ? ((Android.App.Activity)Context).Title : null); set => title = value; }
        public string Subtitle { get; set; }
        public int NavigationIcon { get; private set; }
        public void SetTitle(int resId) => Title = Context.GetString(resId);
        public void SetNavigationIcon(int resId) => NavigationIcon = resId;

        public IMenu Menu => menu ??= new Android.Support.V7.View.Menu.MenuBuilder(Context);
        public void InflateMenu(int resId) => new MenuInflater(Context).Inflate(resId, Menu);

        /// <summary>A tap on the navigation (up) button.</summary>
        public void PerformNavigationClick() => NavigationClick?.Invoke(this, new NavigationClickEventArgs());

        /// <summary>A tap on one of the toolbar's own menu items.</summary>
        public bool PerformMenuItemClick(IMenuItem item)
        {
            var e = new MenuItemClickEventArgs(true, item);
            if (MenuItemClick == null) return false;
            MenuItemClick(this, e);
            return e.Handled;
        }

        protected internal override string DescribeState() => Title == null ? null : "\"" + Title + "\"" + (Subtitle != null ? " / \"" + Subtitle + "\"" : "");
    }

    public class CardView : FrameLayout
    {
        public CardView(Context context) : base(context) { }
        public CardView(Context context, IAttributeSet attrs) : this(context) { }
    }
}
