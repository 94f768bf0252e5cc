/*
 * Exposes a Java label object to C# through JNI, with one virtual method per Java method for
 * placing barcodes, bitmaps, boxes, lines, PDF417 and QR codes, text and rectangles on a page,
 * plus page and I/O setup calls. Every managed call packs its arguments into a stack array and
 * invokes the Java method through the shared static _members table, using a "Name.(signature)"
 * key. Calls in the other direction go through the handler named in each Register attribute: it
 * builds and caches a delegate to a static n_ callback, which finds the managed peer and runs the
 * virtual method, so managed overrides are reached from Java. Byte arrays are copied to the Java
 * side before a call and copied back after it, so changes made on either side are seen by the
 * caller.
 */
using System;
using Android.Runtime;
using Java.Interop;
namespace Com.Tornerio.IO {
	/// <summary>
	/// DoNotGenerateAcw: the Java class com/tornerio/io/Label1 already exists in the printing
	/// library, so no Java wrapper class is produced for it.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute("com/tornerio/io/Label1", DoNotGenerateAcw=true)]
	public class Label1 : global::Java.Lang.Object {


		/// <summary>
		/// Reads and writes the Java instance field named IO, whose JNI type is
		/// Lcom/tornerio/io/IO;, rather than calling a Java method.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification="Type passed to the trimming-safe TryGetObject method.")]
			[global::Android.Runtime.Register ("IO")]
			public global::Com.Tornerio.IO.IO Io {
				get {
					// The field read returns a fresh local reference; TransferLocalRef hands it to
					// the returned wrapper, which then owns and releases it.
					return global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.IO> (_members.InstanceFields.GetObjectValue ("IO.Lcom/tornerio/io/IO;", this).Handle, JniHandleOwnership.TransferLocalRef)!;
				}
				set {
					// Makes a local JNI reference for the value so it can be stored in the Java
					// field; the field then keeps its own reference to the object.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						_members.InstanceFields.SetValue ("IO.Lcom/tornerio/io/IO;", this, new JniObjectReference (native_value, JniObjectReferenceType.Local));
					} finally {
						// Releases the temporary local reference in finally, so an exception from
						// SetValue does not leak it.
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

		/// <summary>
		/// Raw handle of the Java class, taken from the shared peer-members table rather than
		/// looked up again.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the runtime the static member table, so every call in this type resolves fields
		/// and methods against com/tornerio/io/Label1.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Recreating a replacement instance is safe.  Storing the previous instance is not.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Java class used with ThresholdType to tell an instance of exactly this type from one of
		/// a managed subclass when picking virtual or non-virtual dispatch.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed type paired with ThresholdClass; a call made from a subclass instance can then
		/// be sent straight to the Java implementation without looping back into the subclass's own
		/// override.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer says whether the wrapper takes over
		/// the given reference or only copies it.
		/// </summary>
		protected Label1 (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification="Recreating a replacement for the managed peer is safe when the instance is constructed.")]
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe Label1 ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means the Java object was already attached during base
			// construction, so creating a second one here would orphan the first.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// Passes GetType() so that, for a managed subclass, the Java object is made for that
			// subclass's class and not for Label1 itself.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			// The handle is stored before the Java constructor runs, so callbacks raised during
			// construction can find this peer.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java no-argument constructor "()V" on the object allocated two steps
			// earlier.
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed DrawBarcode callback; it stays null until the
		/// first request and then is reused.
		/// </summary>
		static Delegate? cb_DrawBarcode_IIIIIIarrayB;
#pragma warning disable 0169
		/// <summary>
		/// Reached only by its name in the Register attribute, which is why the unused-member
		/// warning is switched off around it.
		/// </summary>
		static Delegate GetDrawBarcode_IIIIIIarrayBHandler ()
		{
			if (cb_DrawBarcode_IIIIIIarrayB == null)
				cb_DrawBarcode_IIIIIIarrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIIIIIIL_V) n_DrawBarcode_IIIIIIarrayB);
			return cb_DrawBarcode_IIIIIIarrayB;
		}

