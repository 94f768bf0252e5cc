// Stand-in for Java.Lang.String and Java.Lang.ICharSequence (Xamarin.Android): a Java string peer whose Java-side
// value is the managed string.
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    /// <summary>
    /// Unlike Xamarin's ICharSequence, this one declares no SubSequenceFormatted.
    /// </summary>
    [Register("java/lang/CharSequence", "", "Java.Lang.ICharSequenceInvoker")]
    public interface ICharSequence : IJavaObject, IEnumerable<char>
    {
        char CharAt(int index);
        int Length();
        string ToString();
    }

    [Register("java/lang/String", DoNotGenerateAcw = true)]
    public sealed class String : Object, ICharSequence
    {
        public String(string value) : base(Handles.Add(value ?? ""), JniHandleOwnership.TransferLocalRef) { }
        String(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        string Value => Handles.Target(Handle) as string ?? "";
        public char CharAt(int index) => Value[index];
        public int Length() => Value.Length;
        public override string ToString() => Value;
        public IEnumerator<char> GetEnumerator() => Value.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
