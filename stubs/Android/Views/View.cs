// Stand-in for Android.Views.View (Mono.Android): a plain object that keeps its state and raises the
// events the code subscribes to; the host prints it and drives it by id name.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public enum MeasureSpecMode { Unspecified = 0, Exactly = 1073741824, AtMost = -2147483648 }

    public interface IViewParent { }

    public partial class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { }

        public Context Context { get; }
        public virtual int Id { get; set; } = -1;
        public Java.Lang.Object Tag { get; set; }
        public virtual ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public bool Focusable { get; set; } = true;
        public bool Selected { get; set; }
        public IViewParent Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        /// <summary>Resource name of the background (drawable or colour), or "#argb" when set by colour.</summary>
        public string Background { get; internal set; }

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) { Handled = handled; }
            public bool Handled { get; set; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
            public bool HasFocus { get; }
        }

        public interface IOnClickListener { void OnClick(View v); }
        IOnClickListener clickListener;
        public void SetOnClickListener(IOnClickListener l) => clickListener = l;

        public virtual bool PerformClick()
        {
            if (!Enabled) return false;
            OnClicked();
            bool handled = Click != null || clickListener != null;
            Click?.Invoke(this, EventArgs.Empty);
            clickListener?.OnClick(this);
            return handled;
        }

        /// <summary>Runs before the Click handlers (a CheckBox toggles here).</summary>
        protected internal virtual void OnClicked() { }

        public virtual bool PerformLongClick()
        {
            if (!Enabled || LongClick == null) return false;
            var e = new LongClickEventArgs(true);
            LongClick(this, e);
            return e.Handled;
        }

        public bool HasClickHandlers => Click != null || clickListener != null;

        public bool RequestFocus() { FocusChange?.Invoke(this, new FocusChangeEventArgs(true)); return true; }

        public T FindViewById<T>(int id) where T : View => FindViewTraversal(id) as T;
        public View FindViewById(int id) => FindViewTraversal(id);

        protected internal virtual View FindViewTraversal(int id) => id == Id ? this : null;

        public void SetBackgroundResource(int resid) => Background = AndroidStub.AppResources.NameOf(resid) ?? resid.ToString();

        public virtual void SetPadding(int left, int top, int right, int bottom) { }
        public void Invalidate() { }
        public void RequestLayout() { }
        public bool Post(Action action) { AndroidStub.UiLoop.Post(action); return true; }
        public bool PostDelayed(Action action, long delayMillis) { AndroidStub.UiLoop.PostDelayed(action, delayMillis); return true; }

        // Measure/layout: the stand-in has no renderer; sizes are taken from the measure specs (or a
        // line per view when unspecified) so that callers that draw a view to a bitmap get a size.
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public int Left { get; private set; }
        public int Top { get; private set; }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            MeasuredWidth = MeasureSpec.GetMode(widthMeasureSpec) == MeasureSpecMode.Unspecified ? 480 : MeasureSpec.GetSize(widthMeasureSpec);
            MeasuredHeight = MeasureSpec.GetMode(heightMeasureSpec) == MeasureSpecMode.Unspecified ? 40 * Math.Max(1, CountLeaves()) : MeasureSpec.GetSize(heightMeasureSpec);
        }

        internal virtual int CountLeaves() => 1;

        /// <summary>The window's layout pass after resume: each shown view takes the screen's width (720) and its measured height.</summary>
        internal static void LayoutPass(View v, int width)
        {
            if (v == null || v.Visibility == ViewStates.Gone) return;
            v.Measure(MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
            v.Layout(0, 0, v.MeasuredWidth, v.MeasuredHeight);
            foreach (var c in v.DescribeChildren()) LayoutPass(c, width);
        }

        public void Layout(int l, int t, int r, int b) { Left = l; Top = t; Width = r - l; Height = b - t; }

        /// <summary>The text or state the host prints after the type and id (null: nothing).</summary>
        protected internal virtual string DescribeState() => null;

        /// <summary>Children the host prints below this view (a ViewGroup's children, a list's rows).</summary>
        protected internal virtual IEnumerable<View> DescribeChildren() { yield break; }

        /// <summary>The state Android saves of a view with an id (null: none), put back when the view is made again.</summary>
        protected internal virtual object SaveState() => null;
        protected internal virtual void RestoreState(object state) { }

        /// <summary>Android's saveHierarchyState / restoreHierarchyState: the saved states of this view and the views in it, by id.</summary>
        internal virtual void SaveHierarchyState(Dictionary<int, object> states) { if (Id != -1 && SaveState() is object s) states[Id] = s; }
        internal virtual void RestoreHierarchyState(Dictionary<int, object> states) { if (Id != -1 && states.TryGetValue(Id, out var s)) RestoreState(s); }

        /// <summary>Called after inflation has set the view's own attributes, before its children are added.</summary>
        protected internal virtual void OnInflate(IAttributeSet attrs) { }

        /// <summary>Called when inflation has added all children.</summary>
        protected internal virtual void OnFinishInflate() { }

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3FFFFFFF) | (int)mode;
            public static MeasureSpecMode GetMode(int spec) => (MeasureSpecMode)(spec & unchecked((int)0xC0000000));
            public static int GetSize(int spec) => spec & 0x3FFFFFFF;
        }

        public static View Inflate(Context context, int resource, ViewGroup root) => LayoutInflater.From(context).Inflate(resource, root);
    }
}