		/// <summary>
		/// Entry point when Java calls DrawBarcode on an object backed by a managed subclass; the
		/// references belong to the JNI call frame, hence DoNotTransfer.
		/// </summary>
		static void n_DrawBarcode_IIIIIIarrayB (IntPtr jnienv, IntPtr native__this, int startx, int starty, int type, int height, int unitwidth, int rotate, IntPtr native_str)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.Label1> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Copies the Java byte array into a new managed array, or yields null when Java passed
			// null.
			byte[]? str = (byte[]?) global::Android.Runtime.JNIEnv.GetArray (native_str, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.DrawBarcode (startx, starty, type, height, unitwidth, rotate, str);
			// Writes the managed array back into the Java array, so edits made by an override
			// reach the Java caller.
			if (str != null)
				JNIEnv.CopyArray (str, native_str);
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature "(IIIIII[B)V" is six ints, a byte array and a void return, matching the seven
		/// slots filled below in the same order.
		/// </summary>
		[Register ("DrawBarcode", "(IIIIII[B)V", "GetDrawBarcode_IIIIIIarrayBHandler")]
		public virtual unsafe void DrawBarcode (int startx, int starty, int type, int height, int unitwidth, int rotate, byte[]? str)
		{
			// Copies str into a new Java byte array; the Java method works on that copy, not on
			// the managed memory.
			var native_str = JNIEnv.NewArray (str);
			try {
				// Argument slots live on the stack for this one call; index k carries the k-th
				// parameter of the JNI signature.
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue (startx);
				__args [1] = new JniArgumentValue (starty);
				__args [2] = new JniArgumentValue (type);
				__args [3] = new JniArgumentValue (height);
				__args [4] = new JniArgumentValue (unitwidth);
				__args [5] = new JniArgumentValue (rotate);
				__args [6] = new JniArgumentValue (native_str);
				// Dispatches through the member table, which chooses between a virtual and a
				// non-virtual Java call for this instance.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("DrawBarcode.(IIIIII[B)V", this, __args);
			} finally {
				// Only a non-null input produced a Java array, so the copy back into str and the
				// release of the local reference happen only then.
				if (str != null) {
					JNIEnv.CopyArray (native_str, str);
					JNIEnv.DeleteLocalRef (native_str);
				}
				// Keeps str reachable until the Java call and the copy back have finished.
				GC.KeepAlive (str);
			}
		}

		/// <summary>
		/// Same caching pattern as DrawBarcode, for DrawBitmap with signature "(IIIII[B)V".
		/// </summary>
		static Delegate? cb_DrawBitmap_IIIIIarrayB;
#pragma warning disable 0169
		static Delegate GetDrawBitmap_IIIIIarrayBHandler ()
		{
			if (cb_DrawBitmap_IIIIIarrayB == null)
				cb_DrawBitmap_IIIIIarrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIIIIIL_V) n_DrawBitmap_IIIIIarrayB);
			return cb_DrawBitmap_IIIIIarrayB;
		}

		/// <summary>
		/// Converts pdata for the managed override and afterwards copies any changes back to the
		/// Java array, as the other byte-array callbacks do.
		/// </summary>
		static void n_DrawBitmap_IIIIIarrayB (IntPtr jnienv, IntPtr native__this, int startx, int starty, int width, int height, int style, IntPtr native_pdata)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.Label1> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[]? pdata = (byte[]?) global::Android.Runtime.JNIEnv.GetArray (native_pdata, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.DrawBitmap (startx, starty, width, height, style, pdata);
			if (pdata != null)
				JNIEnv.CopyArray (pdata, native_pdata);
		}
