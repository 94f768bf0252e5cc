using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Tornerio.IO {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.tornerio.io']/class[@name='IO']"
	/// <summary>
	/// The abstract Java connection that BTPrinting, BLEPrinting and USBPrinting extend and that
	/// Label1 prints through. It has no members of its own in this binding; each printer declares
	/// Open, Close and SetCallBack itself.
	/// </summary>
	[global::Android.Runtime.Register ("com/tornerio/io/IO", DoNotGenerateAcw=true)]
	public abstract class IO : global::Java.Lang.Object {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tornerio/io/IO", typeof (IO));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java instance; the printers pass their handle up through this.
		/// </summary>
		protected IO (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.tornerio.io']/class[@name='IO']/constructor[@name='IO' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe IO () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}
	}

	/// <summary>
	/// Wraps a Java IO whose concrete class has no binding, e.g. when Label1.Io returns one.
	/// </summary>
	[global::Android.Runtime.Register ("com/tornerio/io/IO", DoNotGenerateAcw=true)]
	internal partial class IOInvoker : IO {

		public IOInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tornerio/io/IO", typeof (IOInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
	}
}
