// Stand-in for Android.Support.V4.Widget.DrawerLayout (Android Support v4): a layout whose children after the first
// with a layout_gravity of start/left or end/right (by default: start) are drawers; it keeps which drawers are open and raises the
// DrawerOpened/DrawerClosed events. Closed drawers are not shown (printed).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.Widget
{
    using View = Android.Views.View;

    public class DrawerLayout : ViewGroup
    {
        public class DrawerEventArgs : EventArgs
        {
            public DrawerEventArgs(View drawerView) { DrawerView = drawerView; }
            public View DrawerView { get; }
        }

        readonly Dictionary<View, int> gravity = new Dictionary<View, int>();
        readonly HashSet<View> open = new HashSet<View>();

        public DrawerLayout(Context context) : base(context) { }
        public DrawerLayout(Context context, IAttributeSet attrs) : this(context) { }

        public event EventHandler<DrawerEventArgs> DrawerOpened;
        public event EventHandler<DrawerEventArgs> DrawerClosed;

        /// <summary>Layout inflation hands each child's attributes here before adding it.</summary>
        internal void SetChildGravity(View child, string layoutGravity)
        {
            int g = 0;
            foreach (var p in (layoutGravity ?? "").Split('|'))
                g |= p.Trim() switch { "start" => Android.Support.V4.View.GravityCompat.Start, "left" => 3, "end" => Android.Support.V4.View.GravityCompat.End, "right" => 5, _ => 0 };
            if (g != 0) gravity[child] = g;
        }

        /// <summary>Children after the first whose gravity was not given are start drawers (the usual layout:
        /// content first, then the navigation view with layout_gravity="start").</summary>
        protected internal override void OnFinishInflate()
        {
            base.OnFinishInflate();
            for (int i = 1; i < ChildCount; i++) if (!gravity.ContainsKey(GetChildAt(i))) gravity[GetChildAt(i)] = Android.Support.V4.View.GravityCompat.Start;
        }

        static bool Matches(int childGravity, int wanted)
        {
            bool StartSide(int g) => (g & 0x800007) == Android.Support.V4.View.GravityCompat.Start || (g & 7) == 3;
            return StartSide(childGravity) == StartSide(wanted);
        }

        View FindDrawer(int g) => gravity.Keys.FirstOrDefault(v => v.Parent == this && Matches(gravity[v], g))
                                 ?? throw new ArgumentException("No drawer view found with gravity " + g);

        public bool IsDrawerOpen(int g) => gravity.Keys.Any(v => v.Parent == this && Matches(gravity[v], g) && open.Contains(v));
        public bool IsDrawerOpen(View drawer) => open.Contains(drawer);

        public void OpenDrawer(int g) => OpenDrawer(FindDrawer(g));
        public void OpenDrawer(int g, bool animate) => OpenDrawer(g);
        public void OpenDrawer(View drawer)
        {
            if (!gravity.ContainsKey(drawer)) throw new ArgumentException("View " + drawer + " is not a sliding drawer");
            if (open.Add(drawer)) DrawerOpened?.Invoke(this, new DrawerEventArgs(drawer));
        }

        public void CloseDrawer(int g) => CloseDrawer(FindDrawer(g));
        public void CloseDrawer(View drawer) { if (open.Remove(drawer)) DrawerClosed?.Invoke(this, new DrawerEventArgs(drawer)); }
        public void CloseDrawers() { foreach (var d in open.ToList()) CloseDrawer(d); }

        protected internal override IEnumerable<View> DescribeChildren()
            => base.DescribeChildren().Where(c => !gravity.ContainsKey(c) || open.Contains(c));
    }
}
