// Part of the Android stand-in (no Android counterpart): the host's runner. It loads the app assembly,
// starts an activity (the MainLauncher one unless told otherwise), runs the UI loop, performs typed
// commands on the top window and prints it as text. Host/Program.cs feeds it stdin; tests call it directly.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace AndroidStub.Host
{
    /// <summary>A view the host can type into ("type ID TEXT").</summary>
    public interface ITextInput { void Type(string text); }

    /// <summary>A view with rows or items ("item ID N": a click on row N, or a selection).</summary>
    public interface IItemView { void PerformItem(int position, bool longClick); }

    /// <summary>A view that shows a menu whose items the host can choose ("menu ID"), e.g. a navigation drawer.</summary>
    public interface IMenuView
    {
        IMenu Menu { get; }
        void PerformItem(IMenuItem item);
    }

    /// <summary>A row of a list, as printed ("row N:").</summary>
    public sealed class RowMarker : View
    {
        public RowMarker(int position, View row, string label = null) : base(null) { Position = position; Row = row; Label = label ?? "row " + position; }
        public int Position { get; }
        public View Row { get; }
        public string Label { get; }
        protected internal override IEnumerable<View> DescribeChildren() { if (Row != null) yield return Row; }
    }

    public sealed class Popup
    {
        public Popup(Menu menu, Func<IMenuItem, bool> choose, Action dismiss) { Menu = menu; Choose = choose; Dismiss = dismiss; }
        public Menu Menu { get; } public Func<IMenuItem, bool> Choose { get; } public Action Dismiss { get; }
    }

    public static class Popups
    {
        static readonly List<Popup> shown = new List<Popup>();
        public static void Show(Popup p) { lock (shown) shown.Add(p); }
        public static void Close(Menu m) { lock (shown) shown.RemoveAll(p => p.Menu == m); }
        public static Popup Top { get { lock (shown) return shown.LastOrDefault(); } }
        internal static void Reset() { lock (shown) shown.Clear(); }
    }

    public static class ScreenPrinter
    {
        /// <summary>A view tree as text: one line per shown view ("Type #id state"), rows indented below their list.</summary>
        public static string Print(View root)
        {
            var sb = new StringBuilder();
            Print(root, sb, 0);
            return sb.ToString();
        }

        static void Print(View v, StringBuilder sb, int depth)
        {
            if (v == null || v.Visibility == ViewStates.Gone) return;
            if (v is RowMarker rm)
            {
                sb.Append(' ', depth * 2).Append(rm.Label).Append(rm.Row == null ? "" : ":").Append('\n');
                if (rm.Row != null) Print(rm.Row, sb, depth + 1);
                return;
            }
            var state = v.DescribeState();
            var name = v.Id > 0 ? AppResources.NameOf(v.Id) : null;
            var children = v.DescribeChildren().ToList();
            bool plainContainer = v is ViewGroup && name == null && state == null && !v.HasClickHandlers && v.Enabled && v.Visibility == ViewStates.Visible && v.GetType().Namespace == "Android.Widget";
            if (!plainContainer)
            {
                sb.Append(' ', depth * 2).Append(v.GetType().Name);
                if (name != null) sb.Append(" #").Append(name);
                if (state != null) sb.Append(' ').Append(state.Replace("\n", " | "));
                if (!v.Enabled) sb.Append(" (disabled)");
                if (v.Visibility == ViewStates.Invisible) sb.Append(" (invisible)");
                sb.Append('\n');
            }
            foreach (var c in children) Print(c, sb, plainContainer ? depth : depth + 1);
        }

        public static string PrintMenu(IEnumerable<MenuItem> items, string indent)
            => string.Concat(items.Where(i => i.IsVisible).Select(i => indent + (AppResources.NameOf(i.ItemId) ?? i.ItemId.ToString()) + " \"" + i.TitleFormatted + "\""
                + (i.IsChecked ? " [x]" : "") + (i.IsEnabled ? "" : " (disabled)") + "\n"));
    }

    /// <summary>Runs an app: one at a time per process (the Android stand-in's state is global).</summary>
    public sealed class AppRunner : IDisposable
    {
        readonly List<string> errors = new List<string>();

        /// <summary>How long a command waits for the UI loop and background work to settle (PDV_HOST_IDLE_MS, default 30000).</summary>
        public int IdleTimeoutMs { get; set; } = int.TryParse(Environment.GetEnvironmentVariable("PDV_HOST_IDLE_MS"), out var ms) ? ms : 30000;
        public Assembly App { get; }
        public bool Ended => ActivityManager.Killed || (started && ActivityManager.Top == null);
        public Activity TopActivity => ActivityManager.Top;
        bool started;

        public AppRunner(Assembly app)
        {
            ResetGlobals();
            App = app;
            AppResources.Load(app);
            UiLoop.Start();
        }

        /// <summary>Loads the app assembly by path, its dependencies resolved from its deps.json and folder.</summary>
        public static AppRunner Load(string assemblyPath)
        {
            var full = System.IO.Path.GetFullPath(assemblyPath);
            var resolver = new AssemblyDependencyResolver(full);
            AssemblyLoadContext.Default.Resolving += (ctx, name) => resolver.ResolveAssemblyToPath(name) is string p ? ctx.LoadFromAssemblyPath(p) : null;
            AssemblyLoadContext.Default.ResolvingUnmanagedDll += (asm, name) => resolver.ResolveUnmanagedDllToPath(name) is string p ? System.Runtime.InteropServices.NativeLibrary.Load(p) : IntPtr.Zero;
            return new AppRunner(AssemblyLoadContext.Default.LoadFromAssemblyPath(full));
        }

        static void ResetGlobals()
        {
            UiLoop.Stop();
            ActivityManager.Reset();
            Device.UsePersonalFolder();
            Popups.Reset();
            Android.Support.V4.Content.LocalBroadcastManager.Reset();
            SharedPreferences.Reset();
            Application.Reset();
        }

        /// <summary>The activity marked [Activity(MainLauncher = true)] in the app.</summary>
        public Type MainLauncher => App.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
            ?? throw new InvalidOperationException("no activity with MainLauncher = true in " + App.GetName().Name);

        /// <summary>Starts an activity (default: the main launcher), waits until idle, returns the screen.</summary>
        public string Start(Type activity = null, Intent intent = null)
        {
            intent ??= new Intent(Intent.ActionMain);
            intent.Component = activity ?? MainLauncher;
            started = true;
            ActivityManager.StartActivity(intent, null, -1);
            return Settle();
        }

        string Settle()
        {
            if (!UiLoop.WaitIdle(IdleTimeoutMs)) errors.Add("still busy after " + IdleTimeoutMs + " ms");
            return Screen();
        }

        /// <summary>Runs code on the UI thread (e.g. to read a view's state) and returns its result.</summary>
        public T OnUi<T>(Func<T> f) => UiLoop.Invoke(f);

        /// <summary>The top window as text, with the toasts, intents leaving the app and errors since the last screen.</summary>
        public string Screen() => UiLoop.Invoke(() =>
        {
            var sb = new StringBuilder();
            while (UiLoop.Errors.TryDequeue(out var e)) errors.Add("exception: " + e.GetType().FullName + ": " + e.Message + FirstAppFrame(e));
            var top = ActivityManager.Top;
            if (top == null) sb.Append(ActivityManager.Killed ? "(the app's process ended)\n" : "(no activity: the app is closed)\n");
            else
            {
                sb.Append("== ").Append(top.GetType().Name).Append(" \"").Append(top.Title).Append("\" ==\n");
                var popup = Popups.Top;
                var dialog = ActivityManager.Dialogs.LastOrDefault();
                if (popup != null) sb.Append("-- popup menu --\n").Append(ScreenPrinter.PrintMenu(popup.Menu.AllItems(), "  "));
                else if (dialog != null) PrintDialog(dialog, sb);
                else
                {
                    var menu = top.window.OptionsMenu.AllItems().Where(i => i.IsVisible).ToList();
                    if (menu.Count > 0) sb.Append("menu: ").Append(ScreenPrinter.PrintMenu(menu, "").TrimEnd('\n').Replace("\n", ", ")).Append('\n');
                    sb.Append(ScreenPrinter.Print(top.ContentView));
                }
            }
            while (ActivityManager.Output.TryDequeue(out var line)) sb.Append(line).Append('\n');
            foreach (var e in errors) sb.Append("error: ").Append(e).Append('\n');
            errors.Clear();
            return sb.ToString();
        });

        static string FirstAppFrame(Exception e)
        {
            var st = new System.Diagnostics.StackTrace(e, true);
            var f = st.GetFrames()?.FirstOrDefault(fr => fr.GetMethod()?.DeclaringType?.Assembly != typeof(View).Assembly && fr.GetMethod()?.DeclaringType?.Namespace?.StartsWith("System") == false);
            return f == null ? "" : " (at " + f.GetMethod().DeclaringType?.Name + "." + f.GetMethod().Name + (f.GetFileLineNumber() > 0 ? ":" + f.GetFileLineNumber() : "") + ")";
        }

        static void PrintDialog(Dialog d, StringBuilder sb)
        {
            sb.Append("-- ").Append(d.GetType().Name).Append(d.Title != null ? " \"" + d.Title + "\"" : "").Append(d.Cancelable ? "" : " (not cancelable)").Append(" --\n");
            var state = d.DescribeState();
            if (!string.IsNullOrEmpty(state)) sb.Append(state).Append('\n');
            var view = (d as AlertDialog)?.View ?? d.ContentView;
            if (view != null) sb.Append(ScreenPrinter.Print(view));
            var buttons = d.DescribeButtons().ToList();
            if (buttons.Count > 0) sb.Append("buttons: ").Append(string.Join(" ", buttons.Select(b => "[" + b.role + " \"" + b.text + "\"]"))).Append('\n');
        }

        /// <summary>Runs one command line and returns the screen after it (an unknown command or id gives an "error:" line).</summary>
        public string Send(string line)
        {
            line = (line ?? "").Trim();
            if (line.Length == 0 || line == "screen") return Settle();
            var sp = line.IndexOf(' ');
            var cmd = sp < 0 ? line : line.Substring(0, sp);
            var rest = sp < 0 ? "" : line.Substring(sp + 1);
            try
            {
                switch (cmd)
                {
                    case "wait":
                        Thread.Sleep(int.Parse(rest, CultureInfo.InvariantCulture));
                        break;
                    case "quit":
                        Dispose();
                        return "";
                    default:
                        UiLoop.Invoke(() => Run(cmd, rest));
                        break;
                }
            }
            catch (Exception e)
            {
                var inner = e is AggregateException ag && ag.InnerExceptions.Count == 1 ? ag.InnerException : e;
                errors.Add(inner is CommandException ? inner.Message : inner.GetType().FullName + ": " + inner.Message + FirstAppFrame(inner));
            }
            return Settle();
        }

        sealed class CommandException : Exception { public CommandException(string m) : base(m) { } }

        void Run(string cmd, string rest)
        {
            var top = ActivityManager.Top ?? throw new CommandException("no activity");
            string first = rest, arg = "";
            var sp = rest.IndexOf(' ');
            if (sp >= 0) { first = rest.Substring(0, sp); arg = rest.Substring(sp + 1); }
            switch (cmd)
            {
                case "click":
                    {
                        var v = Find(first);
                        // A click on a disabled view is reported as a command error here; on
                        // Android a tap on a disabled view does nothing and raises no error.
                        if (!v.Enabled) throw new CommandException("view " + first + " is disabled");
                        if (!v.PerformClick()) ClickRow(v, false);
                        break;
                    }
                case "longclick":
                    {
                        var v = Find(first);
                        if (!v.PerformLongClick()) ClickRow(v, true);
                        break;
                    }
                case "type":
                    {
                        var v = Find(first);
                        if (v is ITextInput t) t.Type(arg);
                        else throw new CommandException("view " + first + " (" + v.GetType().Name + ") takes no text");
                        break;
                    }
                case "item":
                    {
                        var v = Find(first);
                        if (!(v is IItemView iv)) throw new CommandException("view " + first + " (" + v.GetType().Name + ") has no items");
                        if (!int.TryParse(arg, out var n)) throw new CommandException("item: a row number is needed");
                        iv.PerformItem(n, false);
                        break;
                    }
                case "menu": ChooseMenu(top, first); break;
                case "dialog":
                    {
                        var d = ActivityManager.Dialogs.LastOrDefault() ?? throw new CommandException("no dialog is shown");
                        if (!d.PressButton(rest)) throw new CommandException("the dialog has no button " + rest);
                        break;
                    }
                case "back":
                    {
                        if (Popups.Top is Popup p) { p.Dismiss(); break; }
                        var d = ActivityManager.Dialogs.LastOrDefault();
                        // Back on a dialog that is not cancelable is a command error here; on
                        // Android the key is ignored and the dialog stays shown.
                        if (d != null) { if (d.Cancelable) d.Cancel(); else throw new CommandException("the dialog is not cancelable"); break; }
                        top.OnBackPressed();
                        break;
                    }
                default: throw new CommandException("unknown command " + cmd + " (screen, click, longclick, type, item, menu, dialog, back, wait, quit)");
            }
        }

        /// <summary>A click on a view without handlers goes up to a clickable parent, or to the row of a list (its item click).</summary>
        static void ClickRow(View v, bool longClick)
        {
            for (var p = v; p != null; p = p.Parent as View)
            {
                if (p.Parent is AdapterView av && FindRowPosition(av, p) is int pos) { av.PerformItem(pos, longClick); return; }
                if (p != v && !longClick && p.HasClickHandlers) { p.PerformClick(); return; }
            }
        }

        static int? FindRowPosition(AdapterView av, View row)
        {
            for (int i = 0; i < Math.Min(av.Count, AdapterView.PrintedRows); i++) if (av.GetRow(i) == row) return i;
            return null;
        }

        void ChooseMenu(Activity top, string name)
        {
            if (Popups.Top is Popup p)
            {
                var pi = FindItem(p.Menu.AllItems(), name) ?? throw new CommandException("the popup menu has no item " + name);
                p.Choose(pi);
                return;
            }
            if (name == "home" || name == "android:home")
            {
                var home = new Menu(top).Add(0, Android.Resource.Id.Home, 0, "home");
                if (!top.OnOptionsItemSelected(home)) foreach (var o in top.menuOwners.ToArray()) if (o.OptionsItemSelected(home)) break;
                return;
            }
            var item = FindItem(top.window.OptionsMenu.AllItems(), name);
            if (item != null)
            {
                if (!item.IsEnabled) throw new CommandException("menu item " + name + " is disabled");
                if (!top.OnOptionsItemSelected(item)) foreach (var o in top.menuOwners.ToArray()) if (o.OptionsItemSelected(item)) break;
                return;
            }
            foreach (var mv in Walk(RootOfTopWindow()).OfType<IMenuView>())
            {
                var mi = FindItem(((Menu)mv.Menu).AllItems(), name);
                if (mi != null) { mv.PerformItem(mi); return; }
            }
            throw new CommandException("no menu item " + name);
        }

        static MenuItem FindItem(IEnumerable<MenuItem> items, string name)
            => items.FirstOrDefault(i => i.IsVisible && (AppResources.NameOf(i.ItemId) == name || (i.TitleFormatted != null && i.TitleFormatted.Equals(name, StringComparison.OrdinalIgnoreCase))));

        View RootOfTopWindow()
        {
            var d = ActivityManager.Dialogs.LastOrDefault();
            if (d != null) return (d as AlertDialog)?.View ?? d.ContentView;
            return ActivityManager.Top?.ContentView;
        }

        /// <summary>Views in print order, shown ones only (rows included).</summary>
        static IEnumerable<View> Walk(View v)
        {
            if (v == null || v.Visibility == ViewStates.Gone) yield break;
            if (!(v is RowMarker)) yield return v;
            foreach (var c in v.DescribeChildren()) foreach (var x in Walk(c)) yield return x;
        }

        /// <summary>A view of the top window by id name ("txtLogin", "android:text1"), or by its text; "name:N" is the N-th match (0-based).</summary>
        View Find(string spec)
        {
            var root = RootOfTopWindow() ?? throw new CommandException("the window has no views");
            int index = 0;
            var colon = spec.LastIndexOf(':');
            if (colon > 0 && int.TryParse(spec.Substring(colon + 1), out var n)) { index = n; spec = spec.Substring(0, colon); }
            var id = AppResources.Id("id", spec);
            var all = Walk(root).ToList();
            var matches = id != 0 ? all.Where(v => v.Id == id).ToList() : new List<View>();
            if (matches.Count == 0) matches = all.Where(v => v is TextView t && t.Text == spec).ToList();
            if (matches.Count == 0) throw new CommandException("no view " + spec + " in the top window");
            if (index >= matches.Count) throw new CommandException("only " + matches.Count + " views " + spec);
            return matches[index];
        }

        public void Dispose()
        {
            UiLoop.Stop();
            ResetGlobals();
        }
    }
}
