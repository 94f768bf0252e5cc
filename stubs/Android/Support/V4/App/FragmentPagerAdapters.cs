// Stand-in for Android.Support.V4.App.FragmentStatePagerAdapter and FragmentPagerAdapter (Android Support v4): pager
// pages that are fragments, added to the pager's container through the FragmentManager. The state adapter removes the
// fragment of a page that leaves the pager's range, keeping the state of its views, which the page's fragment gets back
// when the page is made again; the plain one only detaches (hides) it and reuses it by position.
using System.Collections.Generic;
using Android.Views;
using Android.Support.V4.View;

namespace Android.Support.V4.App
{
    public abstract class FragmentStatePagerAdapter : PagerAdapter
    {
        protected readonly FragmentManager fm;
        FragmentTransaction tx;
        Fragment primary;
        readonly Dictionary<int, Android.OS.Bundle> saved = new Dictionary<int, Android.OS.Bundle>();

        protected FragmentStatePagerAdapter(FragmentManager fm) { this.fm = fm; }

        public abstract Fragment GetItem(int position);

        public override void StartUpdate(ViewGroup container)
        {
            if (container.Id == -1) throw new System.InvalidOperationException("ViewPager with adapter " + this + " requires a view id");
        }

        protected FragmentTransaction Tx => tx ??= fm.BeginTransaction();

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var f = GetItem(position);
            if (saved.TryGetValue(position, out var s)) f.savedState = s;
            f.SetMenuVisibility(false);
            f.UserVisibleHint = false;
            Tx.Add(container.Id, f);
            return f;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            saved[position] = ((Fragment)@object).SaveState();
            Tx.Remove((Fragment)@object);
        }

        public override void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            var f = (Fragment)@object;
            if (f == primary) return;
            if (primary != null) { primary.SetMenuVisibility(false); primary.UserVisibleHint = false; }
            f.SetMenuVisibility(true); f.UserVisibleHint = true;
            primary = f;
        }

        public override void FinishUpdate(ViewGroup container)
        {
            if (tx == null) return;
            var t = tx; tx = null;
            t.CommitNowAllowingStateLoss();
        }

        public override bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object) => ((Fragment)@object).View == view;
    }

    public abstract class FragmentPagerAdapter : FragmentStatePagerAdapter
    {
        readonly Dictionary<int, Fragment> made = new Dictionary<int, Fragment>();
        protected FragmentPagerAdapter(FragmentManager fm) : base(fm) { }

        public virtual long GetItemId(int position) => position;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            if (made.TryGetValue(position, out var f) && f.FragmentManager == fm) { Tx.Show(f); return f; }
            f = (Fragment)base.InstantiateItem(container, position);
            made[position] = f;
            return f;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => Tx.Hide((Fragment)@object);
    }
}
