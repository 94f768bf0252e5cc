// Stand-in for Java.Lang.Throwable / Exception / RuntimeException and Java.IO exceptions (Xamarin.Android): managed
// exceptions that are also Java objects, as Java-side code throws them.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    [Register("java/lang/Throwable", DoNotGenerateAcw = true)]
    public class Throwable : System.Exception, IJavaObject, IJavaPeerable
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Throwable", typeof(Throwable));

        public Throwable() : this((string)null) { }
        public Throwable(string message) : this(message, null) { }
        public Throwable(string message, System.Exception cause) : base(message, cause) { Handle = Handles.Add(null); Handles.SetPeer(Handle, this); }
        ~Throwable() { Handles.Release(Handle, this); }
        protected Throwable(IntPtr javaReference, JniHandleOwnership transfer) : base(Handles.Resolve(javaReference)?.ToString()) { Handle = javaReference; }

        public IntPtr Handle { get; }
        public JniObjectReference PeerReference => new JniObjectReference(Handle);
        public virtual JniPeerMembers JniPeerMembers => _members;

        /// <summary>Prints the exception and its stack to standard error, as Java does.</summary>
        public void PrintStackTrace() => Console.Error.WriteLine(GetType().FullName + ": " + Message + Environment.NewLine + StackTrace);

        /// <summary>
        /// Empty here, while Xamarin's Throwable.Dispose releases the Java reference; this stub
        /// leaves that to the finalizer.
        /// </summary>
        public void Dispose() { }
    }

    [Register("java/lang/Exception", DoNotGenerateAcw = true)]
    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
        public Exception(string message, System.Exception cause) : base(message, cause) { }
        protected Exception(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("java/lang/RuntimeException", DoNotGenerateAcw = true)]
    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
        protected RuntimeException(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("java/lang/IllegalArgumentException", DoNotGenerateAcw = true)]
    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message) { }
    }
}

namespace Java.IO
{
    [Register("java/io/IOException", DoNotGenerateAcw = true)]
    public class IOException : Java.Lang.Exception
    {
        public IOException() { }
        public IOException(string message) : base(message) { }
        public IOException(string message, System.Exception cause) : base(message, cause) { }
    }

    [Register("java/io/UnsupportedEncodingException", DoNotGenerateAcw = true)]
    public class UnsupportedEncodingException : IOException
    {
        public UnsupportedEncodingException(string message) : base(message) { }
    }
}

namespace Java.Lang
{
    [Register("java/lang/IllegalStateException", DoNotGenerateAcw = true)]
    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message) : base(message) { }
    }
}
