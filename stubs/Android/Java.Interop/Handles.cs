// Part of the runtime stand-in (no JNI): the handle table. A handle names an entry that holds the Java-side value
// (a JavaSide object, a string, an array, a class) and/or its managed peer. Local handles are extra names of an entry.
// Peers are held weakly: a peer that only the table knows is collected, and its finalizer drops its handle.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Java.Interop
{
    internal static class Handles
    {
        sealed class Entry
        {
            public object Target; public IntPtr Primary; WeakReference<object> peer;
            public object Peer
            {
                get => peer != null && peer.TryGetTarget(out var p) ? p : null;
                set => peer = value == null ? null : new WeakReference<object>(value);
            }
        }

        static readonly object gate = new object();
        static readonly Dictionary<IntPtr, Entry> table = new Dictionary<IntPtr, Entry>();
        static readonly HashSet<IntPtr> locals = new HashSet<IntPtr>();
        static readonly ConditionalWeakTable<object, Entry> byTarget = new ConditionalWeakTable<object, Entry>();
        static long next = 0x1000;

        static IntPtr NewName(Entry e, bool local)
        {
            var h = new IntPtr(++next);
            table[h] = e;
            if (local) locals.Add(h);
            return h;
        }

        /// <summary>A new entry for a Java-side value; its handle is global (it lives until released).</summary>
        public static IntPtr Add(object target)
        {
            lock (gate)
            {
                var e = new Entry { Target = target };
                e.Primary = NewName(e, false);
                if (target != null && !(target is string) && !(target is Array)) byTarget.AddOrUpdate(target, e);
                return e.Primary;
            }
        }

        /// <summary>A local handle for a value: a new entry for strings and arrays, another name for known objects.</summary>
        public static IntPtr ToLocal(object value)
        {
            if (value == null) return IntPtr.Zero;
            if (value is Java.Lang.Object peer) return NewLocalRef(peer.Handle);
            lock (gate)
            {
                if (!(value is string) && !(value is Array) && byTarget.TryGetValue(value, out var known)) return NewName(known, true);
                var e = new Entry { Target = value };
                e.Primary = NewName(e, true);
                if (!(value is string) && !(value is Array)) byTarget.AddOrUpdate(value, e);
                return e.Primary;
            }
        }

        /// <summary>A handle for a managed object that is its own Java-side value.</summary>
        public static IntPtr Peer(object peer)
        {
            var h = Add(null);
            SetPeer(h, peer);
            return h;
        }

        public static IntPtr NewLocalRef(IntPtr handle)
        {
            lock (gate) return handle != IntPtr.Zero && table.TryGetValue(handle, out var e) ? NewName(e, true) : IntPtr.Zero;
        }

        public static void DeleteLocal(IntPtr handle)
        {
            lock (gate) if (locals.Remove(handle)) table.Remove(handle);
        }

        /// <summary>A disposed or collected peer leaves its entry; the entry goes too unless it holds a Java-side object
        /// that may be wrapped again (strings, arrays and boxed values go).</summary>
        public static void Release(IntPtr handle, object peer)
        {
            lock (gate)
            {
                if (!table.TryGetValue(handle, out var e)) return;
                var current = e.Peer;
                if (current != null && current != peer) return;
                e.Peer = null;
                var t = e.Target;
                if (t == null || t is string || t is Array || t.GetType().IsValueType) { table.Remove(handle); locals.Remove(handle); }
            }
        }

        public static void SetPeer(IntPtr handle, object peer)
        {
            lock (gate)
            {
                if (!table.TryGetValue(handle, out var e)) { e = new Entry { Primary = handle }; table[handle] = e; }
                e.Peer = peer;
                if (locals.Remove(handle))
                {   // a peer adopts a local handle: it becomes the entry's lasting name
                    e.Primary = handle;
                }
            }
        }

        /// <summary>The Java-side value of a handle: the JavaSide object, string or array, else the managed peer.</summary>
        public static object Resolve(IntPtr handle)
        {
            if (handle == IntPtr.Zero) return null;
            lock (gate)
                return table.TryGetValue(handle, out var e) ? e.Target ?? e.Peer : throw new ObjectDisposedException("handle 0x" + handle.ToString("x"));
        }

        public static object Target(IntPtr handle)
        {
            lock (gate) return handle != IntPtr.Zero && table.TryGetValue(handle, out var e) ? e.Target : null;
        }

        /// <summary>The managed peer of a handle; a wrapper of the requested type (or of the Java class's binding) when none exists yet.</summary>
        public static object GetPeer(IntPtr handle, Type type)
        {
            if (handle == IntPtr.Zero) return null;
            Entry e;
            lock (gate)
                if (!table.TryGetValue(handle, out e)) throw new ObjectDisposedException("handle 0x" + handle.ToString("x"));
            var current = e.Peer;
            if (current != null && type.IsInstanceOfType(current)) return current;
            if (e.Target != null && type.IsInstanceOfType(e.Target)) return e.Target;
            var wrapperType = TypeManager.WrapperType(e.Target, type)
                ?? throw new InvalidCastException("No managed type for " + (e.Target?.GetType().Name ?? "null") + " as " + type.FullName);
            var peer = Activator.CreateInstance(wrapperType, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
                null, new object[] { e.Primary, Android.Runtime.JniHandleOwnership.DoNotTransfer }, null);
            return peer;
        }
    }
}
