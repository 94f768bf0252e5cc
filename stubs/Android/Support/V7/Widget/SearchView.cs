// Stand-in for Android.Support.V7.Widget.SearchView and PopupMenu (Android Support v7 AppCompat): the search view keeps
// its query and raises QueryTextChange / QueryTextSubmit; the popup menu shows its menu over the window and hands the
// chosen item to its listener.
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V7.Widget
{
    public class SearchView : LinearLayout, AndroidStub.Host.ITextInput
    {
        string query = "";

        public SearchView(Context context) : base(context) { }
        public SearchView(Context context, IAttributeSet attrs) : this(context) { }

        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;
        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;

        public class QueryTextChangeEventArgs : EventArgs
        {
            public QueryTextChangeEventArgs(bool handled, string newText) { Handled = handled; NewText = newText; }
            public bool Handled { get; set; }
            public string NewText { get; }
        }

        public class QueryTextSubmitEventArgs : EventArgs
        {
            public QueryTextSubmitEventArgs(bool handled, string query) { Handled = handled; Query = query; }
            public bool Handled { get; set; }
            public string Query { get; }
        }

        public string Query => query;
        public string QueryHint { get; set; }
        public bool Iconified { get; set; } = true;
        public void SetIconifiedByDefault(bool iconified) => Iconified = iconified;

        /// <summary>Sets the query (raising QueryTextChange when it changes) and, when asked, submits it.</summary>
        public void SetQuery(string q, bool submit)
        {
            q ??= "";
            if (q != query) { query = q; QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(false, query)); }
            // A query of only spaces is submitted here, unlike Android, which submits only when
            // the trimmed query is non-empty. Handled is not read after the event.
            if (submit && query.Length > 0) QueryTextSubmit?.Invoke(this, new QueryTextSubmitEventArgs(false, query));
        }

        /// <summary>The host's "type": enters the text and presses the search key.</summary>
        void AndroidStub.Host.ITextInput.Type(string value)
        {
            if (!Enabled) throw new InvalidOperationException("the view is disabled");
            SetQuery(value, true);
        }

        protected internal override string DescribeState() => "query=\"" + query + "\"" + (query.Length == 0 && QueryHint != null ? " hint=\"" + QueryHint + "\"" : "");
    }

    public class PopupMenu : Java.Lang.Object
    {
        public interface IOnMenuItemClickListener { bool OnMenuItemClick(IMenuItem item); }

        readonly Context context;
        IOnMenuItemClickListener listener;

        public PopupMenu(Context context, Android.Views.View anchor) { this.context = context; Anchor = anchor; Menu = new View.Menu.MenuBuilder(context); }
        /// <summary>
        /// The gravity is ignored here. Android uses it to place the popup against its anchor.
        /// </summary>
        public PopupMenu(Context context, Android.Views.View anchor, int gravity) : this(context, anchor) { }

        public Android.Views.View Anchor { get; }
        public IMenu Menu { get; }
        public MenuInflater MenuInflater => new MenuInflater(context);
        public void Inflate(int menuRes) => MenuInflater.Inflate(menuRes, Menu);
        public void SetOnMenuItemClickListener(IOnMenuItemClickListener l) => listener = l;
        public void Show() => AndroidStub.Host.Popups.Show(new AndroidStub.Host.Popup((AndroidStub.Menu)Menu, Choose, Dismiss));
        public void Dismiss() => AndroidStub.Host.Popups.Close((AndroidStub.Menu)Menu);

        bool Choose(IMenuItem item)
        {
            AndroidStub.Host.Popups.Close((AndroidStub.Menu)Menu);
            return listener?.OnMenuItemClick(item) ?? false;
        }
    }
}
