// Stand-in for Android.Widget.TextView, EditText, Button and the compound buttons, RadioGroup and
// CheckedTextView (Mono.Android): they keep their text and state; setting Text raises the text-change
// events and watchers; a click toggles a compound button and raises CheckedChange.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum TextAlignment { Inherit = 0, Gravity = 1, TextStart = 2, TextEnd = 3, Center = 4 }

    public class TextView : View, AndroidStub.Host.ITextInput
    {
        string text = "";
        readonly List<ITextWatcher> watchers = new List<ITextWatcher>();
        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        public virtual string Text
        {
            get => text;
            set => SetTextInternal(value ?? "");
        }

        void SetTextInternal(string value)
        {
            var old = text;
            var oldSeq = new Java.Lang.String(old);
            foreach (var w in watchers.ToArray()) w.BeforeTextChanged(oldSeq, 0, old.Length, value.Length);
            BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(oldSeq, 0, old.Length, value.Length));
            text = value;
            var seq = new Java.Lang.String(value);
            foreach (var w in watchers.ToArray()) w.OnTextChanged(seq, 0, old.Length, value.Length);
            TextChanged?.Invoke(this, new TextChangedEventArgs(seq, 0, old.Length, value.Length));
            foreach (var w in watchers.ToArray()) w.AfterTextChanged(EditableText);
            AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(EditableText));
        }

        public Java.Lang.ICharSequence TextFormatted { get => new Java.Lang.String(text); set => Text = value?.ToString(); }
        public IEditable EditableText => new Editable(() => text, v => Text = v);
        public void SetText(string t, BufferType type) => Text = t;
        public void SetText(int resId) => Text = Context.GetString(resId);
        public void Append(string t) => Text = text + t;
        public string Hint { get; set; }
        public string Error { get; set; }
        public string InputTypeName { get; set; }
        public InputTypes InputType { get; set; }
        public GravityFlags Gravity { get; set; }
        public float TextSize { get; set; } = 14;
        public int TextColor { get; private set; }
        public int MaxLines { get; set; }
        public void SetTextColor(Android.Graphics.Color color) => TextColor = color.ToArgb();
        /// <summary>
        /// The unit is ignored here, so the size is stored as given, while Android converts it by
        /// its unit, for example by screen density for Dip, before using it.
        /// </summary>
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;
        /// <summary>
        /// An empty body: Android limits the view to one line, while this stub keeps any number of
        /// lines.
        /// </summary>
        public void SetSingleLine(bool singleLine) { }
        public void SetMaxLines(int maxLines) => MaxLines = maxLines;
        /// <summary>
        /// An empty body: Android makes the view exactly that many lines tall.
        /// </summary>
        public void SetLines(int lines) { }
        public void SetError(string error, Android.Graphics.Drawables.Drawable icon) => Error = error;
        public void AddTextChangedListener(ITextWatcher watcher) => watchers.Add(watcher);
        public void RemoveTextChangedListener(ITextWatcher watcher) => watchers.Remove(watcher);
        /// <summary>
        /// An empty body: Android shows the drawables with those resource ids around the text,
        /// while this stub shows none.
        /// </summary>
        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom) { }

        public enum BufferType { Normal, Spannable, Editable }

        void AndroidStub.Host.ITextInput.Type(string value) { if (!Enabled) throw new InvalidOperationException("the view is disabled"); Text = value; }

        protected internal override string DescribeState()
        {
            var pw = InputTypeName != null && InputTypeName.Contains("Password");
            var shown = pw ? new string('*', text.Length) : text;
            return "\"" + shown.Replace("\n", "\\n") + "\"" + (text.Length == 0 && !string.IsNullOrEmpty(Hint) ? " hint=\"" + Hint + "\"" : "")
                + (Error != null ? " error=\"" + Error + "\"" : "");
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int SelectionStart { get; private set; }
        public int SelectionEnd { get; private set; }
        /// <summary>
        /// For a position beyond the text this stub throws System.IndexOutOfRangeException, while
        /// Android throws java.lang.IndexOutOfBoundsException.
        /// </summary>
        public void SetSelection(int index) { if (index < 0 || index > Text.Length) throw new IndexOutOfRangeException("setSpan (" + index + " ... " + index + ") ends beyond length " + Text.Length); SelectionStart = SelectionEnd = index; }
        /// <summary>
        /// Only start is checked here, so an end beyond the text's length is kept, while Android
        /// throws for it.
        /// </summary>
        public void SetSelection(int start, int stop) { SetSelection(start); SelectionEnd = stop; }
        public void SelectAll() { SelectionStart = 0; SelectionEnd = Text.Length; }
        protected internal override object SaveState() => Text;
        protected internal override void RestoreState(object state) => Text = (string)state;
    }

    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context) : base(context) { }
        public IListAdapter Adapter { get; set; }
        public int Threshold { get; set; }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class CompoundButton : Button
    {
        bool isChecked, broadcasting;
        public CompoundButton(Context context) : base(context) { }
        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }

        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                if (broadcasting) return;
                broadcasting = true;
                try { CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value)); (Parent as RadioGroup)?.ChildChecked(this); }
                finally { broadcasting = false; }
            }
        }
        public virtual void Toggle() => Checked = !Checked;
        protected internal override void OnClicked() => Toggle();
        protected internal override object SaveState() => Checked;
        protected internal override void RestoreState(object state) => Checked = (bool)state;
        protected internal override string DescribeState() => (Checked ? "[x] " : "[ ] ") + base.DescribeState();
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ToggleButton : CompoundButton
    {
        public ToggleButton(Context context) : base(context) { }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public override void Toggle() { if (!Checked) Checked = true; }
    }

    public class CheckedTextView : TextView
    {
        public CheckedTextView(Context context) : base(context) { }
        public bool Checked { get; set; }
        public void Toggle() => Checked = !Checked;
    }

    public class RadioGroup : LinearLayout
    {
        int checkedId = -1;
        bool updating;
        public RadioGroup(Context context) : base(context) { }
        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId) { CheckedId = checkedId; }
            public int CheckedId { get; }
        }

        public int CheckedRadioButtonId => checkedId;

        /// <summary>Checks the button with the id (-1 clears), unchecking the others, and raises CheckedChange.</summary>
        public void Check(int id)
        {
            if (id != -1 && id == checkedId) return;
            updating = true;
            try
            {
                foreach (var rb in Buttons()) rb.Checked = rb.Id == id;
            }
            finally { updating = false; }
            SetChecked(id);
        }

        public void ClearCheck() => Check(-1);

        void SetChecked(int id) { checkedId = id; CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id)); }

        internal void ChildChecked(CompoundButton b)
        {
            if (updating || !b.Checked) return;
            updating = true;
            try { foreach (var rb in Buttons()) if (rb != b) rb.Checked = false; }
            finally { updating = false; }
            SetChecked(b.Id);
        }

        IEnumerable<CompoundButton> Buttons() => AllViews(this).OfType<RadioButton>();
        static IEnumerable<View> AllViews(View v) { yield return v; if (v is ViewGroup g) for (int i = 0; i < g.ChildCount; i++) foreach (var c in AllViews(g.GetChildAt(i))) yield return c; }

        protected internal override void OnFinishInflate()
        {
            var c = Buttons().FirstOrDefault(b => b.Checked);
            if (c != null) checkedId = c.Id;
        }
    }
}
