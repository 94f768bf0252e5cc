/*
 * Wraps the Java class com.tornerio.io.BLEPrinting so .NET code can create it and call its Close,
 * Open and SetCallBack methods, and so Java can reach managed overrides of them. Outbound calls
 * turn their arguments into JNI values and dispatch through the shared static _members table,
 * keyed by Java method name and signature. Inbound calls arrive through the n_ methods, whose
 * delegates are built on demand by the Get...Handler methods named in each Register attribute. The
 * Java object behind an instance is set either by the public constructor or by the protected one
 * that wraps an existing reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Tornerio.IO {


	// Metadata.xml XPath class reference: path="/api/package[@name='com.tornerio.io']/class[@name='BLEPrinting']"
	[global::Android.Runtime.Register ("com/tornerio/io/BLEPrinting", DoNotGenerateAcw=true)]
	public class BLEPrinting : global::Com.Tornerio.IO.IO {

		/// <summary>
		/// Handle of the Java class com/tornerio/io/BLEPrinting. Declared new so this binding
		/// reports its own class, not the one its base class reports.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				// Resolved through _members, the single per-class lookup table that every member
				// here shares.
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning this class's own _members makes the invocation helpers resolve methods against
		/// com/tornerio/io/BLEPrinting rather than against the base class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType give the runtime the Java class handle and managed type
		/// of this binding, both read from _members.
		/// </summary>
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
		/// Wraps a Java object that already exists; transfer tells the base class what it owns of
		/// the given reference and must release.
		/// </summary>
		protected BLEPrinting (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Cached delegate for n_Close, null until GetCloseHandler first runs.
		/// </summary>
		static Delegate cb_Close;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on Close names this method, so the runtime calls it to get the
		/// delegate through which Java calls reach a managed override of Close; the delegate is
		/// made once and reused.
		/// </summary>
		static Delegate GetCloseHandler ()
		{
			if (cb_Close == null)
				cb_Close = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Close);
			return cb_Close;
		}

		static void n_Close (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer leaves the Java reference owned by the caller; the lookup only finds
			// or makes the managed peer, and the virtual call then runs any override.
			global::Com.Tornerio.IO.BLEPrinting __this = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.BLEPrinting> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Close ();
		}
#pragma warning restore 0169

		static Delegate cb_Open_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOpen_Ljava_lang_String_Handler ()
		{
			if (cb_Open_Ljava_lang_String_ == null)
				cb_Open_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_Open_Ljava_lang_String_);
			return cb_Open_Ljava_lang_String_;
		}

		static bool n_Open_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_BTAddress)
		{
			global::Com.Tornerio.IO.BLEPrinting __this = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.BLEPrinting> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java string into a .NET string without releasing the caller's local
			// reference; the bool from Open goes back to Java as the return value.
			string BTAddress = JNIEnv.GetString (native_BTAddress, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.Open (BTAddress);
			return __ret;
		}
#pragma warning restore 0169

		static Delegate cb_SetCallBack_Lcom_tornerio_io_IOCallBack_;
#pragma warning disable 0169
		static Delegate GetSetCallBack_Lcom_tornerio_io_IOCallBack_Handler ()
		{
			if (cb_SetCallBack_Lcom_tornerio_io_IOCallBack_ == null)
				cb_SetCallBack_Lcom_tornerio_io_IOCallBack_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetCallBack_Lcom_tornerio_io_IOCallBack_);
			return cb_SetCallBack_Lcom_tornerio_io_IOCallBack_;
		}

		static void n_SetCallBack_Lcom_tornerio_io_IOCallBack_ (IntPtr jnienv, IntPtr native__this, IntPtr native_callBack)
		{
			global::Com.Tornerio.IO.BLEPrinting __this = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.BLEPrinting> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Tornerio.IO.IOCallBack callBack = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.IOCallBack> (native_callBack, JniHandleOwnership.DoNotTransfer);
			__this.SetCallBack (callBack);
		}
#pragma warning restore 0169

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.tornerio.io']/class[@name='BLEPrinting']/constructor[@name='BLEPrinting' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe BLEPrinting () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle is already set when this managed object is being built for an existing Java
			// object, and creating a second Java instance is then skipped.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Passing GetType() lets a managed subclass get a Java object of its own type
				// rather than a plain com/tornerio/io/BLEPrinting.
				JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// TransferLocalRef hands the new local reference to this object, which owns it
				// from here on, so it must not be freed separately.
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java no-argument constructor on the object started above; start,
				// SetHandle and finish must stay in this order.
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tornerio.io']/class[@name='BLEPrinting']/method[@name='Close' and count(parameter)=0]"
		[Register ("Close", "()V", "GetCloseHandler")]
		public virtual unsafe void Close ()
		{
			// Dispatched virtually by the name-and-signature key, so an override in the Java
			// object's actual class runs.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("Close.()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tornerio.io']/class[@name='BLEPrinting']/method[@name='Open' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("Open", "(Ljava/lang/String;)Z", "GetOpen_Ljava_lang_String_Handler")]
		public virtual unsafe bool Open (string BTAddress)
		{
			// The Java string made here is a local reference; finally deletes it whether the call
			// returns or throws.
			IntPtr native_BTAddress = JNIEnv.NewString (BTAddress);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_BTAddress);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("Open.(Ljava/lang/String;)Z", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_BTAddress);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tornerio.io']/class[@name='BLEPrinting']/method[@name='SetCallBack' and count(parameter)=1 and parameter[1][@type='com.tornerio.io.IOCallBack']]"
		[Register ("SetCallBack", "(Lcom/tornerio/io/IOCallBack;)V", "GetSetCallBack_Lcom_tornerio_io_IOCallBack_Handler")]
		public virtual unsafe void SetCallBack (global::Com.Tornerio.IO.IOCallBack callBack)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null callBack is sent as a zero handle, which Java sees as null; otherwise the
				// Java object behind the managed callback is passed.
				__args [0] = new JniArgumentValue ((callBack == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callBack).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("SetCallBack.(Lcom/tornerio/io/IOCallBack;)V", this, __args);
			} finally {
				// Keeps callBack reachable until the Java call has returned, so its handle is not
				// released while the call still uses it.
				GC.KeepAlive (callBack);
			}
		}

		/// <summary>
		/// Binds the Java class name to the managed type; each call, constructor and class handle
		/// in this class is resolved through this one instance.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tornerio/io/BLEPrinting", typeof (BLEPrinting));
	}
}
