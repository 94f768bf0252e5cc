// Stand-in for Android.Support.V4.App.Fragment (Android Support v4): a part of an activity with its own lifecycle,
// driven by its FragmentManager in step with the activity; its view goes into the container it was added to, and
// with HasOptionsMenu it adds items to the activity's options menu while it is added and its menu visible.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
    using View = Android.Views.View;

    public class Fragment : Java.Lang.Object, AndroidStub.IOptionsMenuOwner
    {
        internal FragmentManager manager;
        internal int state;               // FragmentManager.Initializing .. Resumed
        internal int containerId;
        internal bool menuVisible = true;
        internal Bundle savedState;       // the state it is made again with (Android's setInitialSavedState)
        bool hasOptionsMenu;

        public Fragment() { }

        public FragmentActivity Activity => manager?.activity;
        public Context Context => manager?.activity;
        public Resources Resources => (Context ?? throw new InvalidOperationException("Fragment " + this + " not attached to a context.")).Resources;
        public FragmentManager FragmentManager => manager;
        public FragmentManager ChildFragmentManager => childManager ??= new FragmentManager(manager?.activity, this);
        FragmentManager childManager;
        internal FragmentManager ChildManagerOrNull => childManager;
        public Bundle Arguments { get; set; }
        public View View { get; private set; }
        public string Tag { get; internal set; }
        public int Id => containerId;
        public bool IsAdded => manager != null && state > FragmentManager.Initializing;
        public bool IsResumed => state >= FragmentManager.Resumed;
        public bool IsHidden { get; internal set; }
        /// <summary>
        /// Unlike the support library, this stub does not also require the view to be attached to a
        /// window.
        /// </summary>
        public bool IsVisible => IsAdded && !IsHidden && View != null && View.Visibility == ViewStates.Visible;
        public bool UserVisibleHint { get; set; } = true;
        public bool RetainInstance { get; set; }

        public bool HasOptionsMenu
        {
            get => hasOptionsMenu;
            set { hasOptionsMenu = value; manager?.InvalidateMenu(); }
        }

        public void SetHasOptionsMenu(bool hasMenu) => HasOptionsMenu = hasMenu;
        public virtual void SetMenuVisibility(bool menuVisible) { this.menuVisible = menuVisible; manager?.InvalidateMenu(); }

        public string GetString(int resId) => Resources.GetString(resId);
        public LayoutInflater LayoutInflater => LayoutInflater.From(Context);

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
        public virtual void OnHiddenChanged(bool hidden) { }
        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        public virtual void OnPrepareOptionsMenu(IMenu menu) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }

        public void StartActivity(Intent intent) => (Activity ?? throw new InvalidOperationException("Fragment " + this + " not attached to Activity")).StartActivity(intent);
        public void StartActivityForResult(Intent intent, int requestCode)
            => (Activity ?? throw new InvalidOperationException("Fragment " + this + " not attached to Activity")).StartActivityForResult(intent, requestCode);

        // Lifecycle steps, called by the FragmentManager.
        internal void PerformCreate(Bundle b) { OnAttach(Context); OnCreate(b); }
        internal void PerformCreateView(ViewGroup container)
        {
            View = OnCreateView(LayoutInflater.From(Context), container, savedState);
            if (View != null) { container?.AddView(View); if (IsHidden) View.Visibility = ViewStates.Gone; OnViewCreated(View, savedState); }
            OnActivityCreated(savedState);
            if (savedState?.Get("android:view_state") is Dictionary<int, object> views) View?.RestoreHierarchyState(views);
            savedState = null;
        }

        /// <summary>Android's FragmentManager.SaveFragmentInstanceState: the saved states of its view's views that have ids.</summary>
        internal Bundle SaveState()
        {
            // Only the states of the views go into this bundle. The support library's
            // SaveFragmentInstanceState also keeps what the fragment's OnSaveInstanceState writes
            // and the state of its child fragments.
            var views = new Dictionary<int, object>();
            View?.SaveHierarchyState(views);
            var b = new Bundle();
            b.Put("android:view_state", views);
            return b;
        }
        internal void PerformDestroyView()
        {
            OnDestroyView();
            if (View?.Parent is ViewGroup g) g.RemoveView(View);
            View = null;
        }

        bool ShowsMenu => hasOptionsMenu && menuVisible && !IsHidden && IsAdded;

        void AndroidStub.IOptionsMenuOwner.CreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // In this stub, OnPrepareOptionsMenu runs only right after OnCreateOptionsMenu. In the
            // support library it also runs each time the activity prepares its menu to be shown.
            if (ShowsMenu) { OnCreateOptionsMenu(menu, inflater); OnPrepareOptionsMenu(menu); }
        }

        bool AndroidStub.IOptionsMenuOwner.OptionsItemSelected(IMenuItem item) => ShowsMenu && OnOptionsItemSelected(item);

        public override string ToString() => GetType().Name + "{" + (Tag ?? "") + "}";
    }
}
