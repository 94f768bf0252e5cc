// Stand-in for Android.Runtime.JniHandleOwnership (Xamarin.Android runtime): who owns a handle passed to a peer.
using System;

namespace Android.Runtime
{
    [Flags]
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, DoNotRegister = 16, TransferGlobalRef = 2 }
}
