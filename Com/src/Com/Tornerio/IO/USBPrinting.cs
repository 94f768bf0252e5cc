/*
 * Wraps the Java USBPrinting class so managed code can call Open with a UsbManager and UsbDevice,
 * Ctl with four ints, a byte buffer, a length and a timeout, SetCallBack and Close, and so a
 * managed subclass can override them. Outgoing calls go through _members by name and signature.
 * Incoming calls from Java take the reverse path: the runtime asks the Get*Handler method named in
 * each Register attribute for a cached delegate, whose n_* target finds the managed peer and calls
 * the virtual method. Ctl copies its byte buffer back on both sides, so the caller sees what the
 * callee wrote.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Tornerio.IO {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.tornerio.io']/class[@name='USBPrinting']"
	[global::Android.Runtime.Register ("com/tornerio/io/USBPrinting", DoNotGenerateAcw=true)]
	public class USBPrinting : global::Com.Tornerio.IO.IO {
		/// <summary>
		/// Peer table for the Java class. The constructor and the instance calls below find their
		/// Java members in it by name and signature.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tornerio/io/USBPrinting", typeof (USBPrinting));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// JniPeerMembers and both Threshold members return this class, which is how calls from a
		/// managed subclass still resolve against com/tornerio/io/USBPrinting.
		/// </summary>
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
		/// <summary>
		/// Used to wrap a Java object that already exists. It is protected so a managed subclass
		/// can pass the reference through.
		/// </summary>
		protected USBPrinting (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.tornerio.io']/class[@name='USBPrinting']/constructor[@name='USBPrinting' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe USBPrinting () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a Java object already backs this instance, so the constructor
			// stops instead of creating a second one.
			if (Handle != IntPtr.Zero)
				return;

			// StartCreateInstance allocates the Java object for the runtime type from GetType(),
			// so a managed subclass gets its own Java counterpart. SetHandle must take ownership
			// of the reference before FinishCreateInstance runs the Java ()V constructor on it.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tornerio.io']/class[@name='USBPrinting']/method[@name='Close' and count(parameter)=0]"
		[Register ("Close", "()V", "GetCloseHandler")]
		public virtual unsafe void Close ()
		{
			// InvokeVirtualVoidMethod calls Java virtually when this is exactly USBPrinting and
			// non-virtually for a managed subclass. That way a base.Close() from an override
			// reaches the Java implementation instead of looping back through n_Close.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("Close.()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tornerio.io']/class[@name='USBPrinting']/method[@name='Ctl' and count(parameter)=7 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='byte[]'] and parameter[6][@type='int'] and parameter[7][@type='int']]"
		[Register ("Ctl", "(IIII[BII)I", "GetCtl_IIIIarrayBIIHandler")]
		public virtual unsafe int Ctl (int requestType, int request, int value, int index, byte[] buffer, int length, int timeout)
		{
			// NewArray copies buffer into a new Java byte array. The Java method works on that
			// copy, so its writes reach the caller only through the copy-back in the finally.
			IntPtr native_buffer = JNIEnv.NewArray (buffer);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue (requestType);
				__args [1] = new JniArgumentValue (request);
				__args [2] = new JniArgumentValue (value);
				__args [3] = new JniArgumentValue (index);
				__args [4] = new JniArgumentValue (native_buffer);
				// length and timeout are passed unchecked; nothing here ties length to
				// buffer.Length.
				__args [5] = new JniArgumentValue (length);
				__args [6] = new JniArgumentValue (timeout);
				return _members.InstanceMethods.InvokeVirtualInt32Method ("Ctl.(IIII[BII)I", this, __args);
			} finally {
				// The copy-back runs even if the Java call throws. For example, if Java fills the
				// first 8 bytes of a 64-byte array, those 8 bytes replace the same positions in
				// buffer and the other 56 keep their values, because the Java array started as a
				// copy of buffer. The local array reference is deleted afterwards.
				if (buffer != null) {
					JNIEnv.CopyArray (native_buffer, buffer);
					JNIEnv.DeleteLocalRef (native_buffer);
				}
				GC.KeepAlive (buffer);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tornerio.io']/class[@name='USBPrinting']/method[@name='Open' and count(parameter)=2 and parameter[1][@type='android.hardware.usb.UsbManager'] and parameter[2][@type='android.hardware.usb.UsbDevice']]"
		[Register ("Open", "(Landroid/hardware/usb/UsbManager;Landroid/hardware/usb/UsbDevice;)Z", "GetOpen_Landroid_hardware_usb_UsbManager_Landroid_hardware_usb_UsbDevice_Handler")]
		public virtual unsafe bool Open (global::Android.Hardware.Usb.UsbManager manager, global::Android.Hardware.Usb.UsbDevice device)
		{
			// Sends both handles, zero for a null argument, and returns the Java boolean
			// unchanged.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((manager == null) ? IntPtr.Zero : ((global::Java.Lang.Object) manager).Handle);
				__args [1] = new JniArgumentValue ((device == null) ? IntPtr.Zero : ((global::Java.Lang.Object) device).Handle);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("Open.(Landroid/hardware/usb/UsbManager;Landroid/hardware/usb/UsbDevice;)Z", this, __args);
			} finally {
				GC.KeepAlive (manager);
				GC.KeepAlive (device);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tornerio.io']/class[@name='USBPrinting']/method[@name='SetCallBack' and count(parameter)=1 and parameter[1][@type='com.tornerio.io.IOCallBack']]"
		[Register ("SetCallBack", "(Lcom/tornerio/io/IOCallBack;)V", "GetSetCallBack_Lcom_tornerio_io_IOCallBack_Handler")]
		public virtual unsafe void SetCallBack (global::Com.Tornerio.IO.IOCallBack callBack)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The cast requires the callback to derive from Java.Lang.Object. Any other
				// implementation throws InvalidCastException before the Java call is made.
				__args [0] = new JniArgumentValue ((callBack == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callBack).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("SetCallBack.(Lcom/tornerio/io/IOCallBack;)V", this, __args);
			} finally {
				GC.KeepAlive (callBack);
			}
		}

		/// <summary>
		/// Cached delegate for Java calls into Close. It is built on the first request and reused
		/// after that.
		/// </summary>
		static Delegate cb_Close;
#pragma warning disable 0169
		/// <summary>
		/// Named in Close's Register attribute; the runtime calls it when wiring Java's Close to
		/// managed code.
		/// </summary>
		static Delegate GetCloseHandler ()
		{
			if (cb_Close == null)
				cb_Close = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Close);
			return cb_Close;
		}

		static void n_Close (IntPtr jnienv, IntPtr native__this)
		{
			// Looks up the existing managed peer with DoNotTransfer, because the reference belongs
			// to the Java caller, then calls the virtual Close so a managed override runs.
			global::Com.Tornerio.IO.USBPrinting __this = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.USBPrinting> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Close ();
		}
#pragma warning restore 0169

		static Delegate cb_Ctl_IIIIarrayBII;
#pragma warning disable 0169
		/// <summary>
		/// Built lazily like the Close handler; the delegate type takes the environment, this, four
		/// ints, an array reference and two ints, and returns an int.
		/// </summary>
		static Delegate GetCtl_IIIIarrayBIIHandler ()
		{
			if (cb_Ctl_IIIIarrayBII == null)
				cb_Ctl_IIIIarrayBII = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIIIILII_I) n_Ctl_IIIIarrayBII);
			return cb_Ctl_IIIIarrayBII;
		}

		static int n_Ctl_IIIIarrayBII (IntPtr jnienv, IntPtr native__this, int requestType, int request, int value, int index, IntPtr native_buffer, int length, int timeout)
		{
			global::Com.Tornerio.IO.USBPrinting __this = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.USBPrinting> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetArray builds a managed copy of the Java array, and a null Java array gives a null
			// buffer. After the override runs, the copy is written back so managed changes reach
			// the Java caller, the reverse of Ctl's own copy-back.
			byte[] buffer = (byte[]) JNIEnv.GetArray (native_buffer, JniHandleOwnership.DoNotTransfer, typeof (byte));
			int __ret = __this.Ctl (requestType, request, value, index, buffer, length, timeout);
			if (buffer != null)
				JNIEnv.CopyArray (buffer, native_buffer);
			return __ret;
		}
#pragma warning restore 0169

		static Delegate cb_Open_Landroid_hardware_usb_UsbManager_Landroid_hardware_usb_UsbDevice_;
#pragma warning disable 0169
		/// <summary>
		/// The delegate's shape takes the environment, this and two references, and returns a
		/// boolean, matching Open.
		/// </summary>
		static Delegate GetOpen_Landroid_hardware_usb_UsbManager_Landroid_hardware_usb_UsbDevice_Handler ()
		{
			if (cb_Open_Landroid_hardware_usb_UsbManager_Landroid_hardware_usb_UsbDevice_ == null)
				cb_Open_Landroid_hardware_usb_UsbManager_Landroid_hardware_usb_UsbDevice_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_Z) n_Open_Landroid_hardware_usb_UsbManager_Landroid_hardware_usb_UsbDevice_);
			return cb_Open_Landroid_hardware_usb_UsbManager_Landroid_hardware_usb_UsbDevice_;
		}

		static bool n_Open_Landroid_hardware_usb_UsbManager_Landroid_hardware_usb_UsbDevice_ (IntPtr jnienv, IntPtr native__this, IntPtr native_manager, IntPtr native_device)
		{
			global::Com.Tornerio.IO.USBPrinting __this = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.USBPrinting> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Both arguments are wrapped without taking ownership, since the references belong to
			// the Java caller.
			global::Android.Hardware.Usb.UsbManager manager = global::Java.Lang.Object.GetObject<global::Android.Hardware.Usb.UsbManager> (native_manager, JniHandleOwnership.DoNotTransfer);
			global::Android.Hardware.Usb.UsbDevice device = global::Java.Lang.Object.GetObject<global::Android.Hardware.Usb.UsbDevice> (native_device, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.Open (manager, device);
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
			global::Com.Tornerio.IO.USBPrinting __this = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.USBPrinting> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// When the callback came from managed code this yields that same object; otherwise it
			// yields the invoker wrapper named in the interface's Register attribute.
			global::Com.Tornerio.IO.IOCallBack callBack = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.IOCallBack> (native_callBack, JniHandleOwnership.DoNotTransfer);
			__this.SetCallBack (callBack);
		}
#pragma warning restore 0169
	}
}
