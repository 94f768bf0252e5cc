/*
 * Wraps the Java class com.tornerio.io.BTPrinting so .NET code can create it and call Open,
 * Listen, Close and SetCallBack on it, each forwarded to Java by method name and JNI signature
 * through the static _members table. Open and Listen both take an address string, copied into a
 * Java string for the call and released afterwards; Listen also passes an int timeout, and both
 * return the Java boolean result. For calls coming from Java, each Get...Handler method named in a
 * Register attribute builds, once, a delegate to an n_ method that finds the managed peer and
 * invokes the virtual member, so managed overrides take part.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Tornerio.IO {


	// Metadata.xml XPath class reference: path="/api/package[@name='com.tornerio.io']/class[@name='BTPrinting']"
	[global::Android.Runtime.Register ("com/tornerio/io/BTPrinting", DoNotGenerateAcw=true)]
	public class BTPrinting : global::Com.Tornerio.IO.IO {

		/// <summary>
		/// Handle of the Java class com/tornerio/io/BTPrinting. Declared new so this binding
		/// reports its own class rather than the one inherited from its base.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				// Comes from _members, the one table through which all Java lookups in this class
				// go.
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Handing back this class's own _members makes the invocation helpers look methods up on
		/// com/tornerio/io/BTPrinting and not on the base class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Together with ThresholdType, gives the runtime this binding's Java class handle and
			// managed type, both taken from _members.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used to wrap a Java object that already exists; transfer tells the base class what it
		/// owns of the reference and must later release.
		/// </summary>
		protected BTPrinting (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Holds the delegate for n_Close once GetCloseHandler has made it; null before that.
		/// </summary>
		static Delegate cb_Close;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on Close, so the runtime asks it for the delegate that
		/// routes Java calls of Close into managed code; later requests reuse the cached delegate.
		/// </summary>
		static Delegate GetCloseHandler ()
		{
			if (cb_Close == null)
				cb_Close = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Close);
			return cb_Close;
		}

		static void n_Close (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer leaves the Java reference with the caller; the call then goes through
			// the virtual Close, so a managed override runs.
			global::Com.Tornerio.IO.BTPrinting __this = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.BTPrinting> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Close ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for n_Listen_Ljava_lang_String_I, filled on first request.
		/// </summary>
		static Delegate cb_Listen_Ljava_lang_String_I;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate that lets Java calls of Listen reach managed code; the cast picks
		/// the JNI shape of two references, an object, an int and a boolean result.
		/// </summary>
		static Delegate GetListen_Ljava_lang_String_IHandler ()
		{
			if (cb_Listen_Ljava_lang_String_I == null)
				cb_Listen_Ljava_lang_String_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_Z) n_Listen_Ljava_lang_String_I);
			return cb_Listen_Ljava_lang_String_I;
		}

		static bool n_Listen_Ljava_lang_String_I (IntPtr jnienv, IntPtr native__this, IntPtr native_BTAddress, int timeout)
		{
			global::Com.Tornerio.IO.BTPrinting __this = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.BTPrinting> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java string into .NET without freeing the caller's reference; timeout
			// arrives as a plain int.
			string BTAddress = JNIEnv.GetString (native_BTAddress, JniHandleOwnership.DoNotTransfer);
			// The virtual call runs any managed override, and its bool becomes the value Java
			// receives.
			bool __ret = __this.Listen (BTAddress, timeout);
			return __ret;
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
			// Finds or makes the managed peer of the calling Java object without taking over its
			// reference.
			global::Com.Tornerio.IO.BTPrinting __this = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.BTPrinting> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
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
			global::Com.Tornerio.IO.BTPrinting __this = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.BTPrinting> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Tornerio.IO.IOCallBack callBack = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.IOCallBack> (native_callBack, JniHandleOwnership.DoNotTransfer);
			__this.SetCallBack (callBack);
		}
#pragma warning restore 0169

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.tornerio.io']/class[@name='BTPrinting']/constructor[@name='BTPrinting' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe BTPrinting () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A set Handle means this managed object is being attached to a Java object that
			// already exists, so no new Java instance is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// GetType() makes a managed subclass get a Java object of its own type, not a
				// plain com/tornerio/io/BTPrinting.
				JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// TransferLocalRef makes this object the owner of the new local reference; freeing
				// it elsewhere would leave Handle invalid.
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java no-argument constructor; it must come after SetHandle, since it
				// works on the object this instance now holds.
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tornerio.io']/class[@name='BTPrinting']/method[@name='Close' and count(parameter)=0]"
		[Register ("Close", "()V", "GetCloseHandler")]
		public virtual unsafe void Close ()
		{
			// Virtual dispatch by name and signature, so an override in the Java object's actual
			// class is the one that runs.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("Close.()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tornerio.io']/class[@name='BTPrinting']/method[@name='Listen' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int']]"
		[Register ("Listen", "(Ljava/lang/String;I)Z", "GetListen_Ljava_lang_String_IHandler")]
		public virtual unsafe bool Listen (string BTAddress, int timeout)
		{
			// Java string for the address, held as a local reference until finally deletes it,
			// also when the call throws.
			IntPtr native_BTAddress = JNIEnv.NewString (BTAddress);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_BTAddress);
				// No range check is made here, so the timeout reaches Java exactly as given.
				__args [1] = new JniArgumentValue (timeout);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("Listen.(Ljava/lang/String;I)Z", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_BTAddress);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tornerio.io']/class[@name='BTPrinting']/method[@name='Open' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("Open", "(Ljava/lang/String;)Z", "GetOpen_Ljava_lang_String_Handler")]
		public virtual unsafe bool Open (string BTAddress)
		{
			// Made the same way as in Listen: a local reference that finally always deletes,
			// whether Open returns or throws.
			IntPtr native_BTAddress = JNIEnv.NewString (BTAddress);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_BTAddress);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("Open.(Ljava/lang/String;)Z", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_BTAddress);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tornerio.io']/class[@name='BTPrinting']/method[@name='SetCallBack' and count(parameter)=1 and parameter[1][@type='com.tornerio.io.IOCallBack']]"
		[Register ("SetCallBack", "(Lcom/tornerio/io/IOCallBack;)V", "GetSetCallBack_Lcom_tornerio_io_IOCallBack_Handler")]
		public virtual unsafe void SetCallBack (global::Com.Tornerio.IO.IOCallBack callBack)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// null becomes a zero handle, which Java reads as null; any other callback is
				// passed as the Java object behind it.
				__args [0] = new JniArgumentValue ((callBack == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callBack).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("SetCallBack.(Lcom/tornerio/io/IOCallBack;)V", this, __args);
			} finally {
				// Holds callBack reachable until the Java call returns, so its handle cannot be
				// released mid-call.
				GC.KeepAlive (callBack);
			}
		}

		/// <summary>
		/// Pairs the Java class name with the managed type; every call, constructor and class
		/// handle in this class goes through this single instance.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tornerio/io/BTPrinting", typeof (BTPrinting));
	}
}