#pragma warning restore 0169

		/// <summary>
		/// Five ints then pdata: slots 0 to 4 hold startx, starty, width, height and style, and
		/// slot 5 the Java copy of pdata.
		/// </summary>
		[Register ("DrawBitmap", "(IIIII[B)V", "GetDrawBitmap_IIIIIarrayBHandler")]
		public virtual unsafe void DrawBitmap (int startx, int starty, int width, int height, int style, byte[]? pdata)
		{
			var native_pdata = JNIEnv.NewArray (pdata);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue (startx);
				__args [1] = new JniArgumentValue (starty);
				__args [2] = new JniArgumentValue (width);
				__args [3] = new JniArgumentValue (height);
				__args [4] = new JniArgumentValue (style);
				__args [5] = new JniArgumentValue (native_pdata);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("DrawBitmap.(IIIII[B)V", this, __args);
			} finally {
				if (pdata != null) {
					JNIEnv.CopyArray (native_pdata, pdata);
					JNIEnv.DeleteLocalRef (native_pdata);
				}
				GC.KeepAlive (pdata);
			}
		}

		/// <summary>
		/// Cache for the DrawBox callback; its six int arguments pass through unchanged, so no
		/// array handling is needed.
		/// </summary>
		static Delegate? cb_DrawBox_IIIIII;
#pragma warning disable 0169
		static Delegate GetDrawBox_IIIIIIHandler ()
		{
			if (cb_DrawBox_IIIIII == null)
				cb_DrawBox_IIIIII = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIIIIII_V) n_DrawBox_IIIIII);
			return cb_DrawBox_IIIIII;
		}

		/// <summary>
		/// Looks up the managed peer of the Java object and runs DrawBox on it, reaching any
		/// override.
		/// </summary>
		static void n_DrawBox_IIIIII (IntPtr jnienv, IntPtr native__this, int left, int top, int right, int bottom, int borderwidth, int bordercolor)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.Label1> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.DrawBox (left, top, right, bottom, borderwidth, bordercolor);
		}
#pragma warning restore 0169

		/// <summary>
		/// "(IIIIII)V" means six ints and no result: left, top, right, bottom, borderwidth and
		/// bordercolor in that order.
		/// </summary>
		[Register ("DrawBox", "(IIIIII)V", "GetDrawBox_IIIIIIHandler")]
		public virtual unsafe void DrawBox (int left, int top, int right, int bottom, int borderwidth, int bordercolor)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [6];
			__args [0] = new JniArgumentValue (left);
			__args [1] = new JniArgumentValue (top);
			__args [2] = new JniArgumentValue (right);
			__args [3] = new JniArgumentValue (bottom);
			__args [4] = new JniArgumentValue (borderwidth);
			__args [5] = new JniArgumentValue (bordercolor);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("DrawBox.(IIIIII)V", this, __args);
		}

		static Delegate? cb_DrawLine_IIIIII;
#pragma warning disable 0169
		static Delegate GetDrawLine_IIIIIIHandler ()
		{
			if (cb_DrawLine_IIIIII == null)
				cb_DrawLine_IIIIII = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIIIIII_V) n_DrawLine_IIIIII);
			return cb_DrawLine_IIIIII;
		}

		static void n_DrawLine_IIIIII (IntPtr jnienv, IntPtr native__this, int startx, int starty, int endx, int endy, int width, int color)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.Label1> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.DrawLine (startx, starty, endx, endy, width, color);
		}
#pragma warning restore 0169

		[Register ("DrawLine", "(IIIIII)V", "GetDrawLine_IIIIIIHandler")]
		public virtual unsafe void DrawLine (int startx, int starty, int endx, int endy, int width, int color)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [6];
			__args [0] = new JniArgumentValue (startx);
			__args [1] = new JniArgumentValue (starty);
			__args [2] = new JniArgumentValue (endx);
			__args [3] = new JniArgumentValue (endy);
			__args [4] = new JniArgumentValue (width);
			__args [5] = new JniArgumentValue (color);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("DrawLine.(IIIIII)V", this, __args);
		}

		/// <summary>
		/// Cache for the DrawPDF417 callback, which takes seven ints and a byte array.
		/// </summary>
		static Delegate? cb_DrawPDF417_IIIIIIIarrayB;
#pragma warning disable 0169
		static Delegate GetDrawPDF417_IIIIIIIarrayBHandler ()
		{
			if (cb_DrawPDF417_IIIIIIIarrayB == null)
				cb_DrawPDF417_IIIIIIIarrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIIIIIIIL_V) n_DrawPDF417_IIIIIIIarrayB);
			return cb_DrawPDF417_IIIIIIIarrayB;
		}

		static void n_DrawPDF417_IIIIIIIarrayB (IntPtr jnienv, IntPtr native__this, int startx, int starty, int colnum, int lwratio, int ecc, int unitwidth, int rotate, IntPtr native_str)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.Label1> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[]? str = (byte[]?) global::Android.Runtime.JNIEnv.GetArray (native_str, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.DrawPDF417 (startx, starty, colnum, lwratio, ecc, unitwidth, rotate, str);
			if (str != null)
				JNIEnv.CopyArray (str, native_str);
		}
