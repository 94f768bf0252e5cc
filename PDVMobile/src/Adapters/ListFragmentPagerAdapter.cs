/*
 * Feeds a view pager with a fixed list of fragments and a matching list of tab titles, both given
 * by the caller and paired by index. FragmentStatePagerAdapter asks GetItem for the fragment at a
 * position and GetPageTitleFormatted for its title.
 */
using Android.Content;
using Android.Support.V4.App;
using Java.Lang;
using PDVMobile.Fragments;
using System.Collections.Generic;

namespace PDVMobile.Adapters
{
    internal class ListFragmentPagerAdapter : FragmentStatePagerAdapter
    {
        private Context context;
        private List<FragmentBase> listFragments = new List<FragmentBase>();
        private List<string> listTitle = new List<string>();

        public ListFragmentPagerAdapter(FragmentManager fm, List<FragmentBase> listFragments, List<string> listTitle) : base(fm)
        {
            this.listTitle = listTitle;
            this.listFragments = listFragments;
        }

        public override int Count
        {
            get { return listFragments.Count; }
        }

        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            return listFragments[position];
        }

        /// <summary>
        /// Title i belongs to fragment i, so a title list shorter than the fragment list throws
        /// ArgumentOutOfRangeException here. The text is wrapped in a Java string because the
        /// method returns an ICharSequence.
        /// </summary>
        public override ICharSequence GetPageTitleFormatted(int position)
        {
            ICharSequence title = new Java.Lang.String(listTitle[position]);
            return title;
        }
    }
}
