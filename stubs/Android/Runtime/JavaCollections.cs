// Stand-in for Android.Runtime.JavaList<T> and JavaDictionary<K,V> (Xamarin.Android): managed collections that also
// are Java objects (a handle in the runtime stand-in's table whose Java-side value is the collection itself).
using System;
using System.Collections;
using System.Collections.Generic;
using Java.Interop;

namespace Android.Runtime
{
    public class JavaList<T> : List<T>, IJavaObject
    {
        public JavaList() { Handle = Handles.Peer(this); }
        public JavaList(IEnumerable<T> items) : base(items) { Handle = Handles.Peer(this); }

        /// <summary>Wraps a Java list: copies the elements of the handle's Java-side collection.</summary>
        public JavaList(IntPtr handle, JniHandleOwnership transfer)
        {
            if (Handles.Resolve(handle) is IEnumerable items)
                foreach (var item in items) Add(item is T t ? t : (T)Convert.ChangeType(item?.ToString(), typeof(T)));
            Handle = Handles.Peer(this);
        }

        public IntPtr Handle { get; }
        public void Dispose() { }
        ~JavaList() { Handles.Release(Handle, this); }
    }

    public class JavaDictionary<K, V> : Dictionary<K, V>, IJavaObject
    {
        public JavaDictionary() { Handle = Handles.Peer(this); }
        public IntPtr Handle { get; }
        public void Dispose() { }
        ~JavaDictionary() { Handles.Release(Handle, this); }
    }
}