#pragma warning restore 0169

		/// <summary>
		/// Eight slots: seven ints in the order colnum, lwratio, ecc, unitwidth and rotate after
		/// startx and starty, then the Java copy of str.
		/// </summary>
		[Register ("DrawPDF417", "(IIIIIII[B)V", "GetDrawPDF417_IIIIIIIarrayBHandler")]
		public virtual unsafe void DrawPDF417 (int startx, int starty, int colnum, int lwratio, int ecc, int unitwidth, int rotate, byte[]? str)
		{
			var native_str = JNIEnv.NewArray (str);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [8];
				__args [0] = new JniArgumentValue (startx);
				__args [1] = new JniArgumentValue (starty);
				__args [2] = new JniArgumentValue (colnum);
				__args [3] = new JniArgumentValue (lwratio);
				__args [4] = new JniArgumentValue (ecc);
				__args [5] = new JniArgumentValue (unitwidth);
				__args [6] = new JniArgumentValue (rotate);
				__args [7] = new JniArgumentValue (native_str);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("DrawPDF417.(IIIIIII[B)V", this, __args);
			} finally {
				if (str != null) {
					JNIEnv.CopyArray (native_str, str);
					JNIEnv.DeleteLocalRef (native_str);
				}
				GC.KeepAlive (str);
			}
		}

		/// <summary>
		/// Cache for the DrawPlainText callback, which takes four ints and a byte array.
		/// </summary>
		static Delegate? cb_DrawPlainText_IIIIarrayB;
#pragma warning disable 0169
		static Delegate GetDrawPlainText_IIIIarrayBHandler ()
		{
			if (cb_DrawPlainText_IIIIarrayB == null)
				cb_DrawPlainText_IIIIarrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIIIIL_V) n_DrawPlainText_IIIIarrayB);
			return cb_DrawPlainText_IIIIarrayB;
		}

		static void n_DrawPlainText_IIIIarrayB (IntPtr jnienv, IntPtr native__this, int startx, int starty, int font, int style, IntPtr native_str)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.Label1> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[]? str = (byte[]?) global::Android.Runtime.JNIEnv.GetArray (native_str, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.DrawPlainText (startx, starty, font, style, str);
			if (str != null)
				JNIEnv.CopyArray (str, native_str);
		}
#pragma warning restore 0169

		/// <summary>
		/// Slot 4 holds the Java copy of str; as in the other array methods, the Java side can
		/// change it and the change is copied back after the call.
		/// </summary>
		[Register ("DrawPlainText", "(IIII[B)V", "GetDrawPlainText_IIIIarrayBHandler")]
		public virtual unsafe void DrawPlainText (int startx, int starty, int font, int style, byte[]? str)
		{
			var native_str = JNIEnv.NewArray (str);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (startx);
				__args [1] = new JniArgumentValue (starty);
				__args [2] = new JniArgumentValue (font);
				__args [3] = new JniArgumentValue (style);
				__args [4] = new JniArgumentValue (native_str);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("DrawPlainText.(IIII[B)V", this, __args);
			} finally {
				if (str != null) {
					JNIEnv.CopyArray (native_str, str);
					JNIEnv.DeleteLocalRef (native_str);
				}
				GC.KeepAlive (str);
			}
		}

		/// <summary>
		/// Cache for the DrawQRCode callback, which takes six ints and a byte array, the same shape
		/// as DrawBarcode.
		/// </summary>
		static Delegate? cb_DrawQRCode_IIIIIIarrayB;
