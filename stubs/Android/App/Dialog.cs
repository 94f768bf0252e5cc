// Stand-in for Android.App.Dialog, AlertDialog (+Builder), ProgressDialog, DatePickerDialog and
// Android.Content.IDialogInterface (Mono.Android): a shown dialog is the top window of its activity; its
// buttons run their handlers and then dismiss it, as in Android.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.Content
{
    public interface IDialogInterface
    {
        void Cancel();
        void Dismiss();
    }

    public interface IDialogInterfaceOnClickListener { void OnClick(IDialogInterface dialog, int which); }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }
}

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        View content;
        public Dialog(Context context) { Context = context; OwnerActivity = FindActivity(context); }
        /// <summary>
        /// The theme is ignored in this stub, unlike Android, which applies it.
        /// </summary>
        public Dialog(Context context, int themeResId) : this(context) { }

        /// <summary>
        /// Here a context that is not an activity takes the top activity as owner; Android leaves
        /// the owner null in that case.
        /// </summary>
        static Activity FindActivity(Context c) => c as Activity ?? AndroidStub.ActivityManager.Top;

        public Context Context { get; }
        public Activity OwnerActivity { get; set; }
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public string Title { get; protected set; }
        public View ContentView => content;

        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;
        public event EventHandler ShowEvent;

        public virtual void SetTitle(string title) => Title = title;
        public virtual void SetTitle(int titleId) => Title = Context.GetString(titleId);
        public void SetCancelable(bool flag) => Cancelable = flag;
        public void SetCanceledOnTouchOutside(bool cancel) { }
        public virtual void SetContentView(int layoutResID) => content = LayoutInflater.From(Context).Inflate(layoutResID, null, false);
        public virtual void SetContentView(View view) => content = view;
        public T FindViewById<T>(int id) where T : View => content?.FindViewById<T>(id);
        public LayoutInflater LayoutInflater => LayoutInflater.From(Context);
        /// <summary>
        /// Each read gives a new window whose setters do nothing, so soft input, layout size and
        /// background have no effect here.
        /// </summary>
        public DialogWindow Window => new DialogWindow();

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnStop() { }
        bool created;

        public virtual void Show()
        {
            if (!created) { created = true; OnCreate(null); }
            if (IsShowing) return;
            IsShowing = true;
            OnStart();
            AndroidStub.ActivityManager.AddDialog(this);
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            AndroidStub.ActivityManager.RemoveDialog(this);
            OnStop();
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Unlike Android, a later Show here runs OnStart and raises ShowEvent again; Android only
        /// makes a hidden dialog visible again.
        /// </summary>
        public virtual void Hide() { IsShowing = false; AndroidStub.ActivityManager.RemoveDialog(this); }

        public virtual void Cancel()
        {
            if (IsShowing) CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        /// <summary>What the host prints of the dialog above its content view (null: nothing).</summary>
        protected internal virtual string DescribeState() => null;
        /// <summary>The buttons the host can press by "dialog BUTTON": role name and text.</summary>
        protected internal virtual IEnumerable<(string role, string text)> DescribeButtons() { yield break; }
        /// <summary>Presses a button by role (positive/negative/neutral) or text; false when there is none.</summary>
        protected internal virtual bool PressButton(string which) => false;

        public class DialogWindow
        {
            public void SetSoftInputMode(SoftInput mode) { }
            public void SetLayout(int width, int height) { }
            public void SetBackgroundDrawableResource(int resId) { }
        }
    }

    public class AlertDialog : Dialog
    {
        internal readonly Dictionary<int, (string text, EventHandler<DialogClickEventArgs> handler)> buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();
        internal string[] items;
        internal EventHandler<DialogClickEventArgs> itemsHandler;
        public const int ButtonPositive = -1, ButtonNegative = -2, ButtonNeutral = -3;

        protected AlertDialog(Context context) : base(context) { }
        protected AlertDialog(Context context, int themeResId) : base(context) { }
        internal static AlertDialog Make(Context context) => new AlertDialog(context);

        public string Message { get; private set; }
        public View View { get; private set; }
        public virtual void SetMessage(string message) => Message = message;
        public void SetView(View view) => View = view;
        /// <summary>
        /// The icon is ignored in this stub.
        /// </summary>
        public void SetIcon(int iconId) { }
        public override void SetContentView(View view) => View = view;

        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(ButtonPositive, text, handler);
        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(ButtonNegative, text, handler);
        public void SetButton3(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(ButtonNeutral, text, handler);
        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => buttons[whichButton] = (text, handler);
        public void SetButton(DialogButtonType whichButton, string text, EventHandler<DialogClickEventArgs> handler) => SetButton((int)whichButton, text, handler);
        /// <summary>
        /// Each call builds a new, detached Button that carries only the text, so clicks on it do
        /// not run the handler and changes to it do not reach the dialog; Android returns the
        /// dialog's own button, and only after the dialog has been created.
        /// </summary>
        public Button GetButton(int whichButton) => buttons.TryGetValue(whichButton, out var b) ? new Button(Context) { Text = b.text } : null;

        protected internal override string DescribeState()
            => string.Join("\n", new[] { Message }.Concat(items?.Select((t, i) => $"item {i}: {t}") ?? new string[0]).Where(s => s != null));

        protected internal override IEnumerable<(string role, string text)> DescribeButtons()
        {
            foreach (var k in new[] { ButtonPositive, ButtonNegative, ButtonNeutral })
                if (buttons.TryGetValue(k, out var b)) yield return (k == ButtonPositive ? "positive" : k == ButtonNegative ? "negative" : "neutral", b.text);
        }

        protected internal override bool PressButton(string which)
        {
            int? key = which.ToLowerInvariant() switch { "positive" => ButtonPositive, "negative" => ButtonNegative, "neutral" => ButtonNeutral, _ => null };
            if (key == null)
            {
                var m = buttons.Where(b => string.Equals(b.Value.text, which, StringComparison.OrdinalIgnoreCase)).Select(b => (int?)b.Key).FirstOrDefault();
                if (m == null && items != null && int.TryParse(which, out var idx) && idx >= 0 && idx < items.Length)
                {
                    itemsHandler?.Invoke(this, new DialogClickEventArgs(idx));
                    Dismiss();
                    return true;
                }
                key = m;
            }
            if (key == null || !buttons.TryGetValue(key.Value, out var btn)) return false;
            btn.handler?.Invoke(this, new DialogClickEventArgs(key.Value));
            Dismiss();
            return true;
        }

        public class Builder
        {
            readonly Context context;
            string title, message;
            View view;
            bool cancelable = true;
            string[] items;
            EventHandler<DialogClickEventArgs> itemsHandler;
            readonly Dictionary<int, (string, EventHandler<DialogClickEventArgs>)> buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();
            EventHandler dismiss;

            public Builder(Context context) { this.context = context; }
            public Builder(Context context, int themeResId) : this(context) { }
            public Context Context => context;

            public Builder SetTitle(string title) { this.title = title; return this; }
            public Builder SetTitle(int titleId) { title = context.GetString(titleId); return this; }
            public Builder SetMessage(string message) { this.message = message; return this; }
            public Builder SetMessage(int messageId) { message = context.GetString(messageId); return this; }
            public Builder SetView(View view) { this.view = view; return this; }
            public Builder SetView(int layoutResId) { view = LayoutInflater.From(context).Inflate(layoutResId, null, false); return this; }
            public Builder SetCancelable(bool cancelable) { this.cancelable = cancelable; return this; }
            public Builder SetIcon(int iconId) => this;
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { buttons[ButtonPositive] = (text, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { buttons[ButtonNegative] = (text, handler); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { buttons[ButtonNeutral] = (text, handler); return this; }
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(context.GetString(textId), handler);
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(context.GetString(textId), handler);
            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { this.items = items; itemsHandler = handler; return this; }
            public Builder SetOnDismissListener(EventHandler handler) { dismiss = handler; return this; }

            public AlertDialog Create()
            {
                var d = new AlertDialog(context);
                d.Title = title; d.SetMessage(message); d.SetView(view); d.SetCancelable(cancelable);
                d.items = items; d.itemsHandler = itemsHandler;
                foreach (var b in buttons) d.buttons[b.Key] = b.Value;
                if (dismiss != null) d.DismissEvent += dismiss;
                return d;
            }

            public AlertDialog Show() { var d = Create(); d.Show(); return d; }
        }
    }

    public enum ProgressDialogStyle { Spinner = 0, Horizontal = 1 }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }
        public ProgressDialog(Context context, int theme) : base(context) { }
        public int Max { get; set; } = 100;
        public int Progress { get; set; }
        public bool Indeterminate { get; set; }
        public ProgressDialogStyle Style { get; private set; }
        public void SetProgressStyle(ProgressDialogStyle style) => Style = style;
        public void IncrementProgressBy(int diff) => Progress += diff;

        public static ProgressDialog Show(Context context, string title, string message) => Show(context, title, message, false);
        /// <summary>
        /// Cancelable stays true here; Android's static Show makes the dialog not cancelable unless
        /// told otherwise.
        /// </summary>
        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate)
        {
            var d = new ProgressDialog(context) { Indeterminate = indeterminate };
            d.SetTitle(title); d.SetMessage(message); d.Show();
            return d;
        }

        protected internal override string DescribeState()
        {
            var s = base.DescribeState();
            var p = Style == ProgressDialogStyle.Horizontal && !Indeterminate ? $"progress {Progress}/{Max}" : "(spinner)";
            return string.IsNullOrEmpty(s) ? p : s + "\n" + p;
        }
    }

    public class DatePickerDialog : AlertDialog
    {
        public interface IOnDateSetListener { void OnDateSet(DatePicker view, int year, int month, int dayOfMonth); }

        readonly IOnDateSetListener listener;
        public DatePicker DatePicker { get; }

        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int month, int dayOfMonth) : base(context)
        {
            this.listener = listener;
            DatePicker = new DatePicker(context);
            DatePicker.UpdateDate(year, month, dayOfMonth);
            SetView(DatePicker);
            SetButton(ButtonPositive, "OK", (s, e) => listener?.OnDateSet(DatePicker, DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth));
            // The negative label is always "Cancelar" here, whatever the locale; Android takes it
            // from the system's localized cancel text.
            SetButton(ButtonNegative, "Cancelar", null);
        }

        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth)
            : this(context, (IOnDateSetListener)null, year, monthOfYear, dayOfMonth)
        {
            SetButton(ButtonPositive, "OK", (s, e) => callBack?.Invoke(this, new DateSetEventArgs(DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth)));
        }

        public void UpdateDate(int year, int month, int dayOfMonth) => DatePicker.UpdateDate(year, month, dayOfMonth);

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(int year, int month, int day) { Year = year; MonthOfYear = month; DayOfMonth = day; }
            public int Year { get; } public int MonthOfYear { get; } public int DayOfMonth { get; }
            public DateTime Date => new DateTime(Year, MonthOfYear + 1, DayOfMonth);
        }
    }
}
