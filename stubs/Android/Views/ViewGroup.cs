// Stand-in for Android.Views.ViewGroup (Mono.Android): a view holding child views in order.
using System.Collections.Generic;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    public class ViewGroup : View, IViewParent
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int ChildCount => children.Count;
        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;
        public int IndexOfChild(View child) => children.IndexOf(child);

        public virtual void AddView(View child) => AddView(child, -1);
        public virtual void AddView(View child, ViewGroup.LayoutParams lp) { child.LayoutParameters = lp; AddView(child, -1); }
        public virtual void AddView(View child, int index)
        {
            // A child that already has a parent is moved here, whereas Android throws
            // IllegalStateException until the old parent removes it.
            if (child.Parent is ViewGroup old) old.RemoveView(child);
            // An index beyond the child count appends, whereas Android throws
            // IndexOutOfBoundsException; a negative index appends in both.
            if (index < 0 || index > children.Count) children.Add(child); else children.Insert(index, child);
            child.Parent = this;
        }
        public virtual void RemoveView(View child) { if (children.Remove(child)) child.Parent = null; }
        public virtual void RemoveAllViews() { foreach (var c in children) c.Parent = null; children.Clear(); }
        public void RemoveViewAt(int index) => RemoveView(children[index]);

        protected internal override View FindViewTraversal(int id)
        {
            if (id == Id) return this;
            foreach (var c in children)
            {
                var v = c.FindViewTraversal(id);
                if (v != null) return v;
            }
            return null;
        }

        protected internal override IEnumerable<View> DescribeChildren() => children.ToArray();

        /// <summary>False for a list, whose rows Android does not save (dispatchFreezeSelfOnly).</summary>
        internal virtual bool SavesChildren => true;
        internal override void SaveHierarchyState(Dictionary<int, object> states) { base.SaveHierarchyState(states); if (SavesChildren) foreach (var c in children) c.SaveHierarchyState(states); }
        internal override void RestoreHierarchyState(Dictionary<int, object> states) { base.RestoreHierarchyState(states); if (SavesChildren) foreach (var c in children.ToArray()) c.RestoreHierarchyState(states); }

        internal override int CountLeaves()
        {
            int n = 0;
            foreach (var c in children) if (c.Visibility != ViewStates.Gone) n += c.CountLeaves();
            return n;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1, FillParent = -1, WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public int LeftMargin, TopMargin, RightMargin, BottomMargin;
            public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
        }
    }

    [System.Flags]
    public enum GravityFlags
    {
        NoGravity = 0, Left = 3, Right = 5, Top = 48, Bottom = 80, CenterVertical = 16, CenterHorizontal = 1,
        Center = 17, Start = 8388611, End = 8388613, FillHorizontal = 7, FillVertical = 112, Fill = 119
    }
}
