/*
 * Exposes the static methods of a Java camera-configuration helper to managed code, each forwarded
 * through JNI to the Java method of the same name. Every wrapper packs its arguments into a
 * stack-allocated JniArgumentValue array, sending a null managed object as a zero handle, and
 * invokes the Java method through the shared _members table by a name-plus-signature string. Java
 * objects that come back arrive as local references, which the wrapper hands over to the managed
 * result. Each managed argument object is kept alive until its Java call returns, and the methods
 * share no state beyond that table.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Zxing.Client.Android.Camera {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.zxing.client.android.camera']/class[@name='CameraConfigurationUtils']"
	[Register ("com/google/zxing/client/android/camera/CameraConfigurationUtils", DoNotGenerateAcw=true)]
	public sealed class CameraConfigurationUtils : global::Java.Lang.Object {
		/// <summary>
		/// Binds the Java class name to this managed type. Every static invocation below finds its
		/// Java method through this table by name and JNI signature, so a signature string that
		/// does not match the Java method fails only when that call is made.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/zxing/client/android/camera/CameraConfigurationUtils", typeof (CameraConfigurationUtils));

		/// <summary>
		/// Raw JNI handle of the Java class, read from the same peer table so it always matches
		/// _members.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning the static table lets the base Java.Lang.Object resolve its own JNI calls
		/// against this class.
		/// </summary>
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}
		/// <summary>
		/// ThresholdClass and ThresholdType give the base class the Java class and managed type
		/// this binding covers. Because the class is sealed, they always describe this type itself.
		/// </summary>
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
		/// Wraps a Java reference that already exists, and transfer says whether this peer takes
		/// over the handle. No public constructor is declared, so managed code reaches the Java
		/// class through the static methods.
		/// </summary>
		internal CameraConfigurationUtils (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.zxing.client.android.camera']/class[@name='CameraConfigurationUtils']/method[@name='collectStats' and count(parameter)=1 and parameter[1][@type='android.hardware.Camera.Parameters']]"
		[Register ("collectStats", "(Landroid/hardware/Camera$Parameters;)Ljava/lang/String;", "")]
		public static unsafe string CollectStats (global::Android.Hardware.Camera.Parameters parameters)
		{
			// Sends the Parameters handle, or a zero handle when parameters is null, and converts
			// the returned java.lang.String. TransferLocalRef hands the returned local reference
			// to GetString, which releases it after copying the text, so no Java string reference
			// outlives the call.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((parameters == null) ? IntPtr.Zero : ((global::Java.Lang.Object) parameters).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("collectStats.(Landroid/hardware/Camera$Parameters;)Ljava/lang/String;", __args);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the managed Parameters wrapper, and so its handle, from being collected
				// while Java is still using the handle read above.
				GC.KeepAlive (parameters);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.zxing.client.android.camera']/class[@name='CameraConfigurationUtils']/method[@name='collectStats' and count(parameter)=1 and parameter[1][@type='java.lang.CharSequence']]"
		[Register ("collectStats", "(Ljava/lang/CharSequence;)Ljava/lang/String;", "")]
		public static unsafe string CollectStats (global::Java.Lang.ICharSequence flattenedParams)
		{
			// ToLocalJniHandle creates a local reference that this method owns. It is made before
			// the try so that the finally only deletes a handle that was actually obtained.
			IntPtr native_flattenedParams = global::Android.Runtime.CharSequence.ToLocalJniHandle (flattenedParams);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_flattenedParams);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("collectStats.(Ljava/lang/CharSequence;)Ljava/lang/String;", __args);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Deletes the local reference created above rather than leaving it to hold the
				// Java object until the current JNI frame ends.
				JNIEnv.DeleteLocalRef (native_flattenedParams);
				GC.KeepAlive (flattenedParams);
			}
		}

		/// <summary>
		/// Overload for a .NET string. It wraps the text in a temporary Java.Lang.String, calls the
		/// CharSequence overload and then disposes the wrapper. A null input stays null, so the
		/// Java method receives null.
		/// </summary>
		public static string CollectStats (string flattenedParams)
		{
			var __jls_flattenedParams = flattenedParams == null ? null : new Java.Lang.String (flattenedParams);
			string __ret = CollectStats ((Java.Lang.ICharSequence) __jls_flattenedParams);
			// Disposing releases the temporary Java string at once instead of waiting for the
			// finalizer. The returned .NET string is a separate copy and remains valid.
			if (__jls_flattenedParams != null) __jls_flattenedParams.Dispose ();
			return __ret;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.zxing.client.android.camera']/class[@name='CameraConfigurationUtils']/method[@name='findBestPreviewSizeValue' and count(parameter)=2 and parameter[1][@type='android.hardware.Camera.Parameters'] and parameter[2][@type='android.graphics.Point']]"
		[Register ("findBestPreviewSizeValue", "(Landroid/hardware/Camera$Parameters;Landroid/graphics/Point;)Landroid/graphics/Point;", "")]
		public static unsafe global::Android.Graphics.Point FindBestPreviewSizeValue (global::Android.Hardware.Camera.Parameters parameters, global::Android.Graphics.Point screenResolution)
		{
			// Passes both handles, using zero for any null argument. The returned Java Point is
			// wrapped in a managed Point that takes ownership of the local reference.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((parameters == null) ? IntPtr.Zero : ((global::Java.Lang.Object) parameters).Handle);
				__args [1] = new JniArgumentValue ((screenResolution == null) ? IntPtr.Zero : ((global::Java.Lang.Object) screenResolution).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("findBestPreviewSizeValue.(Landroid/hardware/Camera$Parameters;Landroid/graphics/Point;)Landroid/graphics/Point;", __args);
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Point> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Both inputs stay reachable until the Java call has finished with their handles.
				GC.KeepAlive (parameters);
				GC.KeepAlive (screenResolution);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.zxing.client.android.camera']/class[@name='CameraConfigurationUtils']/method[@name='setBarcodeSceneMode' and count(parameter)=1 and parameter[1][@type='android.hardware.Camera.Parameters']]"
		[Register ("setBarcodeSceneMode", "(Landroid/hardware/Camera$Parameters;)V", "")]
		public static unsafe void SetBarcodeSceneMode (global::Android.Hardware.Camera.Parameters parameters)
		{
			// Forwards parameters to the Java method and returns nothing. Any change that method
			// makes lands on the Java Parameters object behind the wrapper, which the caller still
			// holds.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((parameters == null) ? IntPtr.Zero : ((global::Java.Lang.Object) parameters).Handle);
				_members.StaticMethods.InvokeVoidMethod ("setBarcodeSceneMode.(Landroid/hardware/Camera$Parameters;)V", __args);
			} finally {
				GC.KeepAlive (parameters);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.zxing.client.android.camera']/class[@name='CameraConfigurationUtils']/method[@name='setBestExposure' and count(parameter)=2 and parameter[1][@type='android.hardware.Camera.Parameters'] and parameter[2][@type='boolean']]"
		[Register ("setBestExposure", "(Landroid/hardware/Camera$Parameters;Z)V", "")]
		public static unsafe void SetBestExposure (global::Android.Hardware.Camera.Parameters parameters, bool lightOn)
		{
			// lightOn is sent as a JNI boolean, matching the Z in the signature. The slots in
			// __args must follow the order of the signature.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((parameters == null) ? IntPtr.Zero : ((global::Java.Lang.Object) parameters).Handle);
				__args [1] = new JniArgumentValue (lightOn);
				_members.StaticMethods.InvokeVoidMethod ("setBestExposure.(Landroid/hardware/Camera$Parameters;Z)V", __args);
			} finally {
				GC.KeepAlive (parameters);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.zxing.client.android.camera']/class[@name='CameraConfigurationUtils']/method[@name='setBestPreviewFPS' and count(parameter)=1 and parameter[1][@type='android.hardware.Camera.Parameters']]"
		[Register ("setBestPreviewFPS", "(Landroid/hardware/Camera$Parameters;)V", "")]
		public static unsafe void SetBestPreviewFPS (global::Android.Hardware.Camera.Parameters parameters)
		{
			// Overload without an FPS range. It names the Java overload whose signature takes only
			// Parameters, so each managed overload is tied to exactly one Java method through its
			// signature string.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((parameters == null) ? IntPtr.Zero : ((global::Java.Lang.Object) parameters).Handle);
				_members.StaticMethods.InvokeVoidMethod ("setBestPreviewFPS.(Landroid/hardware/Camera$Parameters;)V", __args);
			} finally {
				GC.KeepAlive (parameters);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.zxing.client.android.camera']/class[@name='CameraConfigurationUtils']/method[@name='setBestPreviewFPS' and count(parameter)=3 and parameter[1][@type='android.hardware.Camera.Parameters'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("setBestPreviewFPS", "(Landroid/hardware/Camera$Parameters;II)V", "")]
		public static unsafe void SetBestPreviewFPS (global::Android.Hardware.Camera.Parameters parameters, int minFPS, int maxFPS)
		{
			// minFPS and maxFPS travel as two JNI ints in that order. Nothing here checks that min
			// is not greater than max, so any such rule is left to the Java method.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((parameters == null) ? IntPtr.Zero : ((global::Java.Lang.Object) parameters).Handle);
				__args [1] = new JniArgumentValue (minFPS);
				__args [2] = new JniArgumentValue (maxFPS);
				_members.StaticMethods.InvokeVoidMethod ("setBestPreviewFPS.(Landroid/hardware/Camera$Parameters;II)V", __args);
			} finally {
				GC.KeepAlive (parameters);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.zxing.client.android.camera']/class[@name='CameraConfigurationUtils']/method[@name='setFocus' and count(parameter)=4 and parameter[1][@type='android.hardware.Camera.Parameters'] and parameter[2][@type='boolean'] and parameter[3][@type='boolean'] and parameter[4][@type='boolean']]"
		[Register ("setFocus", "(Landroid/hardware/Camera$Parameters;ZZZ)V", "")]
		public static unsafe void SetFocus (global::Android.Hardware.Camera.Parameters parameters, bool autoFocus, bool disableContinuous, bool safeMode)
		{
			// The three booleans follow Parameters in the order of the ZZZ signature. Swapping two
			// of these assignments would still compile and match the signature, yet deliver the
			// flags to the wrong Java parameters.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((parameters == null) ? IntPtr.Zero : ((global::Java.Lang.Object) parameters).Handle);
				__args [1] = new JniArgumentValue (autoFocus);
				__args [2] = new JniArgumentValue (disableContinuous);
				__args [3] = new JniArgumentValue (safeMode);
				_members.StaticMethods.InvokeVoidMethod ("setFocus.(Landroid/hardware/Camera$Parameters;ZZZ)V", __args);
			} finally {
				GC.KeepAlive (parameters);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.zxing.client.android.camera']/class[@name='CameraConfigurationUtils']/method[@name='setFocusArea' and count(parameter)=1 and parameter[1][@type='android.hardware.Camera.Parameters']]"
		[Register ("setFocusArea", "(Landroid/hardware/Camera$Parameters;)V", "")]
		public static unsafe void SetFocusArea (global::Android.Hardware.Camera.Parameters parameters)
		{
			// Same single-argument pattern: a zero handle for null, with the wrapper kept alive
			// through the call.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((parameters == null) ? IntPtr.Zero : ((global::Java.Lang.Object) parameters).Handle);
				_members.StaticMethods.InvokeVoidMethod ("setFocusArea.(Landroid/hardware/Camera$Parameters;)V", __args);
			} finally {
				GC.KeepAlive (parameters);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.zxing.client.android.camera']/class[@name='CameraConfigurationUtils']/method[@name='setInvertColor' and count(parameter)=1 and parameter[1][@type='android.hardware.Camera.Parameters']]"
		[Register ("setInvertColor", "(Landroid/hardware/Camera$Parameters;)V", "")]
		public static unsafe void SetInvertColor (global::Android.Hardware.Camera.Parameters parameters)
		{
			// Same single-argument forwarding: the Java method works on the Java Parameters object
			// that the wrapper refers to.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((parameters == null) ? IntPtr.Zero : ((global::Java.Lang.Object) parameters).Handle);
				_members.StaticMethods.InvokeVoidMethod ("setInvertColor.(Landroid/hardware/Camera$Parameters;)V", __args);
			} finally {
				GC.KeepAlive (parameters);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.zxing.client.android.camera']/class[@name='CameraConfigurationUtils']/method[@name='setMetering' and count(parameter)=1 and parameter[1][@type='android.hardware.Camera.Parameters']]"
		[Register ("setMetering", "(Landroid/hardware/Camera$Parameters;)V", "")]
		public static unsafe void SetMetering (global::Android.Hardware.Camera.Parameters parameters)
		{
			// Forwards only the Parameters handle; there is no result to convert.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((parameters == null) ? IntPtr.Zero : ((global::Java.Lang.Object) parameters).Handle);
				_members.StaticMethods.InvokeVoidMethod ("setMetering.(Landroid/hardware/Camera$Parameters;)V", __args);
			} finally {
				GC.KeepAlive (parameters);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.zxing.client.android.camera']/class[@name='CameraConfigurationUtils']/method[@name='setTorch' and count(parameter)=2 and parameter[1][@type='android.hardware.Camera.Parameters'] and parameter[2][@type='boolean']]"
		[Register ("setTorch", "(Landroid/hardware/Camera$Parameters;Z)V", "")]
		public static unsafe void SetTorch (global::Android.Hardware.Camera.Parameters parameters, bool on)
		{
			// on is sent as the JNI boolean named by Z in the signature.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((parameters == null) ? IntPtr.Zero : ((global::Java.Lang.Object) parameters).Handle);
				__args [1] = new JniArgumentValue (on);
				_members.StaticMethods.InvokeVoidMethod ("setTorch.(Landroid/hardware/Camera$Parameters;Z)V", __args);
			} finally {
				GC.KeepAlive (parameters);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.zxing.client.android.camera']/class[@name='CameraConfigurationUtils']/method[@name='setVideoStabilization' and count(parameter)=1 and parameter[1][@type='android.hardware.Camera.Parameters']]"
		[Register ("setVideoStabilization", "(Landroid/hardware/Camera$Parameters;)V", "")]
		public static unsafe void SetVideoStabilization (global::Android.Hardware.Camera.Parameters parameters)
		{
			// Single-argument forwarding, like the other Parameters-only setters.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((parameters == null) ? IntPtr.Zero : ((global::Java.Lang.Object) parameters).Handle);
				_members.StaticMethods.InvokeVoidMethod ("setVideoStabilization.(Landroid/hardware/Camera$Parameters;)V", __args);
			} finally {
				GC.KeepAlive (parameters);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.zxing.client.android.camera']/class[@name='CameraConfigurationUtils']/method[@name='setZoom' and count(parameter)=2 and parameter[1][@type='android.hardware.Camera.Parameters'] and parameter[2][@type='double']]"
		[Register ("setZoom", "(Landroid/hardware/Camera$Parameters;D)V", "")]
		public static unsafe void SetZoom (global::Android.Hardware.Camera.Parameters parameters, double targetZoomRatio)
		{
			// targetZoomRatio travels as a JNI double, D in the signature, so its full precision
			// reaches the Java method.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((parameters == null) ? IntPtr.Zero : ((global::Java.Lang.Object) parameters).Handle);
				__args [1] = new JniArgumentValue (targetZoomRatio);
				_members.StaticMethods.InvokeVoidMethod ("setZoom.(Landroid/hardware/Camera$Parameters;D)V", __args);
			} finally {
				GC.KeepAlive (parameters);
			}
		}
	}
}
