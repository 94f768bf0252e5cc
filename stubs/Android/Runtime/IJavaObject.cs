// Stand-in for Android.Runtime.IJavaObject (Xamarin.Android runtime): a managed object that has a Java peer handle.
using System;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }
}
