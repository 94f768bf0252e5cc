// Stand-in for Android.Support.V4.App.FragmentManager and FragmentTransaction (Android Support v4): adds, replaces,
// removes, shows and hides fragments in containers of the activity (or of a parent fragment's view), keeps a back stack
// of transactions, and moves every fragment through its lifecycle in step with the activity.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;

namespace Android.Support.V4.App
{
    public class FragmentManager : Java.Lang.Object
    {
        public const int PopBackStackInclusive = 1;
        internal const int Initializing = 0, Created = 1, ActivityCreated = 2, Started = 3, Resumed = 4;

        internal readonly FragmentActivity activity;
        readonly Fragment parent;
        readonly List<Fragment> added = new List<Fragment>();
        readonly List<FragmentTransaction> backStack = new List<FragmentTransaction>();
        int state;

        internal FragmentManager(FragmentActivity activity, Fragment parent = null) { this.activity = activity; this.parent = parent; }

        public IList<Fragment> Fragments => added.ToList();
        public int BackStackEntryCount => backStack.Count;

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public Fragment FindFragmentById(int id) => added.LastOrDefault(f => f.containerId == id) ?? added.LastOrDefault(f => f.View != null && f.View.Id == id);
        public Fragment FindFragmentByTag(string tag) => added.LastOrDefault(f => f.Tag == tag);

        /// <summary>
        /// Unlike the support library, this stub runs none of the transactions waiting on the UI
        /// loop and always gives false.
        /// </summary>
        public bool ExecutePendingTransactions() => false;

        public void PopBackStack() => AndroidStub.UiLoop.Post(() => PopBackStackImmediate());

        /// <summary>Undoes the last transaction added to the back stack; false when the stack is empty.</summary>
        public bool PopBackStackImmediate()
        {
            if (backStack.Count == 0) return false;
            var t = backStack[^1];
            backStack.RemoveAt(backStack.Count - 1);
            t.Undo();
            return true;
        }

        internal void Push(FragmentTransaction t) => backStack.Add(t);

        internal ViewGroup Container(int id)
        {
            if (id == 0) return null;
            var root = parent != null ? parent.View : activity?.ContentView;
            var v = root?.FindViewById(id) as ViewGroup;
            if (v == null && root != null) throw new ArgumentException("No view found for id 0x" + id.ToString("x") + " (" + AndroidStub.AppResources.NameOf(id) + ") for fragment");
            return v;
        }

        internal bool Contains(Fragment f) => added.Contains(f);

        internal void AddFragment(Fragment f, int containerId, string tag)
        {
            if (added.Contains(f)) throw new InvalidOperationException("Fragment already added: " + f);
            f.manager = this; f.containerId = containerId; if (tag != null) f.Tag = tag;
            added.Add(f);
            activity?.menuOwners.Add(f);
            MoveTo(f, state);
            InvalidateMenu();
        }

        internal void RemoveFragment(Fragment f)
        {
            if (!added.Remove(f)) return;
            MoveTo(f, Initializing);
            activity?.menuOwners.Remove(f);
            f.manager = null;
            InvalidateMenu();
        }

        internal void SetHidden(Fragment f, bool hidden)
        {
            if (f.IsHidden == hidden) return;
            f.IsHidden = hidden;
            if (f.View != null) f.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
            f.OnHiddenChanged(hidden);
            InvalidateMenu();
        }

        /// <summary>Moves the manager (and all its fragments) to a lifecycle state of its activity.</summary>
        internal void Dispatch(int newState)
        {
            state = newState;
            foreach (var f in added.ToList()) MoveTo(f, newState);
        }

        void MoveTo(Fragment f, int target)
        {
            while (f.state < target)
            {
                switch (f.state)
                {
                    case Initializing: f.PerformCreate(f.savedState); break;
                    case Created: f.PerformCreateView(Container(f.containerId)); break;
                    case ActivityCreated: f.OnStart(); break;
                    case Started: f.OnResume(); break;
                }
                f.state++;
                f.ChildManagerOrNull?.Dispatch(Math.Min(f.state, state));
            }
            while (f.state > target)
            {
                f.ChildManagerOrNull?.Dispatch(f.state - 1);
                switch (f.state)
                {
                    case Resumed: f.OnPause(); break;
                    case Started: f.OnStop(); break;
                    case ActivityCreated: f.PerformDestroyView(); break;
                    case Created: f.OnDestroy(); f.OnDetach(); break;
                }
                f.state--;
            }
        }

