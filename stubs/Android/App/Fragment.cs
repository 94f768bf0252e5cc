// Stand-in for Android.App.Fragment, DialogFragment, FragmentManager and FragmentTransaction (Mono.Android):
// a transaction adds a fragment's view into its container, or shows a DialogFragment's dialog.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    /// <summary>
    /// Committed transactions run queued steps on the UI loop: an add sets the tag, records the
    /// fragment and attaches it, running the lifecycle callbacks at once and placing its view, or
    /// for a DialogFragment showing a dialog; a removal reverses this.
    /// </summary>
    public class Fragment : Java.Lang.Object, AndroidStub.IOptionsMenuOwner
    {
        bool hasOptionsMenu;
        public Activity Activity { get; internal set; }
        public Context Context => Activity;
        public View View { get; internal set; }
        public string Tag { get; internal set; }
        public Bundle Arguments { get; set; }
        public bool IsAdded => Activity != null;
        public Android.Content.Res.Resources Resources => Activity.Resources;
        public FragmentManager FragmentManager => Activity?.FragmentManager;
        public bool HasOptionsMenu
        {
            get => hasOptionsMenu;
            set { hasOptionsMenu = value; if (Activity != null) AndroidStub.OptionsMenus.Register(Activity, this, value); }
        }
        public string GetString(int resId) => Activity.GetString(resId);

        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public void StartActivity(Intent intent) => Activity.StartActivity(intent);
        public void StartActivityForResult(Intent intent, int requestCode) => Activity.StartActivityForResult(intent, requestCode);

        void AndroidStub.IOptionsMenuOwner.CreateOptionsMenu(IMenu menu, MenuInflater inflater) => OnCreateOptionsMenu(menu, inflater);
        bool AndroidStub.IOptionsMenuOwner.OptionsItemSelected(IMenuItem item) => OnOptionsItemSelected(item);

        internal virtual void Attach(Activity activity, ViewGroup container)
        {
            Activity = activity;
            OnAttach(activity);
            OnCreate(null);
            if (hasOptionsMenu) AndroidStub.OptionsMenus.Register(activity, this, true);
            View = OnCreateView(LayoutInflater.From(activity), container, null);
            if (View != null) { OnViewCreated(View, null); container?.AddView(View); }
            OnActivityCreated(null);
            OnStart();
            OnResume();
        }

        internal virtual void Detach()
        {
            OnPause(); OnStop();
            if (View?.Parent is ViewGroup g) g.RemoveView(View);
            OnDestroyView(); OnDestroy(); OnDetach();
            AndroidStub.OptionsMenus.Register(Activity, this, false);
            Activity = null;
        }
    }

    public class DialogFragment : Fragment
    {
        public Dialog Dialog { get; private set; }
        public bool Cancelable { get; set; } = true;
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        public void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).Commit();
        /// <summary>
        /// Only the dialog closes here; Android's Dismiss also removes the fragment, which stays in
        /// this stub's list.
        /// </summary>
        public void Dismiss() { Dialog?.Dismiss(); }

        internal override void Attach(Activity activity, ViewGroup container)
        {
            Activity = activity;
            OnAttach(activity);
            OnCreate(null);
            Dialog = OnCreateDialog(null);
            var v = OnCreateView(LayoutInflater.From(activity), null, null);
            if (v != null) { View = v; Dialog.SetContentView(v); }
            Dialog.SetCancelable(Cancelable);
            OnStart();
            Dialog.Show();
            OnResume();
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        readonly Activity activity;
        internal readonly List<Fragment> fragments = new List<Fragment>();
        internal FragmentManager(Activity activity) { this.activity = activity; }
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this, activity);
        public Fragment FindFragmentByTag(string tag) => fragments.FirstOrDefault(f => f.Tag == tag);
        public Fragment FindFragmentById(int id) => fragments.FirstOrDefault(f => (f.View?.Parent as View)?.Id == id);
        /// <summary>
        /// Always true and runs nothing here; Android runs the pending transactions and returns
        /// whether there were any.
        /// </summary>
        public bool ExecutePendingTransactions() => true;
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager; readonly Activity activity;
        readonly List<System.Action> ops = new List<System.Action>();
        internal FragmentTransaction(FragmentManager m, Activity a) { manager = m; activity = a; }

        public FragmentTransaction Add(Fragment f, string tag) => Add(0, f, tag);
        public FragmentTransaction Add(int containerViewId, Fragment f) => Add(containerViewId, f, null);
        public FragmentTransaction Add(int containerViewId, Fragment f, string tag)
        {
            ops.Add(() =>
            {
                f.Tag = tag;
                manager.fragments.Add(f);
                f.Attach(activity, containerViewId == 0 ? null : activity.FindViewById<ViewGroup>(containerViewId));
            });
            return this;
        }
        public FragmentTransaction Replace(int containerViewId, Fragment f) => Replace(containerViewId, f, null);
        public FragmentTransaction Replace(int containerViewId, Fragment f, string tag)
        {
            ops.Add(() =>
            {
                var container = activity.FindViewById<ViewGroup>(containerViewId);
                foreach (var old in manager.fragments.Where(x => x.View != null && x.View.Parent == container).ToList()) { old.Detach(); manager.fragments.Remove(old); }
            });
            return Add(containerViewId, f, tag);
        }
        public FragmentTransaction Remove(Fragment f) { ops.Add(() => { f.Detach(); manager.fragments.Remove(f); }); return this; }
        /// <summary>
        /// Ignored here, so Back does not undo the transaction as on Android.
        /// </summary>
        public FragmentTransaction AddToBackStack(string name) => this;
        public FragmentTransaction SetTransition(int transit) => this;
        /// <summary>
        /// Always 0 here; Android returns the back stack entry id, or a negative number when none
        /// was added.
        /// </summary>
        public int Commit() { AndroidStub.UiLoop.Post(() => { foreach (var o in ops) o(); }); return 0; }
        public int CommitAllowingStateLoss() => Commit();
        public void CommitNow() { foreach (var o in ops) o(); }
    }
}

namespace AndroidStub
{
    public static class OptionsMenus
    {
        /// <summary>Adds (or removes) a menu owner to an activity's options menu, which is then rebuilt.</summary>
        public static void Register(Android.App.Activity activity, IOptionsMenuOwner owner, bool add)
        {
            if (activity == null) return;
            activity.menuOwners.Remove(owner);
            if (add) activity.menuOwners.Add(owner);
            activity.window.InvalidateMenu();
        }
    }
}
