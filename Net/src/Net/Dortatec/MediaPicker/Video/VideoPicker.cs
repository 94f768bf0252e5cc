/*
 * Wraps a Java video-picker class and its nested builder and enum types so that managed code can
 * configure the picker and receive the built object. Each wrapper type keeps one static
 * JniPeerMembers table, and every property and method looks up its Java member there by a
 * "name.signature" string before calling across JNI. The Builder's setters each return a Builder
 * so calls can be chained, ending in Build, which yields a VideoPicker. Each Builder method also
 * has a cached delegate and a static n_ entry point, which let Java code reach a managed override
 * of that method. The three enum wrappers read their constants from Java static fields on each
 * access and convert names and arrays through the Java enum's valueOf and values.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace Net.Dortatec.MediaPicker.Video
{
	// Metadata.xml XPath class reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker']"
	[global::Android.Runtime.RegisterAttribute("net/dortatec/mediapicker/Video/VideoPicker", DoNotGenerateAcw=true)]
	public class VideoPicker : global::Java.Lang.Object {

		// Metadata.xml XPath field reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker']/field[@name='EXTRA_VIDEO_PATH']"
		[Register ("EXTRA_VIDEO_PATH")]
		public const string ExtraVideoPath = (string) "EXTRA_VIDEO_PATH";
		// Metadata.xml XPath field reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker']/field[@name='VIDEO_PICKER_REQUEST_CODE']"
		[Register ("VIDEO_PICKER_REQUEST_CODE")]
		public const int VideoPickerRequestCode = (int) 53213;

		/// <summary>
		/// Returns the JNI class handle that _members resolved for the Java VideoPicker class, for
		/// code that needs the raw class reference.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Every instance and static member lookup in this class goes through this single table, so
		/// overriding it ties the wrapper to the Java class named in _members.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		/// <summary>
		/// Both threshold members report the bound Java class and managed type; the base object
		/// uses them when it decides how to dispatch calls for this type versus a managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}

		/// <summary>
		/// Wraps an existing Java object instead of creating one; transfer tells the base class
		/// whether this wrapper takes over the given reference or leaves it with the caller.
		/// </summary>
		protected VideoPicker (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Static and shared by all VideoPicker wrappers; it pairs the JNI class name with the
		/// managed type, and "new" hides the base class's table so lookups here resolve against
		/// this class only.
		/// </summary>
		internal static new readonly JniPeerMembers _members = new XAPeerMembers ("net/dortatec/mediapicker/Video/VideoPicker", typeof (VideoPicker));

		// Metadata.xml XPath class reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker.Builder']"
		[global::Android.Runtime.RegisterAttribute("net/dortatec/mediapicker/Video/VideoPicker$Builder", DoNotGenerateAcw=true)]
		public class Builder : global::Java.Lang.Object, IVideoPickerBuilderBase {

			/// <summary>
			/// Same role as the outer class_ref, but resolved from the Builder's own _members
			/// table, so it yields the nested Java class handle.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Builder methods resolve against this table, not the outer VideoPicker table, because
			/// each nested class has its own JNI name.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get {
					return _members;
				}
			}

			/// <summary>
			/// Mirrors the outer class's threshold members, reporting the Builder's Java class and
			/// managed type.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			protected override global::System.Type ThresholdType {
				get {
					return _members.ManagedPeerType;
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker.Builder']/constructor[@name='VideoPicker.Builder' and count(parameter)=1 and parameter[1][@type='android.app.Activity']]"
			[Register (".ctor", "(Landroid/app/Activity;)V", "")]
			public unsafe Builder (global::Android.App.Activity context)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// If the base constructor already attached a Java handle to this object, no second
				// Java instance is created and the rest of the constructor is skipped.
				if (Handle != IntPtr.Zero)
					return;

				// The JNI signature selects the Java constructor taking one Activity and returning
				// void.
				const string __id = "(Landroid/app/Activity;)V";
				
				// One argument slot on the stack; it lives only for this constructor call, which
				// is all the JNI call needs.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context is passed as a zero handle, so the Java constructor receives null
				// instead of this line throwing.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// Starts creating the Java object for this wrapper's runtime type and returns a
				// local reference to it.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				// The handle must be set before FinishCreateInstance runs so that the Java object
				// and this wrapper are linked; TransferLocalRef hands the local reference over to
				// the wrapper.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor with the same signature and arguments used to start
				// creation.
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
				// Keeps the managed Activity wrapper reachable until here, so its handle cannot be
				// released while the JNI call above is still using it.
				GC.KeepAlive (context);
			}

			/// <summary>
			/// Cached delegate for the getContext callback; it starts null and is filled on first
			/// request.
			/// </summary>
			static Delegate cb_getContext;
#pragma warning disable 0169
			/// <summary>
			/// Named in the Register attribute of Context; creates the delegate once, and later
			/// calls return the same instance.
			/// </summary>
			static Delegate GetGetContextHandler ()
			{
				if (cb_getContext == null)
					cb_getContext = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetContext);
				return cb_getContext;
			}

			/// <summary>
			/// Entry point Java calls for getContext: it finds the managed Builder for native__this
			/// without taking ownership, reads Context, and returns a new local handle for Java to
			/// own.
			/// </summary>
			static IntPtr n_GetContext (IntPtr jnienv, IntPtr native__this)
			{
				Net.Dortatec.MediaPicker.Video.VideoPicker.Builder __this = global::Java.Lang.Object.GetObject<Net.Dortatec.MediaPicker.Video.VideoPicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Context);
			}
#pragma warning restore 0169

			/// <summary>
			/// Reads the Activity held by the Java builder by calling its getContext method; a
			/// managed subclass can override this property.
			/// </summary>
			public virtual unsafe global::Android.App.Activity Context {
				[Register ("getContext", "()Landroid/app/Activity;", "GetGetContextHandler")]
				get {
					const string __id = "getContext.()Landroid/app/Activity;";
					try {
						// Passes null as the argument pointer because getContext takes no
						// parameters.
						var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
						// The returned local reference is taken over by the wrapper; a zero handle
						// comes back as null.
						return global::Java.Lang.Object.GetObject<global::Android.App.Activity> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
			}

			/// <summary>
			/// Cached delegate for the build callback, filled lazily by GetBuildHandler.
			/// </summary>
			static Delegate cb_build;
#pragma warning disable 0169
			/// <summary>
			/// Creates the build callback delegate on first request and returns the cached one
			/// afterwards.
			/// </summary>
			static Delegate GetBuildHandler ()
			{
				if (cb_build == null)
					cb_build = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Build);
				return cb_build;
			}

			/// <summary>
			/// Lets Java reach a managed override of Build: maps native__this to its wrapper, calls
			/// Build, and returns the result as a fresh local handle.
			/// </summary>
			static IntPtr n_Build (IntPtr jnienv, IntPtr native__this)
			{
				Net.Dortatec.MediaPicker.Video.VideoPicker.Builder __this = global::Java.Lang.Object.GetObject<Net.Dortatec.MediaPicker.Video.VideoPicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Build ());
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker.Builder']/method[@name='build' and count(parameter)=0]"
			[Register ("build", "()Lnet/dortatec/mediapicker/Video/VideoPicker;", "GetBuildHandler")]
			public virtual unsafe global::Net.Dortatec.MediaPicker.Video.VideoPicker Build ()
			{
				// The id combines the Java method name and its JNI signature; the lookup in
				// _members uses both to find the exact method.
				const string __id = "build.()Lnet/dortatec/mediapicker/Video/VideoPicker;";
				try {
					// A virtual call, so an override of build in a Java subclass is the one that
					// runs.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Wraps the returned Java VideoPicker, taking over its local reference.
					Net.Dortatec.MediaPicker.Video.VideoPicker __retval = global::Java.Lang.Object.GetObject<Net.Dortatec.MediaPicker.Video.VideoPicker> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
					return __retval;
				} finally {
				}
			}

			/// <summary>
			/// Cached delegate for the String overload of directory, separate from the
			/// Directory-enum overload's delegate because the two have different JNI signatures.
			/// </summary>
			static Delegate cb_directory_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// Creates the String-overload callback delegate on first request and reuses it
			/// afterwards.
			/// </summary>
			static Delegate GetDirectory_Ljava_lang_String_Handler ()
			{
				if (cb_directory_Ljava_lang_String_ == null)
					cb_directory_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Directory_Ljava_lang_String_);
				return cb_directory_Ljava_lang_String_;
			}

			/// <summary>
			/// Entry point for Java calls to the String overload; it converts the Java string to a
			/// managed string and forwards it to Directory.
			/// </summary>
			static IntPtr n_Directory_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_directory)
			{
				Net.Dortatec.MediaPicker.Video.VideoPicker.Builder __this = global::Java.Lang.Object.GetObject<Net.Dortatec.MediaPicker.Video.VideoPicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// DoNotTransfer leaves the incoming string reference with the Java caller; only
				// its contents are copied into the managed string.
				string directory = JNIEnv.GetString (native_directory, JniHandleOwnership.DoNotTransfer);
				// The Builder returned by Directory is handed back to Java as a new local
				// reference.
				return JNIEnv.ToLocalJniHandle (__this.Directory (directory));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker.Builder']/method[@name='directory' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("directory", "(Ljava/lang/String;)Lnet/dortatec/mediapicker/Video/VideoPicker$Builder;", "GetDirectory_Ljava_lang_String_Handler")]
			public virtual unsafe global::Net.Dortatec.MediaPicker.Video.VideoPicker.Builder Directory (string directory)
			{
				// The signature shows the setter returns a Builder, which is what allows chained
				// calls.
				const string __id = "directory.(Ljava/lang/String;)Lnet/dortatec/mediapicker/Video/VideoPicker$Builder;";
				// Creates a Java string for the argument; this local reference is owned here and
				// released in the finally block.
				IntPtr native_directory = JNIEnv.NewString (directory);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_directory);
					// The Java method receives the string handle created above as its single
					// argument.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					// The result is wrapped as a Builder; it may be the same Java object as this
					// one, and the wrapper lookup decides which managed object is returned.
					return global::Java.Lang.Object.GetObject<Net.Dortatec.MediaPicker.Video.VideoPicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Deleting the local reference in finally frees it even when the Java call
					// throws, so repeated calls do not use up JNI local reference slots.
					JNIEnv.DeleteLocalRef (native_directory);
				}
			}

			/// <summary>
			/// Cached delegate for the overload that takes a Directory enum value.
			/// </summary>
			static Delegate cb_directory_Lnet_dortatec_mediapicker_Video_VideoPicker_Directory_;
#pragma warning disable 0169
			/// <summary>
			/// Creates the enum-overload callback delegate once and returns the cached one
			/// afterwards.
			/// </summary>
			static Delegate GetDirectory_Lnet_dortatec_mediapicker_Video_VideoPicker_Directory_Handler ()
			{
				if (cb_directory_Lnet_dortatec_mediapicker_Video_VideoPicker_Directory_ == null)
					cb_directory_Lnet_dortatec_mediapicker_Video_VideoPicker_Directory_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Directory_Lnet_dortatec_mediapicker_Video_VideoPicker_Directory_);
				return cb_directory_Lnet_dortatec_mediapicker_Video_VideoPicker_Directory_;
			}

			/// <summary>
			/// Entry point for Java calls to the enum overload; it wraps the incoming enum constant
			/// without taking ownership before forwarding it.
			/// </summary>
			static IntPtr n_Directory_Lnet_dortatec_mediapicker_Video_VideoPicker_Directory_ (IntPtr jnienv, IntPtr native__this, IntPtr native_directory)
			{
				Net.Dortatec.MediaPicker.Video.VideoPicker.Builder __this = global::Java.Lang.Object.GetObject<Net.Dortatec.MediaPicker.Video.VideoPicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// GetObject maps the Java enum reference to its managed Directory wrapper.
				Net.Dortatec.MediaPicker.Video.VideoPicker.Directory directory = global::Java.Lang.Object.GetObject<Net.Dortatec.MediaPicker.Video.VideoPicker.Directory> (native_directory, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Directory (directory));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker.Builder']/method[@name='directory' and count(parameter)=1 and parameter[1][@type='net.dortatec.mediapicker.Video.VideoPicker.Directory']]"
			[Register ("directory", "(Lnet/dortatec/mediapicker/Video/VideoPicker$Directory;)Lnet/dortatec/mediapicker/Video/VideoPicker$Builder;", "GetDirectory_Lnet_dortatec_mediapicker_Video_VideoPicker_Directory_Handler")]
			public virtual unsafe global::Net.Dortatec.MediaPicker.Video.VideoPicker.Builder Directory (global::Net.Dortatec.MediaPicker.Video.VideoPicker.Directory directory)
			{
				// This id differs from the String overload's id only in the parameter type, and
				// that difference is what picks the Java overload.
				const string __id = "directory.(Lnet/dortatec/mediapicker/Video/VideoPicker$Directory;)Lnet/dortatec/mediapicker/Video/VideoPicker$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null directory is sent as a zero handle, letting the Java side decide how
					// to treat it.
					__args [0] = new JniArgumentValue ((directory == null) ? IntPtr.Zero : ((global::Java.Lang.Object) directory).Handle);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<Net.Dortatec.MediaPicker.Video.VideoPicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Keeps the enum wrapper alive until the call finishes so its handle stays
					// valid while Java uses it.
					GC.KeepAlive (directory);
				}
			}

			/// <summary>
			/// Cached delegate for enableDebuggingMode, which takes a single boolean.
			/// </summary>
			static Delegate cb_enableDebuggingMode_Z;
#pragma warning disable 0169
			/// <summary>
			/// Creates the boolean-callback delegate on first use and returns the cached one
			/// afterwards.
			/// </summary>
			static Delegate GetEnableDebuggingMode_ZHandler ()
			{
				if (cb_enableDebuggingMode_Z == null)
					cb_enableDebuggingMode_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, IntPtr>) n_EnableDebuggingMode_Z);
				return cb_enableDebuggingMode_Z;
			}

			/// <summary>
			/// Entry point for Java calls; it forwards the boolean unchanged to the managed
			/// EnableDebuggingMode.
			/// </summary>
			static IntPtr n_EnableDebuggingMode_Z (IntPtr jnienv, IntPtr native__this, bool debug)
			{
				Net.Dortatec.MediaPicker.Video.VideoPicker.Builder __this = global::Java.Lang.Object.GetObject<Net.Dortatec.MediaPicker.Video.VideoPicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.EnableDebuggingMode (debug));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker.Builder']/method[@name='enableDebuggingMode' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("enableDebuggingMode", "(Z)Lnet/dortatec/mediapicker/Video/VideoPicker$Builder;", "GetEnableDebuggingMode_ZHandler")]
			public virtual unsafe global::Net.Dortatec.MediaPicker.Video.VideoPicker.Builder EnableDebuggingMode (bool debug)
			{
				// The Z in the signature is the JNI code for a Java boolean parameter.
				const string __id = "enableDebuggingMode.(Z)Lnet/dortatec/mediapicker/Video/VideoPicker$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The managed bool is stored directly as a JNI boolean; unlike the object
					// setters, no reference is created or released.
					__args [0] = new JniArgumentValue (debug);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					// Returns the Builder wrapper so further setters can be chained.
					return global::Java.Lang.Object.GetObject<Net.Dortatec.MediaPicker.Video.VideoPicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Cached delegate for the extension setter, which takes an Extension enum value.
			/// </summary>
			static Delegate cb_extension_Lnet_dortatec_mediapicker_Video_VideoPicker_Extension_;
#pragma warning disable 0169
			/// <summary>
			/// Creates the extension callback delegate once and returns the cached one afterwards.
			/// </summary>
			static Delegate GetExtension_Lnet_dortatec_mediapicker_Video_VideoPicker_Extension_Handler ()
			{
				if (cb_extension_Lnet_dortatec_mediapicker_Video_VideoPicker_Extension_ == null)
					cb_extension_Lnet_dortatec_mediapicker_Video_VideoPicker_Extension_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Extension_Lnet_dortatec_mediapicker_Video_VideoPicker_Extension_);
				return cb_extension_Lnet_dortatec_mediapicker_Video_VideoPicker_Extension_;
			}

			/// <summary>
			/// Entry point for Java calls to extension: it wraps both the builder and the enum
			/// argument without taking ownership, then forwards them.
			/// </summary>
			static IntPtr n_Extension_Lnet_dortatec_mediapicker_Video_VideoPicker_Extension_ (IntPtr jnienv, IntPtr native__this, IntPtr native_extension)
			{
				Net.Dortatec.MediaPicker.Video.VideoPicker.Builder __this = global::Java.Lang.Object.GetObject<Net.Dortatec.MediaPicker.Video.VideoPicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				Net.Dortatec.MediaPicker.Video.VideoPicker.Extension extension = global::Java.Lang.Object.GetObject<Net.Dortatec.MediaPicker.Video.VideoPicker.Extension> (native_extension, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Extension (extension));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker.Builder']/method[@name='extension' and count(parameter)=1 and parameter[1][@type='net.dortatec.mediapicker.Video.VideoPicker.Extension']]"
			[Register ("extension", "(Lnet/dortatec/mediapicker/Video/VideoPicker$Extension;)Lnet/dortatec/mediapicker/Video/VideoPicker$Builder;", "GetExtension_Lnet_dortatec_mediapicker_Video_VideoPicker_Extension_Handler")]
			public virtual unsafe global::Net.Dortatec.MediaPicker.Video.VideoPicker.Builder Extension (global::Net.Dortatec.MediaPicker.Video.VideoPicker.Extension extension)
			{
				// Selects the Java extension method by name and by its Extension-to-Builder
				// signature.
				const string __id = "extension.(Lnet/dortatec/mediapicker/Video/VideoPicker$Extension;)Lnet/dortatec/mediapicker/Video/VideoPicker$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null extension becomes a zero handle, which Java receives as null.
					__args [0] = new JniArgumentValue ((extension == null) ? IntPtr.Zero : ((global::Java.Lang.Object) extension).Handle);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<Net.Dortatec.MediaPicker.Video.VideoPicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Holds the Extension wrapper until the JNI call returns so its handle is not
					// released early.
					GC.KeepAlive (extension);
				}
			}

			/// <summary>
			/// Cached delegate for the mode setter, which takes a Mode enum value.
			/// </summary>
			static Delegate cb_mode_Lnet_dortatec_mediapicker_Video_VideoPicker_Mode_;
#pragma warning disable 0169
			/// <summary>
			/// Creates the mode callback delegate on first request and reuses it afterwards.
			/// </summary>
			static Delegate GetMode_Lnet_dortatec_mediapicker_Video_VideoPicker_Mode_Handler ()
			{
				if (cb_mode_Lnet_dortatec_mediapicker_Video_VideoPicker_Mode_ == null)
					cb_mode_Lnet_dortatec_mediapicker_Video_VideoPicker_Mode_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Mode_Lnet_dortatec_mediapicker_Video_VideoPicker_Mode_);
				return cb_mode_Lnet_dortatec_mediapicker_Video_VideoPicker_Mode_;
			}

			/// <summary>
			/// Entry point for Java calls to mode; it maps the Java Mode constant to its managed
			/// wrapper and forwards it.
			/// </summary>
			static IntPtr n_Mode_Lnet_dortatec_mediapicker_Video_VideoPicker_Mode_ (IntPtr jnienv, IntPtr native__this, IntPtr native_mode)
			{
				Net.Dortatec.MediaPicker.Video.VideoPicker.Builder __this = global::Java.Lang.Object.GetObject<Net.Dortatec.MediaPicker.Video.VideoPicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				Net.Dortatec.MediaPicker.Video.VideoPicker.Mode mode = global::Java.Lang.Object.GetObject<Net.Dortatec.MediaPicker.Video.VideoPicker.Mode> (native_mode, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Mode (mode));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker.Builder']/method[@name='mode' and count(parameter)=1 and parameter[1][@type='net.dortatec.mediapicker.Video.VideoPicker.Mode']]"
			[Register ("mode", "(Lnet/dortatec/mediapicker/Video/VideoPicker$Mode;)Lnet/dortatec/mediapicker/Video/VideoPicker$Builder;", "GetMode_Lnet_dortatec_mediapicker_Video_VideoPicker_Mode_Handler")]
			public virtual unsafe global::Net.Dortatec.MediaPicker.Video.VideoPicker.Builder Mode (global::Net.Dortatec.MediaPicker.Video.VideoPicker.Mode mode)
			{
				// Selects the Java mode method taking a Mode constant and returning the Builder.
				const string __id = "mode.(Lnet/dortatec/mediapicker/Video/VideoPicker$Mode;)Lnet/dortatec/mediapicker/Video/VideoPicker$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null mode is passed as a zero handle, the same way the other enum setters
					// handle null.
					__args [0] = new JniArgumentValue ((mode == null) ? IntPtr.Zero : ((global::Java.Lang.Object) mode).Handle);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<Net.Dortatec.MediaPicker.Video.VideoPicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Keeps the Mode wrapper alive for the duration of the JNI call.
					GC.KeepAlive (mode);
				}
			}

			/// <summary>
			/// The Builder's own member table, keyed by the nested Java class name with its
			/// "$Builder" suffix.
			/// </summary>
			internal static new readonly JniPeerMembers _members = new XAPeerMembers ("net/dortatec/mediapicker/Video/VideoPicker$Builder", typeof (Builder));

			/// <summary>
			/// Used when an existing Java builder reference has to be wrapped, for example when a
			/// setter returns one.
			/// </summary>
			protected Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker.Directory']"
		[global::Android.Runtime.RegisterAttribute("net/dortatec/mediapicker/Video/VideoPicker$Directory", DoNotGenerateAcw=true)]
		public sealed class Directory : global::Java.Lang.Enum {

			// Metadata.xml XPath field reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker.Directory']/field[@name='DEFAULT']"
			[Register ("DEFAULT")]
			public static global::Net.Dortatec.MediaPicker.Video.VideoPicker.Directory Default {
				// Reads the Java static field on each access; nothing is cached on the managed
				// side, so every get makes a JNI lookup.
				get {
					const string __id = "DEFAULT.Lnet/dortatec/mediapicker/Video/VideoPicker$Directory;";
					// GetObjectValue returns a local reference to the enum constant, which the
					// next line takes over.
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Video.VideoPicker.Directory> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Returns the JNI class handle of the Java Directory enum resolved by this type's
			/// _members.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Routes this enum's field and method lookups to its own member table.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get {
					return _members;
				}
			}

			/// <summary>
			/// Like the other wrappers, reports the Java class and managed type that this enum is
			/// bound to.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			protected override global::System.Type ThresholdType {
				get {
					return _members.ManagedPeerType;
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker.Directory']/method[@name='getValue' and count(parameter)=0]"
			public unsafe int Value {
				// The handler name is listed in the Register attribute, but this sealed class
				// defines no such handler.
				[Register ("getValue", "()I", "GetGetValueHandler")]
				get {
					const string __id = "getValue.()I";
					try {
						// Calls getValue on the Java constant and returns its int result
						// unchanged.
						var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
						return __rm;
					} finally {
					}
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker.Directory']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lnet/dortatec/mediapicker/Video/VideoPicker$Directory;", "")]
			public static unsafe global::Net.Dortatec.MediaPicker.Video.VideoPicker.Directory ValueOf (string name)
			{
				// Resolves a Java enum constant from its name through the enum's static valueOf.
				const string __id = "valueOf.(Ljava/lang/String;)Lnet/dortatec/mediapicker/Video/VideoPicker$Directory;";
				// The managed name becomes a Java string; the local reference is released in the
				// finally block.
				IntPtr native_name = JNIEnv.NewString (name);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					// Java's enum valueOf throws if no constant has this exact name; that
					// exception surfaces from this call.
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					// Returns the shared managed wrapper for the matched Java constant.
					return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Video.VideoPicker.Directory> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Frees the name string's local reference whether or not valueOf succeeded.
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker.Directory']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lnet/dortatec/mediapicker/Video/VideoPicker$Directory;", "")]
			public static unsafe global::Net.Dortatec.MediaPicker.Video.VideoPicker.Directory[] Values ()
			{
				// Calls the Java enum's static values method and turns the returned Java array
				// into a managed array.
				const string __id = "values.()[Lnet/dortatec/mediapicker/Video/VideoPicker$Directory;";
				try {
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					// Every element of the Java array is wrapped as a Directory; the returned
					// array is a new managed array on each call.
					return (global::Net.Dortatec.MediaPicker.Video.VideoPicker.Directory[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Net.Dortatec.MediaPicker.Video.VideoPicker.Directory));
				} finally {
				}
			}

			/// <summary>
			/// Member table for the nested Directory enum, resolved by its "$Directory" JNI name.
			/// </summary>
			internal static new readonly JniPeerMembers _members = new XAPeerMembers ("net/dortatec/mediapicker/Video/VideoPicker$Directory", typeof (Directory));

			/// <summary>
			/// Internal, so managed code cannot create new constants; instances only come from Java
			/// references returned by the calls above.
			/// </summary>
			internal Directory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker.Extension']"
		[global::Android.Runtime.RegisterAttribute("net/dortatec/mediapicker/Video/VideoPicker$Extension", DoNotGenerateAcw=true)]
		public sealed class Extension : global::Java.Lang.Enum {

			// Metadata.xml XPath field reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker.Extension']/field[@name='MP4']"
			[Register ("MP4")]
			public static global::Net.Dortatec.MediaPicker.Video.VideoPicker.Extension Mp4 {
				// Fetches the MP4 constant from the Java static field on each access.
				get {
					const string __id = "MP4.Lnet/dortatec/mediapicker/Video/VideoPicker$Extension;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					// Takes over the field's local reference and returns the managed Extension
					// wrapper.
					return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Video.VideoPicker.Extension> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Returns the JNI class handle of the Java Extension enum.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Gives Extension its own member lookup table, separate from Directory and Mode.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get {
					return _members;
				}
			}

			/// <summary>
			/// Reports the Java class and managed type of the Extension enum, as the other wrappers
			/// do.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			protected override global::System.Type ThresholdType {
				get {
					return _members.ManagedPeerType;
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker.Extension']/method[@name='getValue' and count(parameter)=0]"
			public unsafe string Value {
				// Unlike Directory and Mode, this getValue returns a Java String, so the value is
				// a string and not an int.
				[Register ("getValue", "()Ljava/lang/String;", "GetGetValueHandler")]
				get {
					const string __id = "getValue.()Ljava/lang/String;";
					try {
						// Object-returning call; the result is a local reference to a Java string.
						var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
						// Copies the Java string into a managed string and releases the local
						// reference; a zero handle yields null.
						return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker.Extension']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lnet/dortatec/mediapicker/Video/VideoPicker$Extension;", "")]
			public static unsafe global::Net.Dortatec.MediaPicker.Video.VideoPicker.Extension ValueOf (string name)
			{
				// Looks up an Extension constant by its exact Java name.
				const string __id = "valueOf.(Ljava/lang/String;)Lnet/dortatec/mediapicker/Video/VideoPicker$Extension;";
				// Creates a Java string for the name, released in the finally block below.
				IntPtr native_name = JNIEnv.NewString (name);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					// Static call on the Extension class; a name with no matching constant makes
					// Java throw.
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Video.VideoPicker.Extension> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Releases the name string's local reference even when valueOf throws.
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker.Extension']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lnet/dortatec/mediapicker/Video/VideoPicker$Extension;", "")]
			public static unsafe global::Net.Dortatec.MediaPicker.Video.VideoPicker.Extension[] Values ()
			{
				// Returns all Extension constants in their Java declaration order.
				const string __id = "values.()[Lnet/dortatec/mediapicker/Video/VideoPicker$Extension;";
				try {
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					// Converts the Java array into a new managed array of Extension wrappers.
					return (global::Net.Dortatec.MediaPicker.Video.VideoPicker.Extension[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Net.Dortatec.MediaPicker.Video.VideoPicker.Extension));
				} finally {
				}
			}

			/// <summary>
			/// Member table bound to the "$Extension" nested Java class.
			/// </summary>
			internal static new readonly JniPeerMembers _members = new XAPeerMembers ("net/dortatec/mediapicker/Video/VideoPicker$Extension", typeof (Extension));

			/// <summary>
			/// Only reachable from within the assembly; Extension wrappers are made from references
			/// Java returns.
			/// </summary>
			internal Extension (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker.Mode']"
		[global::Android.Runtime.RegisterAttribute("net/dortatec/mediapicker/Video/VideoPicker$Mode", DoNotGenerateAcw=true)]
		public sealed class Mode : global::Java.Lang.Enum {

			// Metadata.xml XPath field reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker.Mode']/field[@name='CAMERA']"
			[Register ("CAMERA")]
			public static global::Net.Dortatec.MediaPicker.Video.VideoPicker.Mode Camera {
				// Reads the CAMERA constant from its Java static field on each access.
				get {
					const string __id = "CAMERA.Lnet/dortatec/mediapicker/Video/VideoPicker$Mode;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Video.VideoPicker.Mode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker.Mode']/field[@name='CAMERA_AND_GALLERY']"
			[Register ("CAMERA_AND_GALLERY")]
			public static global::Net.Dortatec.MediaPicker.Video.VideoPicker.Mode CameraAndGallery {
				// Reads the CAMERA_AND_GALLERY constant; it is a separate Mode value, not a
				// combination of Camera and Gallery on the managed side.
				get {
					const string __id = "CAMERA_AND_GALLERY.Lnet/dortatec/mediapicker/Video/VideoPicker$Mode;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Video.VideoPicker.Mode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker.Mode']/field[@name='GALLERY']"
			[Register ("GALLERY")]
			public static global::Net.Dortatec.MediaPicker.Video.VideoPicker.Mode Gallery {
				// Reads the GALLERY constant from its Java static field.
				get {
					const string __id = "GALLERY.Lnet/dortatec/mediapicker/Video/VideoPicker$Mode;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Video.VideoPicker.Mode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Returns the JNI class handle of the Java Mode enum.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Routes Mode's field and method lookups to its own member table.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get {
					return _members;
				}
			}

			/// <summary>
			/// Reports the Java class and managed type bound to Mode.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			protected override global::System.Type ThresholdType {
				get {
					return _members.ManagedPeerType;
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker.Mode']/method[@name='getValue' and count(parameter)=0]"
			public unsafe int Value {
				// The getValue handler named here is not defined in this sealed class.
				[Register ("getValue", "()I", "GetGetValueHandler")]
				get {
					const string __id = "getValue.()I";
					try {
						// Calls Java getValue and returns the int that the Java constant reports.
						var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
						return __rm;
					} finally {
					}
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker.Mode']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lnet/dortatec/mediapicker/Video/VideoPicker$Mode;", "")]
			public static unsafe global::Net.Dortatec.MediaPicker.Video.VideoPicker.Mode ValueOf (string name)
			{
				// Converts a constant name to a Mode through the Java enum's valueOf.
				const string __id = "valueOf.(Ljava/lang/String;)Lnet/dortatec/mediapicker/Video/VideoPicker$Mode;";
				IntPtr native_name = JNIEnv.NewString (name);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					// Static Java call; unknown names make Java throw, and the exception reaches
					// the caller.
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Video.VideoPicker.Mode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Releases the name string's local reference whatever the outcome of valueOf.
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/class[@name='VideoPicker.Mode']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lnet/dortatec/mediapicker/Video/VideoPicker$Mode;", "")]
			public static unsafe global::Net.Dortatec.MediaPicker.Video.VideoPicker.Mode[] Values ()
			{
				// Returns the Mode constants Java reports, in declaration order.
				const string __id = "values.()[Lnet/dortatec/mediapicker/Video/VideoPicker$Mode;";
				try {
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					// Converts each Java element into its Mode wrapper inside a new managed array.
					return (global::Net.Dortatec.MediaPicker.Video.VideoPicker.Mode[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Net.Dortatec.MediaPicker.Video.VideoPicker.Mode));
				} finally {
				}
			}

			/// <summary>
			/// Member table bound to the "$Mode" nested Java class.
			/// </summary>
			internal static new readonly JniPeerMembers _members = new XAPeerMembers ("net/dortatec/mediapicker/Video/VideoPicker$Mode", typeof (Mode));

			/// <summary>
			/// Internal constructor; Mode wrappers are created only around Java references, never
			/// as new constants.
			/// </summary>
			internal Mode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}
	}
}
