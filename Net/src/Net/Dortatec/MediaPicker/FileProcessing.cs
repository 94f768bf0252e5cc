/*
 * Wraps the Java class FileProcessing so managed code can create it and call its static methods
 * over JNI. All calls go through the shared _members, which is keyed by the Java class name and
 * this managed type. Each static method follows the same steps. It packs its arguments into a
 * stack array of JNI values, using a zero handle for null objects. It calls the Java method by
 * name plus JNI signature and converts any string result. Finally it keeps the managed arguments
 * alive until the call has returned. Strings and arrays made for a call are freed in finally
 * blocks, so they are released even when the call throws.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Net.Dortatec.MediaPicker
{
	// Metadata.xml XPath class reference: path="/api/package[@name='net.dortatec.mediapicker']/class[@name='FileProcessing']"
	[global::Android.Runtime.Register ("net/dortatec/mediapicker/FileProcessing", DoNotGenerateAcw=true)]
	public class FileProcessing : global::Java.Lang.Object {

	/// <summary>
	/// JNI class handle of the Java class, read from the shared member table. ThresholdClass
	/// returns the same handle.
	/// </summary>
	internal static IntPtr class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	/// <summary>
	/// Gives the base object this class's member table, so instance calls resolve against the
	/// FileProcessing Java class.
	/// </summary>
	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	protected override IntPtr ThresholdClass {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	/// <summary>
	/// Reports this managed type, as recorded in _members, to the base class alongside
	/// ThresholdClass.
	/// </summary>
	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// Wraps a Java reference that already exists. transfer says whether this wrapper takes
	/// ownership of that reference.
	/// </summary>
	protected FileProcessing (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	/// <summary>
	/// Built once per type. The Java name must match the Register attribute, because every method
	/// lookup below is resolved against it.
	/// </summary>
	internal static readonly JniPeerMembers _members =  new XAPeerMembers ("net/dortatec/mediapicker/FileProcessing", typeof (FileProcessing));

	// Metadata.xml XPath constructor reference: path="/api/package[@name='net.dortatec.mediapicker']/class[@name='FileProcessing']/constructor[@name='FileProcessing' and count(parameter)=0]"
	[Register (".ctor", "()V", "")]
	public unsafe FileProcessing () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// A non-zero handle means a Java object is already bound to this instance, so no second
		// one is created.
		if (Handle != IntPtr.Zero)
			return;

		const string __id = "()V";

		// GetType() is passed rather than a fixed type, so a derived managed class creates an
		// instance of its own type. SetHandle takes over the new local reference before creation
		// is finished.
		var __o = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
		SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
		_members.InstanceMethods.FinishCreateInstance (__id, this, null);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker']/class[@name='FileProcessing']/method[@name='copyDirectory' and count(parameter)=2 and parameter[1][@type='java.io.File'] and parameter[2][@type='java.io.File']]"
	[Register ("copyDirectory", "(Ljava/io/File;Ljava/io/File;)V", "")]
	public static unsafe void CopyDirectory (global::Java.IO.File sourceLocation, global::Java.IO.File targetLocation)
	{
		// Two slots, one per Java parameter, in declaration order. A null File is passed as a zero
		// handle, which is Java null.
		JniArgumentValue* __a = stackalloc JniArgumentValue [2];
		__a [0] = new JniArgumentValue ((sourceLocation == null) ? IntPtr.Zero : ((global::Java.Lang.Object) sourceLocation).Handle);
		__a [1] = new JniArgumentValue ((targetLocation == null) ? IntPtr.Zero : ((global::Java.Lang.Object) targetLocation).Handle);
		// The key is the Java method name, a dot, then the JNI signature. Any mismatch with the
		// Java method makes the lookup fail.
		_members.StaticMethods.InvokeVoidMethod ("copyDirectory.(Ljava/io/File;Ljava/io/File;)V", __a);
		// Keeps the wrappers, and so the Java objects they hold, from being collected before the
		// Java call has finished.
		GC.KeepAlive (sourceLocation);
		GC.KeepAlive (targetLocation);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker']/class[@name='FileProcessing']/method[@name='getDataColumn' and count(parameter)=4 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.net.Uri'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String[]']]"
	[Register ("getDataColumn", "(Landroid/content/Context;Landroid/net/Uri;Ljava/lang/String;[Ljava/lang/String;)Ljava/lang/String;", "")]
	public static unsafe string GetDataColumn (global::Android.Content.Context context, global::Android.Net.Uri uri, string selection, string[] selectionArgs)
	{
		// Both the Java string and the Java array are local references made here. The finally
		// block releases them even if the call throws.
		IntPtr native_selection = JNIEnv.NewString (selection);
		IntPtr native_selectionArgs = JNIEnv.NewArray (selectionArgs);
		try {
			JniArgumentValue* __a = stackalloc JniArgumentValue [4];
			__a [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
			__a [1] = new JniArgumentValue ((uri == null) ? IntPtr.Zero : ((global::Java.Lang.Object) uri).Handle);
			__a [2] = new JniArgumentValue (native_selection);
			__a [3] = new JniArgumentValue (native_selectionArgs);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("getDataColumn.(Landroid/content/Context;Landroid/net/Uri;Ljava/lang/String;[Ljava/lang/String;)Ljava/lang/String;", __a);
			// The return value is computed before the finally block runs. TransferLocalRef lets
			// the conversion release the returned Java string.
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			JNIEnv.DeleteLocalRef (native_selection);
			// Only when a managed array was passed, the Java array's contents are copied back into
			// selectionArgs before its reference is deleted. Changes the Java side makes are then
			// visible to the caller.
			if (selectionArgs != null) {
				JNIEnv.CopyArray (native_selectionArgs, selectionArgs);
				JNIEnv.DeleteLocalRef (native_selectionArgs);
			}
			GC.KeepAlive (context);
			GC.KeepAlive (uri);
			GC.KeepAlive (selectionArgs);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker']/class[@name='FileProcessing']/method[@name='getPath' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.net.Uri']]"
	[Register ("getPath", "(Landroid/content/Context;Landroid/net/Uri;)Ljava/lang/String;", "")]
	public static unsafe string GetPath (global::Android.Content.Context context, global::Android.Net.Uri uri)
	{
		JniArgumentValue* __a = stackalloc JniArgumentValue [2];
		__a [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
		__a [1] = new JniArgumentValue ((uri == null) ? IntPtr.Zero : ((global::Java.Lang.Object) uri).Handle);
		var __rm = _members.StaticMethods.InvokeObjectMethod ("getPath.(Landroid/content/Context;Landroid/net/Uri;)Ljava/lang/String;", __a);
		// The result is converted into a local variable first, so both arguments stay alive until
		// after the conversion.
		var __rsval = JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		GC.KeepAlive (context);
		GC.KeepAlive (uri);
		return __rsval;
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker']/class[@name='FileProcessing']/method[@name='getVideoPath' and count(parameter)=2 and parameter[1][@type='android.net.Uri'] and parameter[2][@type='android.app.Activity']]"
	[Register ("getVideoPath", "(Landroid/net/Uri;Landroid/app/Activity;)Ljava/lang/String;", "")]
	public static unsafe string GetVideoPath (global::Android.Net.Uri uri, global::Android.App.Activity activity)
	{
		JniArgumentValue* __a = stackalloc JniArgumentValue [2];
		__a [0] = new JniArgumentValue ((uri == null) ? IntPtr.Zero : ((global::Java.Lang.Object) uri).Handle);
		__a [1] = new JniArgumentValue ((activity == null) ? IntPtr.Zero : ((global::Java.Lang.Object) activity).Handle);
		var __rm = _members.StaticMethods.InvokeObjectMethod ("getVideoPath.(Landroid/net/Uri;Landroid/app/Activity;)Ljava/lang/String;", __a);
		var __rsval = JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		GC.KeepAlive (uri);
		GC.KeepAlive (activity);
		return __rsval;
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker']/class[@name='FileProcessing']/method[@name='isDownloadsDocument' and count(parameter)=1 and parameter[1][@type='android.net.Uri']]"
	[Register ("isDownloadsDocument", "(Landroid/net/Uri;)Z", "")]
	public static unsafe bool IsDownloadsDocument (global::Android.Net.Uri uri)
	{
		JniArgumentValue* __a = stackalloc JniArgumentValue [1];
		__a [0] = new JniArgumentValue ((uri == null) ? IntPtr.Zero : ((global::Java.Lang.Object) uri).Handle);
		// A Java boolean comes back as a bool directly, so unlike the string methods there is no
		// reference to convert or release.
		var __rm = _members.StaticMethods.InvokeBooleanMethod ("isDownloadsDocument.(Landroid/net/Uri;)Z", __a);
		GC.KeepAlive (uri);
		return __rm;
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker']/class[@name='FileProcessing']/method[@name='isExternalStorageDocument' and count(parameter)=1 and parameter[1][@type='android.net.Uri']]"
	[Register ("isExternalStorageDocument", "(Landroid/net/Uri;)Z", "")]
	public static unsafe bool IsExternalStorageDocument (global::Android.Net.Uri uri)
	{
		JniArgumentValue* __a = stackalloc JniArgumentValue [1];
		__a [0] = new JniArgumentValue ((uri == null) ? IntPtr.Zero : ((global::Java.Lang.Object) uri).Handle);
		var __rm = _members.StaticMethods.InvokeBooleanMethod ("isExternalStorageDocument.(Landroid/net/Uri;)Z", __a);
		GC.KeepAlive (uri);
		return __rm;
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker']/class[@name='FileProcessing']/method[@name='isMediaDocument' and count(parameter)=1 and parameter[1][@type='android.net.Uri']]"
	[Register ("isMediaDocument", "(Landroid/net/Uri;)Z", "")]
	public static unsafe bool IsMediaDocument (global::Android.Net.Uri uri)
	{
		JniArgumentValue* __a = stackalloc JniArgumentValue [1];
		__a [0] = new JniArgumentValue ((uri == null) ? IntPtr.Zero : ((global::Java.Lang.Object) uri).Handle);
		var __rm = _members.StaticMethods.InvokeBooleanMethod ("isMediaDocument.(Landroid/net/Uri;)Z", __a);
		GC.KeepAlive (uri);
		return __rm;
	}

	}
}
