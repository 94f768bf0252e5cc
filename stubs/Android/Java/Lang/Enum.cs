// Stand-in for Java.Lang.Enum, Java.Lang.IRunnable and Java.Lang.Runnable (Xamarin.Android).
using System;
using Android.Runtime;

namespace Java.Lang
{
    /// <summary>Base of bound Java enums; the Java-side constant (its name) is the handle's value.</summary>
    [Register("java/lang/Enum", DoNotGenerateAcw = true)]
    public abstract class Enum : Object
    {
        protected Enum(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("java/lang/Runnable", "", "Java.Lang.IRunnableInvoker")]
    public interface IRunnable : IJavaObject
    {
        [Register("run", "()V", "GetRunHandler:Java.Lang.IRunnableInvoker, Mono.Android")]
        void Run();
    }

    /// <summary>A runnable that runs a managed action.</summary>
    [Register("java/lang/Runnable", DoNotGenerateAcw = true)]
    public sealed class Runnable : Object, IRunnable
    {
        readonly Action handler;
        public Runnable(Action handler) { this.handler = handler ?? throw new ArgumentNullException(nameof(handler)); }
        public void Run() => handler();
    }
}
