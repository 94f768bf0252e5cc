/*
 * Wraps the Java class Utility so managed code can create it, read RandomString, and call its
 * static helpers over JNI. The wiring matches FileProcessing: a static _members table keyed by the
 * Java class name, plus threshold overrides that report its handle and type. Each helper packs its
 * arguments into a stack array of JNI values, with objects as handles (zero for null) and ints as
 * they are. It then calls the Java method by name and signature. String parameters become Java
 * strings that are deleted in finally blocks. Object arguments are kept alive until the call has
 * returned.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Net.Dortatec.MediaPicker
{
	// Metadata.xml XPath class reference: path="/api/package[@name='net.dortatec.mediapicker']/class[@name='Utility']"
	[global::Android.Runtime.Register ("net/dortatec/mediapicker/Utility", DoNotGenerateAcw=true)]
	public class Utility : global::Java.Lang.Object {

	/// <summary>
	/// JNI class handle of Utility from the shared member table, the same value that ThresholdClass
	/// returns.
	/// </summary>
	internal static IntPtr class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	protected override IntPtr ThresholdClass {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	protected Utility (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	/// <summary>
	/// Every call below resolves against this Java class name, which must match the Register
	/// attribute on the class.
	/// </summary>
	internal static readonly JniPeerMembers _members =  new XAPeerMembers ("net/dortatec/mediapicker/Utility", typeof (Utility));

	// Metadata.xml XPath constructor reference: path="/api/package[@name='net.dortatec.mediapicker']/class[@name='Utility']/constructor[@name='Utility' and count(parameter)=0]"
	[Register (".ctor", "()V", "")]
	public unsafe Utility () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// Skips creation when a Java object is already bound, for example when this runs from the
		// wrapping constructor of a derived type.
		if (Handle != IntPtr.Zero)
			return;

		const string __id = "()V";

		// Creates the Java object for the runtime type and adopts its local reference. It then
		// finishes creation with the no-argument constructor signature.
		var __o = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
		SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
		_members.InstanceMethods.FinishCreateInstance (__id, this, null);
	}

	/// <summary>
	/// Each read calls the Java method again. Nothing is cached in managed code.
	/// </summary>
	public unsafe static string RandomString {
		// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker']/class[@name='Utility']/method[@name='getRandomString' and count(parameter)=0]"
		[Register ("getRandomString", "()Ljava/lang/String;", "GetGetRandomStringHandler")]
		get {
			const string __id = "getRandomString.()Ljava/lang/String;";
			// Null arguments, because the Java method has no parameters. With no managed
			// arguments, nothing needs to be kept alive.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker']/class[@name='Utility']/method[@name='compressAndRotateIfNeeded' and count(parameter)=5 and parameter[1][@type='java.io.File'] and parameter[2][@type='java.io.File'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int']]"
	[Register ("compressAndRotateIfNeeded", "(Ljava/io/File;Ljava/io/File;III)V", "")]
	public static unsafe void CompressAndRotateIfNeeded (global::Java.IO.File sourceFile, global::Java.IO.File destinationFile, int value, int reqWidth, int reqHeight)
	{
		JniArgumentValue* __a = stackalloc JniArgumentValue [5];
		__a [0] = new JniArgumentValue ((sourceFile == null) ? IntPtr.Zero : ((global::Java.Lang.Object) sourceFile).Handle);
		__a [1] = new JniArgumentValue ((destinationFile == null) ? IntPtr.Zero : ((global::Java.Lang.Object) destinationFile).Handle);
		// The three ints are copied by value into slots two to four, in the order the JNI
		// signature gives them ("III").
		__a [2] = new JniArgumentValue (value);
		__a [3] = new JniArgumentValue (reqWidth);
		__a [4] = new JniArgumentValue (reqHeight);
		_members.StaticMethods.InvokeVoidMethod ("compressAndRotateIfNeeded.(Ljava/io/File;Ljava/io/File;III)V", __a);
		// Only the two File wrappers need to stay alive. The ints were copied into the argument
		// array.
		GC.KeepAlive (sourceFile);
		GC.KeepAlive (destinationFile);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker']/class[@name='Utility']/method[@name='compressImage' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("compressImage", "(Ljava/lang/String;)Ljava/lang/String;", "")]
	public static unsafe string CompressImage (string path)
	{
		// A local Java string reference that the finally block deletes. That happens after the
		// return value has been converted, because a return expression is evaluated before finally
		// runs.
		IntPtr native_path = JNIEnv.NewString (path);
		try {
			JniArgumentValue* __a = stackalloc JniArgumentValue [1];
			__a [0] = new JniArgumentValue (native_path);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("compressImage.(Ljava/lang/String;)Ljava/lang/String;", __a);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			JNIEnv.DeleteLocalRef (native_path);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker']/class[@name='Utility']/method[@name='createFolder' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("createFolder", "(Ljava/lang/String;)V", "")]
	public static unsafe void CreateFolder (string path)
	{
		// Same pattern as CompressImage, but there is no result. The Java string is still deleted
		// even if the Java call throws.
		IntPtr native_path = JNIEnv.NewString (path);
		try {
			JniArgumentValue* __a = stackalloc JniArgumentValue [1];
			__a [0] = new JniArgumentValue (native_path);
			_members.StaticMethods.InvokeVoidMethod ("createFolder.(Ljava/lang/String;)V", __a);
		} finally {
			JNIEnv.DeleteLocalRef (native_path);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker']/class[@name='Utility']/method[@name='getRealPathFromURI' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.net.Uri']]"
	[Register ("getRealPathFromURI", "(Landroid/content/Context;Landroid/net/Uri;)Ljava/lang/String;", "")]
	public static unsafe string GetRealPathFromURI (global::Android.Content.Context context, global::Android.Net.Uri contentUri)
	{
		JniArgumentValue* __a = stackalloc JniArgumentValue [2];
		__a [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
		__a [1] = new JniArgumentValue ((contentUri == null) ? IntPtr.Zero : ((global::Java.Lang.Object) contentUri).Handle);
		var __rm = _members.StaticMethods.InvokeObjectMethod ("getRealPathFromURI.(Landroid/content/Context;Landroid/net/Uri;)Ljava/lang/String;", __a);
		// Converts the returned string and releases its local reference before keeping context and
		// contentUri alive up to this point.
		var __rsval = JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		GC.KeepAlive (context);
		GC.KeepAlive (contentUri);
		return __rsval;
	}

	}
}
