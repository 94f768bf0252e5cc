// Stand-in for Android.Widget.Toast, PopupMenu and SearchView (Mono.Android): a shown toast is printed with
// the next screen; a shown popup menu is the top window until an item is chosen or it is dismissed.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        string text;
        public Toast(Context context) { }
        public View View { get; set; }
        public ToastLength Duration { get; set; }
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context) { text = text, Duration = duration };
        public static Toast MakeText(Context context, int resId, ToastLength duration) => MakeText(context, context.GetString(resId), duration);
        public void SetText(string s) => text = s;
        /// <summary>
        /// Gravity and offsets are ignored here, unlike Android, which places the toast by them.
        /// </summary>
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset) { }
        public void Show() => AndroidStub.ActivityManager.Output.Enqueue("toast: " + (text ?? (View != null ? AndroidStub.Host.ScreenPrinter.Print(View).Trim() : "")));
        /// <summary>
        /// Does nothing in this stub, so a toast that was shown stays in the output; Android's
        /// Cancel hides a shown toast or keeps one that is not yet shown from appearing.
        /// </summary>
        public void Cancel() { }
    }

    public class PopupMenu : Java.Lang.Object
    {
        public interface IOnMenuItemClickListener { bool OnMenuItemClick(IMenuItem item); }

        readonly Context context;
        IOnMenuItemClickListener listener;
        public PopupMenu(Context context, View anchor) { this.context = context; Anchor = anchor; Menu = new AndroidStub.Menu(context); }
        /// <summary>
        /// The gravity argument is dropped here, unlike Android, which aligns the popup to the
        /// anchor by it.
        /// </summary>
        public PopupMenu(Context context, View anchor, GravityFlags gravity) : this(context, anchor) { }
        public View Anchor { get; }
        public IMenu Menu { get; }
        public MenuInflater MenuInflater => new MenuInflater(context);
        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;
        public event EventHandler<DismissEventArgs> DismissEvent;
        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item) { Handled = handled; Item = item; }
            public bool Handled { get; set; } public IMenuItem Item { get; }
        }
        public class DismissEventArgs : EventArgs { }
        public void Inflate(int menuRes) => MenuInflater.Inflate(menuRes, Menu);
        public void SetOnMenuItemClickListener(IOnMenuItemClickListener l) => listener = l;
        public void Show() => AndroidStub.Host.Popups.Show(new AndroidStub.Host.Popup((AndroidStub.Menu)Menu, Choose, Dismiss));
        public void Dismiss() { AndroidStub.Host.Popups.Close((AndroidStub.Menu)Menu); DismissEvent?.Invoke(this, new DismissEventArgs()); }
        bool Choose(IMenuItem item)
        {
            AndroidStub.Host.Popups.Close((AndroidStub.Menu)Menu);
            var handled = listener?.OnMenuItemClick(item) ?? false;
            MenuItemClick?.Invoke(this, new MenuItemClickEventArgs(handled, item));
            return true;
        }
    }

    public class SearchView : LinearLayout, AndroidStub.Host.ITextInput
    {
        string query = "";
        public SearchView(Context context) : base(context) { }
        public SearchView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;
        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;
        public class QueryTextChangeEventArgs : EventArgs
        {
            public QueryTextChangeEventArgs(bool handled, string newText) { Handled = handled; NewText = newText; }
            public bool Handled { get; set; } public string NewText { get; }
        }
        public class QueryTextSubmitEventArgs : EventArgs
        {
            public QueryTextSubmitEventArgs(bool handled, string query) { Handled = handled; Query = query; }
            public bool Handled { get; set; } public string Query { get; }
        }
        public string Query => query;
        public string QueryHint { get; set; }
        public bool Iconified { get; set; } = true;
        public void SetQuery(string q, bool submit)
        {
            query = q ?? "";
            QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(false, query));
            if (submit) QueryTextSubmit?.Invoke(this, new QueryTextSubmitEventArgs(false, query));
        }
        /// <summary>
        /// Ignored in this stub; in Android this sets whether the view starts collapsed to an icon.
        /// </summary>
        public void SetIconifiedByDefault(bool v) { }
        /// <summary>"type" enters the text and submits it (a trailing newline is the search key).</summary>
        void AndroidStub.Host.ITextInput.Type(string value) => SetQuery(value, true);
        protected internal override string DescribeState() => "query=\"" + query + "\"";
    }
}