#pragma warning disable 0169
		static Delegate GetDrawQRCode_IIIIIIarrayBHandler ()
		{
			if (cb_DrawQRCode_IIIIIIarrayB == null)
				cb_DrawQRCode_IIIIIIarrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIIIIIIL_V) n_DrawQRCode_IIIIIIarrayB);
			return cb_DrawQRCode_IIIIIIarrayB;
		}

		static void n_DrawQRCode_IIIIIIarrayB (IntPtr jnienv, IntPtr native__this, int startx, int starty, int version, int ecc, int unitwidth, int rotate, IntPtr native_str)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.Label1> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[]? str = (byte[]?) global::Android.Runtime.JNIEnv.GetArray (native_str, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.DrawQRCode (startx, starty, version, ecc, unitwidth, rotate, str);
			if (str != null)
				JNIEnv.CopyArray (str, native_str);
		}
#pragma warning restore 0169

		/// <summary>
		/// Same marshalling as DrawBarcode, with version and ecc in slots 2 and 3 where DrawBarcode
		/// has type and height.
		/// </summary>
		[Register ("DrawQRCode", "(IIIIII[B)V", "GetDrawQRCode_IIIIIIarrayBHandler")]
		public virtual unsafe void DrawQRCode (int startx, int starty, int version, int ecc, int unitwidth, int rotate, byte[]? str)
		{
			var native_str = JNIEnv.NewArray (str);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue (startx);
				__args [1] = new JniArgumentValue (starty);
				__args [2] = new JniArgumentValue (version);
				__args [3] = new JniArgumentValue (ecc);
				__args [4] = new JniArgumentValue (unitwidth);
				__args [5] = new JniArgumentValue (rotate);
				__args [6] = new JniArgumentValue (native_str);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("DrawQRCode.(IIIIII[B)V", this, __args);
			} finally {
				if (str != null) {
					JNIEnv.CopyArray (native_str, str);
					JNIEnv.DeleteLocalRef (native_str);
				}
				GC.KeepAlive (str);
			}
		}

		/// <summary>
		/// Cache for the DrawRectangel callback; the name is used as it stands because it must
		/// match the Java method name.
		/// </summary>
		static Delegate? cb_DrawRectangel_IIIII;
#pragma warning disable 0169
		static Delegate GetDrawRectangel_IIIIIHandler ()
		{
			if (cb_DrawRectangel_IIIII == null)
				cb_DrawRectangel_IIIII = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIIIII_V) n_DrawRectangel_IIIII);
			return cb_DrawRectangel_IIIII;
		}

		static void n_DrawRectangel_IIIII (IntPtr jnienv, IntPtr native__this, int left, int top, int right, int bottom, int color)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.Label1> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.DrawRectangel (left, top, right, bottom, color);
		}
#pragma warning restore 0169

		/// <summary>
		/// Five ints, "(IIIII)V": left, top, right, bottom and color.
		/// </summary>
		[Register ("DrawRectangel", "(IIIII)V", "GetDrawRectangel_IIIIIHandler")]
		public virtual unsafe void DrawRectangel (int left, int top, int right, int bottom, int color)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [5];
			__args [0] = new JniArgumentValue (left);
			__args [1] = new JniArgumentValue (top);
			__args [2] = new JniArgumentValue (right);
			__args [3] = new JniArgumentValue (bottom);
			__args [4] = new JniArgumentValue (color);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("DrawRectangel.(IIIII)V", this, __args);
		}

		/// <summary>
		/// Cache for the PageBegin callback, five int arguments.
		/// </summary>
		static Delegate? cb_PageBegin_IIIII;
#pragma warning disable 0169
		static Delegate GetPageBegin_IIIIIHandler ()
		{
			if (cb_PageBegin_IIIII == null)
				cb_PageBegin_IIIII = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIIIII_V) n_PageBegin_IIIII);
			return cb_PageBegin_IIIII;
		}

		static void n_PageBegin_IIIII (IntPtr jnienv, IntPtr native__this, int startx, int starty, int width, int height, int rotate)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.Label1> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.PageBegin (startx, starty, width, height, rotate);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes startx, starty, width, height and rotate to the Java PageBegin in signature
		/// order.
		/// </summary>
		[Register ("PageBegin", "(IIIII)V", "GetPageBegin_IIIIIHandler")]
		public virtual unsafe void PageBegin (int startx, int starty, int width, int height, int rotate)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [5];
			__args [0] = new JniArgumentValue (startx);
			__args [1] = new JniArgumentValue (starty);
			__args [2] = new JniArgumentValue (width);
			__args [3] = new JniArgumentValue (height);
			__args [4] = new JniArgumentValue (rotate);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("PageBegin.(IIIII)V", this, __args);
		}

		/// <summary>
		/// Cache for the PageEnd callback, which takes no arguments besides the JNI environment and
		/// the object.
		/// </summary>
		static Delegate? cb_PageEnd;
