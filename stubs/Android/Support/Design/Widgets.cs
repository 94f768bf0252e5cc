// Stand-in for Android.Support.Design.Widget.FloatingActionButton, TextInputLayout and Snackbar (Android Support
// Design): a clickable image button; a text field wrapper with a hint and an error; a short message printed like a
// toast, whose action runs when the host clicks it ("snackbar" with the action text).
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.Design.Widget
{
    public class FloatingActionButton : ImageButton
    {
        public FloatingActionButton(Context context) : base(context) { }
        public FloatingActionButton(Context context, IAttributeSet attrs) : this(context) { }
        public void Show() => Visibility = ViewStates.Visible;
        public void Hide() => Visibility = ViewStates.Gone;
    }

    public class TextInputLayout : LinearLayout
    {
        public TextInputLayout(Context context) : base(context) { }
        public TextInputLayout(Context context, IAttributeSet attrs) : this(context) { }
        public string Hint { get; set; }
        public string Error { get; set; }
        public bool ErrorEnabled { get; set; }
        public EditText EditText { get { for (int i = 0; i < ChildCount; i++) if (GetChildAt(i) is EditText e) return e; return null; } }
        protected internal override void OnInflate(IAttributeSet attrs) { base.OnInflate(attrs); Hint = attrs.GetAttributeValue(null, "hint"); }
        protected internal override string DescribeState() => Error != null ? "error=\"" + Error + "\"" : null;
    }

    public class Snackbar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2, LengthShort = -1, LengthLong = 0;
        readonly string text;
        string actionText;
        Action<View> action;
        readonly View view;

        Snackbar(View view, string text) { this.view = view; this.text = text; }

        public static Snackbar Make(View view, string text, int duration)
            => new Snackbar(view ?? throw new ArgumentException("No suitable parent found from the given view."), text);

        public Snackbar SetAction(string text, Action<View> listener) { actionText = text; action = listener; return this; }

        /// <summary>Prints the message (as a toast is printed); the action, if any, is run by PerformAction.</summary>
        public void Show()
        {
            AndroidStub.ActivityManager.Output.Enqueue("snackbar: " + text + (actionText != null ? " [" + actionText + "]" : ""));
            if (action != null) last = this;
        }

        static Snackbar last;

        /// <summary>A tap on the action of the last snackbar shown that has one (false when there is none).</summary>
        public static bool PerformAction()
        {
            var s = last; last = null;
            if (s?.action == null) return false;
            s.action(s.view);
            return true;
        }
    }
}
