// Stand-in for Android.Support.V7.App (AppCompatActivity, ActionBar, AlertDialog) and
// Android.Support.V4.App.FragmentActivity: the action bar shows the activity's title and up button.
using Android.App;
using Android.Content;
using Android.Views;

namespace Android.Support.V4.App
{
    /// <summary>Partial: the support fragment stand-in adds SupportFragmentManager.</summary>
    public partial class FragmentActivity : Activity { }
}

namespace Android.Support.V7.App
{
    /// <summary>
    /// An action bar made from a toolbar keeps the up flag and shown state, and passes its title to
    /// the activity.
    /// </summary>
    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
    {
        ActionBar actionBar;
        public ActionBar SupportActionBar => actionBar;
        public void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar) => actionBar = new ActionBar(this, toolbar);
        public ActionBar GetSupportActionBar() => actionBar;
        public override MenuInflater MenuInflater => new MenuInflater(this);
    }

    public class ActionBar : Java.Lang.Object
    {
        readonly Activity activity;
        public ActionBar(Activity activity, Android.Views.View toolbar) { this.activity = activity; Toolbar = toolbar; }
        public Android.Views.View Toolbar { get; }
        public bool HomeAsUp { get; private set; }
        public string Title { get => activity.Title; set => activity.Title = value; }
        public string Subtitle { get; set; }
        public bool IsShowing { get; private set; } = true;
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => HomeAsUp = showHomeAsUp;
        /// <summary>
        /// These do nothing here, unlike the support library, where they change what the bar shows.
        /// </summary>
        public void SetHomeButtonEnabled(bool enabled) { }
        public void SetDisplayShowHomeEnabled(bool show) { }
        public void SetDisplayShowTitleEnabled(bool show) { }
        public void SetHomeAsUpIndicator(int resId) { }
        public void SetTitle(int resId) => Title = activity.GetString(resId);
        public void Show() => IsShowing = true;
        public void Hide() => IsShowing = false;
    }

    public class AlertDialog : Android.App.AlertDialog
    {
        protected AlertDialog(Context context) : base(context) { }

        public new class Builder : Android.App.AlertDialog.Builder
        {
            public Builder(Context context) : base(context) { }
            public Builder(Context context, int themeResId) : base(context) { }
        }
    }
}
