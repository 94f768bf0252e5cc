// Stand-in for Java.Lang.Object (Xamarin.Android): the base of every peer. The handle is an entry of the
// runtime stand-in's handle table (Java.Interop/Handles.cs), not a JNI reference.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    [Register("java/lang/Object", DoNotGenerateAcw = true)]
    public class Object : IJavaObject, IJavaPeerable, IDisposable
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Object", typeof(Object));
        IntPtr handle;

        public Object() { SetHandle(Handles.Add(null), JniHandleOwnership.TransferLocalRef); }

        protected Object(IntPtr javaReference, JniHandleOwnership transfer) { SetHandle(javaReference, transfer); }

        public IntPtr Handle => handle;
        public JniObjectReference PeerReference => new JniObjectReference(handle);
        public virtual JniPeerMembers JniPeerMembers => _members;
        protected virtual IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;
        protected virtual Type ThresholdType => _members.ManagedPeerType;

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            handle = value;
            if (value != IntPtr.Zero && (transfer & JniHandleOwnership.DoNotRegister) == 0) Handles.SetPeer(value, this);
        }

        /// <summary>The peer of a handle: the registered one, else a new wrapper of type T (or the value itself).</summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            var peer = (T)Handles.GetPeer(handle, typeof(T));
            if ((transfer & JniHandleOwnership.TransferLocalRef) != 0) Handles.DeleteLocal(handle);
            return peer;
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
            => GetObject<T>(handle, transfer);

        /// <summary>
        /// Unlike the generic GetObject above, this overload ignores transfer and deletes no local
        /// reference, whereas Xamarin's honours the ownership it is given.
        /// </summary>
        public static Object GetObject(IntPtr handle, JniHandleOwnership transfer, Type type = null)
            => (Object)Handles.GetPeer(handle, type ?? typeof(Object));

        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }

        ~Object() { if (handle != IntPtr.Zero) Handles.Release(handle, this); }

        protected virtual void Dispose(bool disposing)
        {
            if (handle == IntPtr.Zero) return;
            Handles.Release(handle, this);
            handle = IntPtr.Zero;
        }

        public override string ToString()
            => Handles.Target(handle) is object t && !(t is Object) ? t.ToString() : GetType().FullName + "@" + handle.ToString("x");

        /// <summary>
        /// Equality here is sameness of handle, not Java's equals. Xamarin forwards Equals to the
        /// Java equals method, so value classes such as java.lang.Integer compare by value there.
        /// </summary>
        public override bool Equals(object obj) => ReferenceEquals(this, obj) || (obj is Object o && o.handle == handle && handle != IntPtr.Zero);
        public override int GetHashCode() => handle.GetHashCode();

        // Boxing as Xamarin does (java.lang.Integer, Boolean, ...): the Java-side value is the managed one.
        static Object Box(object value) => new Object(Handles.Add(value), JniHandleOwnership.TransferLocalRef);
        static T Unbox<T>(Object o) => o == null ? throw new NullReferenceException()
            : Handles.Target(o.handle) is IConvertible c && !(c is string) ? (T)Convert.ChangeType(c, typeof(T), System.Globalization.CultureInfo.InvariantCulture)
            : throw new InvalidCastException(o.GetType().FullName + " cannot be cast to " + typeof(T).Name);

        public static implicit operator Object(string s) => s == null ? null : new String(s);
        public static implicit operator Object(int value) => Box(value);
        public static implicit operator Object(long value) => Box(value);
        public static implicit operator Object(bool value) => Box(value);
        public static implicit operator Object(double value) => Box(value);
        public static implicit operator Object(float value) => Box(value);
        public static explicit operator string(Object o) => o?.ToString();
        public static explicit operator int(Object o) => Unbox<int>(o);
        public static explicit operator long(Object o) => Unbox<long>(o);
        public static explicit operator bool(Object o) => Unbox<bool>(o);
        public static explicit operator double(Object o) => Unbox<double>(o);
        public static explicit operator float(Object o) => Unbox<float>(o);
    }
}