        internal void InvalidateMenu() => activity?.InvalidateOptionsMenuInternal();
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        sealed class Op { public string Kind; public Fragment Fragment; public int Container; public string Tag; public List<Fragment> Removed; }

        readonly FragmentManager manager;
        readonly List<Op> ops = new List<Op>();
        bool committed, addToBackStack;

        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Add(containerViewId, fragment, null);
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { ops.Add(new Op { Kind = "add", Fragment = fragment, Container = containerViewId, Tag = tag }); return this; }
        public FragmentTransaction Add(Fragment fragment, string tag) => Add(0, fragment, tag);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) { ops.Add(new Op { Kind = "replace", Fragment = fragment, Container = containerViewId, Tag = tag }); return this; }
        public FragmentTransaction Remove(Fragment fragment) { ops.Add(new Op { Kind = "remove", Fragment = fragment }); return this; }
        public FragmentTransaction Show(Fragment fragment) { ops.Add(new Op { Kind = "show", Fragment = fragment }); return this; }
        public FragmentTransaction Hide(Fragment fragment) { ops.Add(new Op { Kind = "hide", Fragment = fragment }); return this; }
        /// <summary>
        /// The name is ignored in this stub, whereas the support library keeps it on the back stack
        /// entry.
        /// </summary>
        public FragmentTransaction AddToBackStack(string name) { addToBackStack = true; return this; }
        /// <summary>
        /// The transition is ignored in this stub, whereas the support library uses it to animate
        /// the change.
        /// </summary>
        public FragmentTransaction SetTransition(int transit) => this;

        /// <summary>Runs the transaction on the UI loop after the current message, as Android does.</summary>
        public int Commit() { Check(); AndroidStub.UiLoop.Post(Run); return 0; }
        /// <summary>
        /// Commit gives 0 in this stub whether or not the transaction joins the back stack, and it
        /// never checks for lost state. The support library gives the back stack entry id, or a
        /// negative number when there is none.
        /// </summary>
        public int CommitAllowingStateLoss() => Commit();
        /// <summary>
        /// In this stub, CommitNow also runs a transaction added to the back stack and pushes it
        /// there. The support library throws in that case.
        /// </summary>
        public void CommitNow() { Check(); Run(); }
        public void CommitNowAllowingStateLoss() => CommitNow();

        void Check() { if (committed) throw new InvalidOperationException("commit already called"); committed = true; }

        void Run()
        {
            foreach (var op in ops)
            {
                switch (op.Kind)
                {
                    case "add": manager.AddFragment(op.Fragment, op.Container, op.Tag); break;
                    case "replace":
                        op.Removed = manager.Fragments.Where(f => f.containerId == op.Container && f != op.Fragment).ToList();
                        foreach (var f in op.Removed) manager.RemoveFragment(f);
                        if (!manager.Contains(op.Fragment)) manager.AddFragment(op.Fragment, op.Container, op.Tag);
                        break;
                    case "remove": manager.RemoveFragment(op.Fragment); break;
                    case "show": manager.SetHidden(op.Fragment, false); break;
                    case "hide": manager.SetHidden(op.Fragment, true); break;
                }
            }
            if (addToBackStack) manager.Push(this);
        }

        internal void Undo()
        {
            for (int i = ops.Count - 1; i >= 0; i--)
            {
                var op = ops[i];
                switch (op.Kind)
                {
                    case "add": manager.RemoveFragment(op.Fragment); break;
                    case "replace":
                        manager.RemoveFragment(op.Fragment);
                        foreach (var f in op.Removed) manager.AddFragment(f, op.Container, f.Tag);
                        break;
                    case "remove": manager.AddFragment(op.Fragment, op.Fragment.containerId, op.Fragment.Tag); break;
                    case "show": manager.SetHidden(op.Fragment, true); break;
                    case "hide": manager.SetHidden(op.Fragment, false); break;
                }
            }
        }
    }
}