#pragma warning disable 0169
		static Delegate GetPageEndHandler ()
		{
			if (cb_PageEnd == null)
				cb_PageEnd = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_PageEnd);
			return cb_PageEnd;
		}

		static void n_PageEnd (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.Label1> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.PageEnd ();
		}
#pragma warning restore 0169

		/// <summary>
		/// With no parameters, a null argument pointer is passed instead of a stack array.
		/// </summary>
		[Register ("PageEnd", "()V", "GetPageEndHandler")]
		public virtual unsafe void PageEnd ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("PageEnd.()V", this, null);
		}

		/// <summary>
		/// Cache for the PagePrint callback; its single int arrives as a plain JNI int.
		/// </summary>
		static Delegate? cb_PagePrint_I;
#pragma warning disable 0169
		static Delegate GetPagePrint_IHandler ()
		{
			if (cb_PagePrint_I == null)
				cb_PagePrint_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_PagePrint_I);
			return cb_PagePrint_I;
		}

		static void n_PagePrint_I (IntPtr jnienv, IntPtr native__this, int num)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.Label1> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.PagePrint (num);
		}
#pragma warning restore 0169

		/// <summary>
		/// For example, PagePrint(2) fills one slot with 2 and calls "PagePrint.(I)V".
		/// </summary>
		[Register ("PagePrint", "(I)V", "GetPagePrint_IHandler")]
		public virtual unsafe void PagePrint (int num)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (num);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("PagePrint.(I)V", this, __args);
		}

		/// <summary>
		/// Cache for the Set callback, whose one argument is a Java object reference.
		/// </summary>
		static Delegate? cb_Set_Lcom_tornerio_io_IO_;
#pragma warning disable 0169
		static Delegate GetSet_Lcom_tornerio_io_IO_Handler ()
		{
			if (cb_Set_Lcom_tornerio_io_IO_ == null)
				cb_Set_Lcom_tornerio_io_IO_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Set_Lcom_tornerio_io_IO_);
			return cb_Set_Lcom_tornerio_io_IO_;
		}

		/// <summary>
		/// Wraps both the target object and the io argument as managed peers before calling Set.
		/// </summary>
		static void n_Set_Lcom_tornerio_io_IO_ (IntPtr jnienv, IntPtr native__this, IntPtr native_io)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.Label1> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// DoNotTransfer leaves the caller's reference alone; the wrapper copies it and does
			// not delete it.
			var io = global::Java.Lang.Object.GetObject<global::Com.Tornerio.IO.IO> (native_io, JniHandleOwnership.DoNotTransfer)!;
			__this.Set (io);
		}
#pragma warning restore 0169

		/// <summary>
		/// Hands an IO object to the Java Set method; unlike the Io property, this calls a method
		/// rather than writing the field directly.
		/// </summary>
		[Register ("Set", "(Lcom/tornerio/io/IO;)V", "GetSet_Lcom_tornerio_io_IO_Handler")]
		public virtual unsafe void Set (global::Com.Tornerio.IO.IO io)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null io is sent as a zero handle, which Java receives as null.
				__args [0] = new JniArgumentValue (io == null ? IntPtr.Zero : ((global::Java.Lang.Object) io).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("Set.(Lcom/tornerio/io/IO;)V", this, __args);
			} finally {
				// Keeps the io wrapper alive until the Java call returns, so its handle stays
				// valid while in use.
				GC.KeepAlive (io);
			}
		}

		/// <summary>
		/// Single table shared by every instance; its class name must match the Register attribute,
		/// or lookups of the "Name.(signature)" keys above fail.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tornerio/io/Label1", typeof (Label1));
	}
}
