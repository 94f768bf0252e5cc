// Stand-in for Android.Text (Mono.Android): ITextWatcher, IEditable, TextChangedEventArgs and the other
// text-change event arguments, InputTypes.
using System;
using System.Collections;
using System.Collections.Generic;
using Java.Lang;

namespace Android.Text
{
    public interface IEditable : ICharSequence
    {
        IEditable Replace(int st, int en, ICharSequence text);
        IEditable Append(ICharSequence text);
        IEditable Insert(int where, ICharSequence text);
        IEditable Delete(int st, int en);
        void Clear();
    }

    public interface ITextWatcher : Android.Runtime.IJavaObject
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(ICharSequence s, int start, int count, int after);
        void OnTextChanged(ICharSequence s, int start, int before, int count);
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
        public IEditable Editable { get; }
    }

    [Flags]
    public enum InputTypes { ClassText = 1, ClassNumber = 2, ClassPhone = 3, NumberFlagDecimal = 8192, TextVariationPassword = 128, NumberVariationPassword = 16 }

    /// <summary>The text of a TextView as an editable sequence: edits go back to the view (raising its events).</summary>
    public sealed class Editable : Java.Lang.Object, IEditable
    {
        readonly Func<string> get; readonly Action<string> set;
        internal Editable(Func<string> get, Action<string> set) { this.get = get; this.set = set; }
        string V => get() ?? "";
        public char CharAt(int index) => V[index];
        public int Length() => V.Length;
        public override string ToString() => V;
        public IEnumerator<char> GetEnumerator() => V.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        /// <summary>
        /// Each edit hands the setter the whole new string, whereas Android's Editable changes only
        /// the replaced range in place.
        /// </summary>
        public IEditable Replace(int st, int en, ICharSequence text) { set(V.Substring(0, st) + text + V.Substring(en)); return this; }
        public IEditable Append(ICharSequence text) { set(V + text); return this; }
        public IEditable Insert(int where, ICharSequence text) => Replace(where, where, text);
        public IEditable Delete(int st, int en) => Replace(st, en, new Java.Lang.String(""));
        public void Clear() => set("");
    }
}
