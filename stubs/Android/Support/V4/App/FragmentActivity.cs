// Stand-in for Android.Support.V4.App.FragmentActivity (Android Support v4): an activity whose support fragments
// follow its lifecycle; Back first pops the fragment back stack. Base of AppCompatActivity.
using Android.OS;
using SFM = Android.Support.V4.App.FragmentManager;

namespace Android.Support.V4.App
{
    public partial class FragmentActivity : Android.App.Activity
    {
        FragmentManager supportFragmentManager;

        public FragmentManager SupportFragmentManager => supportFragmentManager ??= new FragmentManager(this);

        /// <summary>
        /// Unlike the support library's FragmentActivity, savedInstanceState is not used here to
        /// make the saved fragments again.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState) { base.OnCreate(savedInstanceState); SupportFragmentManager.Dispatch(SFM.Created); }
        protected override void OnStart()
        {
            base.OnStart();
            SupportFragmentManager.Dispatch(SFM.ActivityCreated);
            SupportFragmentManager.Dispatch(SFM.Started);
        }
        protected override void OnResume() { base.OnResume(); SupportFragmentManager.Dispatch(SFM.Resumed); }
        protected override void OnPause() { SupportFragmentManager.Dispatch(SFM.Started); base.OnPause(); }
        protected override void OnStop() { SupportFragmentManager.Dispatch(SFM.ActivityCreated); base.OnStop(); }
        protected override void OnDestroy() { SupportFragmentManager.Dispatch(SFM.Initializing); base.OnDestroy(); }

        public override void OnBackPressed()
        {
            if (SupportFragmentManager.PopBackStackImmediate()) return;
            base.OnBackPressed();
        }

        public void SupportInvalidateOptionsMenu() => InvalidateOptionsMenuInternal();
        internal void InvalidateOptionsMenuInternal() => window.InvalidateMenu();
    }
}
