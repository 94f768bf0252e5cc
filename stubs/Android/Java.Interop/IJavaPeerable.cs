// Stand-in for Java.Interop.IJavaPeerable (Java.Interop runtime): an object with a peer reference in the handle table.
using System;

namespace Java.Interop
{
    public interface IJavaPeerable : IDisposable
    {
        JniObjectReference PeerReference { get; }
        JniPeerMembers JniPeerMembers { get; }
    }
}
