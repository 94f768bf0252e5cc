// Stand-in for Android.App.Activity (Mono.Android): lifecycle driven by AndroidStub.ActivityManager,
// content view inflated from the app's layouts, options menu, results, back handling.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    public class Activity : ContextWrapper
    {
        internal AndroidStub.Window window;
        internal Result resultCode = Result.Canceled;
        internal Intent resultData;
        internal readonly List<AndroidStub.IOptionsMenuOwner> menuOwners = new List<AndroidStub.IOptionsMenuOwner>();
        FragmentManager fragmentManager;
        string title;

        public Activity() { window = new AndroidStub.Window(this); }

        public Intent Intent { get; set; }
        public bool IsFinishing { get; internal set; }
        public bool IsDestroyed { get; internal set; }
        public Application Application => Application.Instance;
        public override Context ApplicationContext => Application.Instance;
        public LayoutInflater LayoutInflater => new LayoutInflater(this);
        public virtual MenuInflater MenuInflater => new MenuInflater(this);
        public FragmentManager FragmentManager => fragmentManager ??= new FragmentManager(this);
        public IWindowManager WindowManager => new AndroidStub.WindowManager();
        public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;
        public string Title { get => title ?? AndroidStub.ActivityManager.LabelOf(GetType()); set => title = value; }
        public string TitleFormatted => Title;
        public View ContentView => window.Content;
        public Activity Parent => null;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPostResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            foreach (var o in menuOwners.ToArray()) if (o.OptionsItemSelected(item)) return true;
            return false;
        }
        public virtual void OnBackPressed() => Finish();
        public virtual void OnAttachedToWindow() { }

        // Entry points the activity manager calls (the lifecycle methods are protected, as in Android).
        internal void PerformCreate(Bundle b) => OnCreate(b);
        internal void PerformStart() => OnStart();
        internal void PerformRestart() => OnRestart();
        /// <summary>
        /// Here a layout pass runs at once after OnPostResume with the fixed value 720; Android
        /// lays the window out later, in its own traversal.
        /// </summary>
        internal void PerformResume() { OnResume(); OnPostResume(); View.LayoutPass(ContentView, 720); }
        internal void PerformPause() => OnPause();
        internal void PerformStop() => OnStop();
        internal void PerformDestroy() => OnDestroy();
        internal void PerformNewIntent(Intent i) => OnNewIntent(i);
        internal void PerformActivityResult(int req, Result res, Intent data) => OnActivityResult(req, res, data);

        public virtual void SetContentView(int layoutResID) => window.SetContent(LayoutInflater.Inflate(layoutResID, null, false));
        public virtual void SetContentView(View view) => window.SetContent(view);

        public T FindViewById<T>(int id) where T : View => window.Content?.FindViewById<T>(id);
        public View FindViewById(int id) => window.Content?.FindViewById(id);

        public void Finish() => AndroidStub.ActivityManager.Finish(this);
        public void FinishAffinity() => AndroidStub.ActivityManager.FinishAll();
        public void SetResult(Result resultCode) { this.resultCode = resultCode; resultData = null; }
        public void SetResult(Result resultCode, Intent data) { this.resultCode = resultCode; resultData = data; }

        public override void StartActivity(Intent intent) => AndroidStub.ActivityManager.StartActivity(intent, this, -1);
        public virtual void StartActivityForResult(Intent intent, int requestCode) => AndroidStub.ActivityManager.StartActivity(intent, this, requestCode);
        public virtual void StartActivityForResult(Type activityType, int requestCode) => StartActivityForResult(new Intent(this, activityType), requestCode);

        public void RunOnUiThread(Action action) => AndroidStub.UiLoop.RunOnUi(action);
        /// <summary>
        /// Only sets a flag here and calls no lifecycle method, unlike Android, where moving the
        /// task back pauses and stops its activities.
        /// </summary>
        public bool MoveTaskToBack(bool nonRoot) { AndroidStub.ActivityManager.MovedToBack = true; return true; }
        /// <summary>
        /// Does nothing here; in Android it makes OnCreateOptionsMenu and OnPrepareOptionsMenu run
        /// again.
        /// </summary>
        public void InvalidateOptionsMenu() { }
        /// <summary>
        /// Every permission is reported as granted, with no prompt, unlike Android, where the user
        /// may deny some.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode)
            => AndroidStub.UiLoop.Post(() => OnRequestPermissionsResult(requestCode, permissions, Array.ConvertAll(permissions, _ => Permission.Granted)));
    }
}
