// Part of the Android stand-in (no Android counterpart): the activity back stack and the windows above it.
// Starting, finishing and results run on the UI loop, after the current message, as in Android.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace AndroidStub
{
    /// <summary>A fragment (or other part) that adds items to its activity's options menu.</summary>
    public interface IOptionsMenuOwner
    {
        void CreateOptionsMenu(Android.Views.IMenu menu, Android.Views.MenuInflater inflater);
        bool OptionsItemSelected(Android.Views.IMenuItem item);
    }

    /// <summary>An activity's window: its content view and its options menu (made on first use).</summary>
    public sealed class Window
    {
        readonly Activity activity;
        Menu menu;
        public Window(Activity a) { activity = a; }
        public Android.Views.View Content { get; private set; }
        internal void SetContent(Android.Views.View v) { Content = v; menu = null; }
        internal void InvalidateMenu() => menu = null;

        /// <summary>The options menu as Android builds it: the activity's items, then those of its menu owners.</summary>
        public Menu OptionsMenu
        {
            get
            {
                if (menu != null) return menu;
                // AppCompat activities get a MenuBuilder, others a plain Menu; the menu is built
                // once and kept until SetContent or InvalidateMenu clears it.
                var m = activity is Android.Support.V7.App.AppCompatActivity ? new Android.Support.V7.View.Menu.MenuBuilder(activity) : new Menu(activity);
                if (activity.OnCreateOptionsMenu(m))
                {
                    foreach (var o in activity.menuOwners.ToArray()) o.CreateOptionsMenu(m, activity.MenuInflater);
                    activity.OnPrepareOptionsMenu(m);
                }
                return menu = m;
            }
        }
    }

    public static class ActivityManager
    {
        sealed class Record { public Activity Activity; public Activity Caller; public int RequestCode; }
        static readonly List<Record> stack = new List<Record>();
        internal static readonly List<Dialog> dialogs = new List<Dialog>();

        /// <summary>Lines the host prints with the next screen: toasts, intents leaving the app, crashes.</summary>
        public static readonly ConcurrentQueue<string> Output = new ConcurrentQueue<string>();

        public static bool MovedToBack { get; internal set; }
        public static bool Killed { get; private set; }
        public static Activity Top { get { lock (stack) return stack.Count == 0 ? null : stack[stack.Count - 1].Activity; } }
        public static IReadOnlyList<Activity> Activities { get { lock (stack) return stack.Select(r => r.Activity).ToList(); } }

        /// <summary>The shown dialogs of the top activity (or of no activity), last shown last.</summary>
        public static IReadOnlyList<Dialog> Dialogs
        {
            get { var top = Top; lock (dialogs) return dialogs.Where(d => d.OwnerActivity == null || d.OwnerActivity == top).ToList(); }
        }

        internal static void AddDialog(Dialog d) { lock (dialogs) { dialogs.Remove(d); dialogs.Add(d); } }
        internal static void RemoveDialog(Dialog d) { lock (dialogs) dialogs.Remove(d); }

        public static string LabelOf(Type t)
        {
            var label = t.GetCustomAttribute<ActivityAttribute>()?.Label;
            return label != null ? AppResources.ResolveText(label) : AppResources.AppLabel ?? t.Name;
        }

        public static void Reset()
        {
            lock (stack) stack.Clear();
            lock (dialogs) dialogs.Clear();
            while (Output.TryDequeue(out _)) { }
            Killed = false; MovedToBack = false;
        }

        public static void StartActivity(Intent intent, Activity caller, int requestCode)
            => UiLoop.Post(() => Launch(intent, caller, requestCode));

        static void Launch(Intent intent, Activity caller, int requestCode)
        {
            if (Killed) return;
            // An intent without a component never resolves to an activity of this app here, even
            // an implicit one that Android would match. It is written to Output, and when a result
            // is asked for, OutsideApps answers it: a null answer gives Canceled, any other Ok.
            if (intent.Component == null)
            {
                Output.Enqueue("intent leaving the app: " + (intent.Action == Intent.ActionChooser && intent.Extras?.Get(Intent.ExtraIntent) is Intent inner
                    ? "chooser \"" + intent.GetStringExtra(Intent.ExtraTitle) + "\" for " + inner : intent.ToString()));
                if (caller != null && requestCode >= 0) { var data = OutsideApps.Answer(intent); caller.PerformActivityResult(requestCode, data != null ? Result.Ok : Result.Canceled, data); }
                return;
            }
            var type = intent.Component;
            if (!typeof(Activity).IsAssignableFrom(type)) throw new ActivityNotFoundException("No Activity found to handle " + intent);
            var attr = type.GetCustomAttribute<ActivityAttribute>();
            var mode = attr?.LaunchMode ?? LaunchMode.Multiple;
            Record existing;
            lock (stack) existing = stack.LastOrDefault(r => r.Activity.GetType() == type && !r.Activity.IsFinishing);
            var top = Top;

            bool singleTop = mode == LaunchMode.SingleTop || (intent.Flags & ActivityFlags.SingleTop) != 0;
            // SingleInstance is handled the same as SingleTask: the activity stays on the one
            // stack. Android gives it a task of its own.
            if (existing != null && (mode == LaunchMode.SingleTask || mode == LaunchMode.SingleInstance || (intent.Flags & ActivityFlags.ClearTop) != 0))
            {
                List<Record> above;
                lock (stack) above = stack.Skip(stack.IndexOf(existing) + 1).ToList();
                foreach (var r in Enumerable.Reverse(above)) Destroy(r, top == r.Activity);
                if (mode != LaunchMode.Multiple || singleTop) { Reuse(existing.Activity, intent, existing.Activity == top); return; }
                Destroy(existing, existing.Activity == top || above.Any(r => r.Activity == top));
                top = Top;
            }
            else if (existing != null && singleTop && existing.Activity == top) { Reuse(top, intent, true); return; }

            var a = (Activity)Activator.CreateInstance(type);
            a.Intent = intent;
            var rec = new Record { Activity = a, Caller = caller, RequestCode = requestCode };
            top?.PerformPause();
            lock (stack) stack.Add(rec);
            a.PerformCreate(null);
            if (!a.IsFinishing) { a.PerformStart(); a.PerformResume(); }
            if (top != null)
            {
                top.PerformStop();
                // A NoHistory activity is destroyed as soon as another activity starts above it;
                // its caller still gets its result through Destroy.
                if (top.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true && !top.IsFinishing)
                {
                    top.IsFinishing = true;
                    Record r; lock (stack) r = stack.FirstOrDefault(x => x.Activity == top);
                    if (r != null) Destroy(r, false);
                }
            }
        }

        static void Reuse(Activity a, Intent intent, bool wasTop)
        {
            if (wasTop) a.PerformPause();
            a.Intent = intent;
            a.PerformNewIntent(intent);
            if (!wasTop) { a.PerformRestart(); a.PerformStart(); }
            a.PerformResume();
        }

        /// <summary>Destroys a record's activity and delivers its result to the caller.</summary>
        static void Destroy(Record r, bool resumed)
        {
            var a = r.Activity;
            a.IsFinishing = true;
            if (resumed) { a.PerformPause(); a.PerformStop(); }
            lock (stack) stack.Remove(r);
            lock (dialogs) dialogs.RemoveAll(d => d.OwnerActivity == a);
            a.PerformDestroy();
            a.IsDestroyed = true;
            if (r.Caller != null && r.RequestCode >= 0 && !r.Caller.IsDestroyed)
                r.Caller.PerformActivityResult(r.RequestCode, a.resultCode, a.resultData);
        }

        public static void Finish(Activity a)
        {
            if (a.IsFinishing && a.IsDestroyed) return;
            a.IsFinishing = true;
            UiLoop.Post(() =>
            {
                Record r; bool wasTop;
                lock (stack) { r = stack.FirstOrDefault(x => x.Activity == a); wasTop = r != null && stack[stack.Count - 1] == r; }
                if (r == null) return;
                Destroy(r, wasTop);
                var next = Top;
                if (wasTop && next != null) { next.PerformRestart(); next.PerformStart(); next.PerformResume(); }
            });
        }

        public static void FinishAll()
        {
            List<Record> all; lock (stack) all = stack.ToList();
            foreach (var r in all) r.Activity.IsFinishing = true;
            UiLoop.Post(() => { foreach (var r in Enumerable.Reverse(all)) Destroy(r, r.Activity == Top); });
        }

        /// <summary>The process ends: every activity is gone at once (no lifecycle calls, as with a kill).</summary>
        internal static void KillApp()
        {
            Killed = true;
            lock (stack) stack.Clear();
            lock (dialogs) dialogs.Clear();
            Output.Enqueue("process killed");
        }
    }

    public sealed class WindowManager : Java.Lang.Object, Android.Views.IWindowManager
    {
        /// <summary>
        /// Each call returns a new Display.
        /// </summary>
        public Android.Views.Display DefaultDisplay => new Android.Views.Display();
    }
}

namespace Android.Content
{
    public class ActivityNotFoundException : Exception { public ActivityNotFoundException(string m) : base(m) { } }
}

namespace Android.Views
{
    public interface IWindowManager { Display DefaultDisplay { get; } }

    public class Display : Java.Lang.Object
    {
        /// <summary>
        /// The size is always 720 by 1280 here, whatever the host. Only width and height are set,
        /// while Android fills every field of the metrics, density included.
        /// </summary>
        public void GetMetrics(Android.Util.DisplayMetrics outMetrics) { outMetrics.WidthPixels = 720; outMetrics.HeightPixels = 1280; }
        public int Width => 720;
        public int Height => 1280;
    }
}
