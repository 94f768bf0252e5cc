// Stand-in for Android.Runtime.JNIEnv and CharSequence (Xamarin.Android runtime) without JNI: strings and arrays get
// handles in the runtime stand-in's table (Java.Interop.Handles) and are read back from it.
using System;
using System.Linq;
using Java.Interop;

namespace Android.Runtime
{
    public static class JNIEnv
    {
        public static IntPtr NewString(string text) => Handles.ToLocal(text);

        public static string GetString(IntPtr value, JniHandleOwnership transfer)
        {
            var s = Handles.Resolve(value)?.ToString();
            if ((transfer & JniHandleOwnership.TransferLocalRef) != 0) Handles.DeleteLocal(value);
            return s;
        }

        public static void DeleteLocalRef(IntPtr handle) => Handles.DeleteLocal(handle);

        /// <summary>A Java array holding a copy of the managed one.</summary>
        public static IntPtr NewArray<T>(T[] array) => array == null ? IntPtr.Zero : Handles.ToLocal(array.Clone());

        public static void CopyArray<T>(IntPtr src, T[] dest)
        {
            if (src == IntPtr.Zero || dest == null) return;
            var a = (Array)Handles.Resolve(src);
            for (int i = 0; i < Math.Min(a.Length, dest.Length); i++) dest[i] = (T)Element(a.GetValue(i), typeof(T));
        }

        public static void CopyArray<T>(T[] src, IntPtr dest)
        {
            if (src == null || dest == IntPtr.Zero) return;
            var a = (Array)Handles.Resolve(dest);
            Array.Copy(src, a, Math.Min(a.Length, src.Length));
        }

        /// <summary>A managed copy of a Java array; object elements become peers of elementType.</summary>
        public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
        {
            if (array_ptr == IntPtr.Zero) return null;
            var a = (Array)Handles.Resolve(array_ptr);
            var type = element_type ?? a.GetType().GetElementType();
            var copy = Array.CreateInstance(type, a.Length);
            for (int i = 0; i < a.Length; i++) copy.SetValue(Element(a.GetValue(i), type), i);
            if ((transfer & JniHandleOwnership.TransferLocalRef) != 0) Handles.DeleteLocal(array_ptr);
            return copy;
        }

        static object Element(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (typeof(IJavaObject).IsAssignableFrom(type))
            {
                var h = Handles.ToLocal(value);
                try { return Handles.GetPeer(h, type); } finally { Handles.DeleteLocal(h); }
            }
            return Convert.ChangeType(value, type);
        }

        public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : Handles.NewLocalRef(value.Handle);

        public static string GetJniName(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var r = (RegisterAttribute)Attribute.GetCustomAttribute(t, typeof(RegisterAttribute), false);
                if (r != null) return r.Name;
            }
            return "java/lang/Object";
        }
    }

    public static class CharSequence
    {
        public static IntPtr ToLocalJniHandle(Java.Lang.ICharSequence value) => value == null ? IntPtr.Zero : Handles.NewLocalRef(value.Handle);
    }

    public static class Extensions
    {
        /// <summary>The same Java object seen as TResult: the instance itself when it already is one, else a peer of that type.</summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            if (instance == null) return null;
            if (instance is TResult r) return r;
            return (TResult)Handles.GetPeer(instance.Handle, typeof(TResult));
        }
    }
}
