/*
 * Wraps a Java image-picker library so C# can call it: the outer ImagePicker, its nested Builder,
 * and four Java enums named ComperesLevel, Directory, Extension and Mode. Each managed call looks
 * up a Java constructor, method or field by its JNI signature string through the type's cached
 * _members, puts the arguments into a stack-allocated JniArgumentValue array, makes the JNI call,
 * and wraps the returned reference with GetObject or GetString. Builder's option methods each
 * return a Builder, so calls chain, and Build returns an ImagePicker; ImagePicker's public
 * constructor also takes a Builder. Calls can also run the other way: static n_ callbacks, reached
 * through lazily cached delegates, let Java calls on a Builder reach managed overrides in
 * subclasses.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Net.Dortatec.MediaPicker.Image {

	// Metadata.xml XPath class reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker']"
	[global::Android.Runtime.Register ("net/dortatec/mediapicker/Image/ImagePicker", DoNotGenerateAcw=true)]
	public class ImagePicker : global::Java.Lang.Object {

		// Metadata.xml XPath field reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker']/field[@name='IMAGE_PICKER_REQUEST_CODE']"
		[global::Android.Runtime.Register ("IMAGE_PICKER_REQUEST_CODE")]
		public const int ImagePickerRequestCode = 42141;

		// Metadata.xml XPath field reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker']/field[@name='EXTRA_IMAGE_PATH']"
		[global::Android.Runtime.Register ("EXTRA_IMAGE_PATH")]
		public const string ExtraImagePath = "EXTRA_IMAGE_PATH";

		/// <summary>
		/// Caches the Java class and the method and field IDs, keyed by signature string, for every
		/// call on ImagePicker. The class name must match the Java class exactly, in slash form, or
		/// every lookup through this cache fails at run time.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("net/dortatec/mediapicker/Image/ImagePicker", typeof (ImagePicker));

		/// <summary>
		/// Raw JNI handle of the Java class, read from the cache; _members owns the reference, so
		/// callers must not delete it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the Java.Lang.Object base this type's own cache, so instance calls resolve against
		/// ImagePicker's Java class and not a base class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType report the Java class and managed type this wrapper
		/// binds; the base class compares an instance's actual type with them to tell a plain
		/// wrapper from a managed subclass when it chooses how to dispatch.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object and creates none; the runtime calls it when an ImagePicker
		/// reference crosses from Java, for example the result of Builder.Build, and transfer says
		/// whether the new wrapper takes over that reference.
		/// </summary>
		protected ImagePicker (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker']/constructor[@name='ImagePicker' and count(parameter)=1 and parameter[1][@type='net.dortatec.mediapicker.Image.ImagePicker.Builder']]"
		[global::Android.Runtime.Register (".ctor", "(Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;)V", "")]
		public unsafe ImagePicker (global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder builder)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Selects the Java constructor that takes one Builder; the resolved constructor ID is
			// cached in _members under this string.
			const string __id = "(Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;)V";

			// A nonzero handle means the Java object already exists, as when Java constructed an
			// instance of a managed subclass and the runtime is now building its managed side;
			// creating a second Java object here would leave the first one unattached.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// stackalloc keeps the single argument off the heap, which is why the constructor is
			// marked unsafe; a null builder goes to Java as a null reference.
			var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue ((builder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) builder).Handle);
			// Together, StartCreateInstance and FinishCreateInstance allocate the Java object and
			// run its constructor with __args; passing the runtime type lets a managed subclass
			// get an object of its own Java class rather than the bound one.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
			// Must sit between the two calls: it turns the returned local reference into one this
			// object owns, and FinishCreateInstance then works on that handle.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			// Keeps builder reachable until the Java constructor has run, so its managed side
			// cannot be collected while only its raw handle is in use.
			global::System.GC.KeepAlive (builder);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.Builder']"
		[global::Android.Runtime.Register ("net/dortatec/mediapicker/Image/ImagePicker$Builder", DoNotGenerateAcw=true)]
		public class Builder : global::Java.Lang.Object, global::Net.Dortatec.MediaPicker.Image.IImagePickerBuilderBase {

			/// <summary>
			/// Builder keeps a cache of its own under the nested Java class name, in Outer$Inner
			/// form, apart from ImagePicker's cache.
			/// </summary>
			internal static readonly JniPeerMembers _members = new XAPeerMembers ("net/dortatec/mediapicker/Image/ImagePicker$Builder", typeof (Builder));

			internal static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// These overrides mirror ImagePicker's, so calls on a Builder resolve against
			/// Builder's Java class and not against the outer class.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Wraps a Java Builder that already exists; the runtime uses it, for instance, when an
			/// option method hands back a Builder that has no managed wrapper yet.
			/// </summary>
			protected Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.Builder']/constructor[@name='ImagePicker.Builder' and count(parameter)=1 and parameter[1][@type='android.app.Activity']]"
			[global::Android.Runtime.Register (".ctor", "(Landroid/app/Activity;)V", "")]
			public unsafe Builder (global::Android.App.Activity context)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Picks the Java constructor that takes an Activity; Builder has no constructor
				// without one.
				const string __id = "(Landroid/app/Activity;)V";

				// Returns early when the runtime has already attached a Java object, for the same
				// reason as in ImagePicker's constructor.
				if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
					return;

				var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// The Activity passes as its JNI handle, and null becomes a null Java reference.
				__args [0] = new global::Java.Interop.JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				// SetHandle comes before FinishCreateInstance for the same reason as in
				// ImagePicker's constructor.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
				// context must stay reachable until the Java constructor has read its handle.
				global::System.GC.KeepAlive (context);
			}

			/// <summary>
			/// Cached delegate for n_GetContext, built on first request and reused after that. The
			/// runtime asks for it through the handler name in the Register attribute on Context
			/// when it registers a managed subclass that overrides Context, so that name and
			/// GetGetContextHandler must stay in step.
			/// </summary>
			static Delegate cb_getContext;
			static Delegate GetGetContextHandler ()
			{
				// JNINativeWrapper.CreateDelegate wraps n_GetContext so that a managed exception
				// thrown inside it is handled before control goes back into Java frames.
				if (cb_getContext == null)
					cb_getContext = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetContext);
				return cb_getContext;
			}

			/// <summary>
			/// Runs when Java calls getContext on an object with a managed override. native__this
			/// is only borrowed from the caller, hence DoNotTransfer; the Context getter is
			/// virtual, so an override runs, and ToLocalJniHandle returns a new local reference
			/// that the Java side then owns.
			/// </summary>
			static IntPtr n_GetContext (IntPtr jnienv, IntPtr native__this)
			{
				var __this = global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Context);
			}

			public virtual unsafe global::Android.App.Activity Context {
				[global::Android.Runtime.Register ("getContext", "()Landroid/app/Activity;", "GetGetContextHandler")]
				get {
					const string __id = "getContext.()Landroid/app/Activity;";
					// InvokeVirtualObjectMethod dispatches virtually for a plain Builder. For a
					// managed subclass it calls Builder's Java method non-virtually, so an
					// override that reads base.Context reaches Java instead of looping back
					// through n_GetContext.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// TransferLocalRef lets the wrapper take over the returned local reference and
					// release it; a null result gives null.
					return global::Java.Lang.Object.GetObject<global::Android.App.Activity> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Same lazy delegate cache as cb_getContext, here for allowMultipleImages; the Func
			/// type adds a bool parameter for the JNI boolean.
			/// </summary>
			static Delegate cb_allowMultipleImages_Z;
			static Delegate GetAllowMultipleImages_ZHandler ()
			{
				if (cb_allowMultipleImages_Z == null)
					cb_allowMultipleImages_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, IntPtr>) n_AllowMultipleImages_Z);
				return cb_allowMultipleImages_Z;
			}

			/// <summary>
			/// Java-to-managed entry for allowMultipleImages: the JNI boolean arrives as a C# bool,
			/// and the Builder returned by the possibly overridden method goes back to Java as a
			/// new local reference.
			/// </summary>
			static IntPtr n_AllowMultipleImages_Z (IntPtr jnienv, IntPtr native__this, bool allowMultiple)
			{
				var __this = global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.AllowMultipleImages (allowMultiple));
			}

			/// <summary>
			/// Returns a Builder so options chain. If Java returns the same object, GetObject finds
			/// the wrapper that already exists rather than making a new one.
			/// </summary>
			[global::Android.Runtime.Register ("allowMultipleImages", "(Z)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;", "GetAllowMultipleImages_ZHandler")]
			public virtual unsafe global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder AllowMultipleImages (bool allowMultiple)
			{
				const string __id = "allowMultipleImages.(Z)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;";
				var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// The bool fills the one argument slot as a JNI boolean.
				__args [0] = new global::Java.Interop.JniArgumentValue (allowMultiple);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			static Delegate cb_allowOnlineImages_Z;
			static Delegate GetAllowOnlineImages_ZHandler ()
			{
				if (cb_allowOnlineImages_Z == null)
					cb_allowOnlineImages_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, IntPtr>) n_AllowOnlineImages_Z);
				return cb_allowOnlineImages_Z;
			}

			/// <summary>
			/// Mirrors n_AllowMultipleImages_Z; the Builder from AllowOnlineImages, overridden or
			/// not, reaches Java as a local reference that Java must release.
			/// </summary>
			static IntPtr n_AllowOnlineImages_Z (IntPtr jnienv, IntPtr native__this, bool allowOnlineImages)
			{
				var __this = global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.AllowOnlineImages (allowOnlineImages));
			}

			[global::Android.Runtime.Register ("allowOnlineImages", "(Z)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;", "GetAllowOnlineImages_ZHandler")]
			public virtual unsafe global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder AllowOnlineImages (bool allowOnlineImages)
			{
				const string __id = "allowOnlineImages.(Z)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;";
				var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (allowOnlineImages);
				// The Java method is found by the signature in __id; if that string does not match
				// the Java method, the lookup fails instead of calling some other method.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			static Delegate cb_build;
			static Delegate GetBuildHandler ()
			{
				if (cb_build == null)
					cb_build = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Build);
				return cb_build;
			}

			/// <summary>
			/// Lets a Java call to build reach a managed override; the ImagePicker it returns goes
			/// back to Java as a new local reference.
			/// </summary>
			static IntPtr n_Build (IntPtr jnienv, IntPtr native__this)
			{
				var __this = global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Build ());
			}

			[global::Android.Runtime.Register ("build", "()Lnet/dortatec/mediapicker/Image/ImagePicker;", "GetBuildHandler")]
			public virtual unsafe global::Net.Dortatec.MediaPicker.Image.ImagePicker Build ()
			{
				const string __id = "build.()Lnet/dortatec/mediapicker/Image/ImagePicker;";
				// No arguments, so null stands in for the argument array.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The result is wrapped through ImagePicker's protected handle constructor, unless
				// a wrapper for that Java object already exists.
				return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			static Delegate cb_compressLevel_Lnet_dortatec_mediapicker_Image_ImagePicker_ComperesLevel_;
			static Delegate GetCompressLevel_Lnet_dortatec_mediapicker_Image_ImagePicker_ComperesLevel_Handler ()
			{
				if (cb_compressLevel_Lnet_dortatec_mediapicker_Image_ImagePicker_ComperesLevel_ == null)
					cb_compressLevel_Lnet_dortatec_mediapicker_Image_ImagePicker_ComperesLevel_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_CompressLevel_Lnet_dortatec_mediapicker_Image_ImagePicker_ComperesLevel_);
				return cb_compressLevel_Lnet_dortatec_mediapicker_Image_ImagePicker_ComperesLevel_;
			}

			/// <summary>
			/// Handles Java calls to compressLevel; each of the two object references is borrowed
			/// from the JNI call and wrapped on the managed side.
			/// </summary>
			static IntPtr n_CompressLevel_Lnet_dortatec_mediapicker_Image_ImagePicker_ComperesLevel_ (IntPtr jnienv, IntPtr native__this, IntPtr native_compressLevel)
			{
				var __this = global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// DoNotTransfer leaves the enum argument's reference with Java, and the wrapper is
				// typed as the managed ComperesLevel.
				var compressLevel = global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.ComperesLevel> (native_compressLevel, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.CompressLevel (compressLevel));
			}

			[global::Android.Runtime.Register ("compressLevel", "(Lnet/dortatec/mediapicker/Image/ImagePicker$ComperesLevel;)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;", "GetCompressLevel_Lnet_dortatec_mediapicker_Image_ImagePicker_ComperesLevel_Handler")]
			public virtual unsafe global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder CompressLevel (global::Net.Dortatec.MediaPicker.Image.ImagePicker.ComperesLevel compressLevel)
			{
				const string __id = "compressLevel.(Lnet/dortatec/mediapicker/Image/ImagePicker$ComperesLevel;)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;";
				var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// A null compressLevel goes to Java as a null reference; any other value goes by
				// its handle.
				__args [0] = new global::Java.Interop.JniArgumentValue ((compressLevel == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compressLevel).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The result is stored before KeepAlive, so compressLevel stays reachable through
				// the whole Java call and the wrapping of its result.
				var __r = global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				GC.KeepAlive (compressLevel);
				return __r;
			}

			static Delegate cb_directory_Ljava_lang_String_;
			static Delegate GetDirectory_Ljava_lang_String_Handler ()
			{
				if (cb_directory_Ljava_lang_String_ == null)
					cb_directory_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Directory_Ljava_lang_String_);
				return cb_directory_Ljava_lang_String_;
			}

			/// <summary>
			/// Handles the String overload of directory. Both overloads share one Java name, so
			/// each has its own handler, delegate cache and signature.
			/// </summary>
			static IntPtr n_Directory_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_directory)
			{
				var __this = global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// GetString copies the Java string into a managed string and leaves the caller's
				// reference alone.
				var directory = JNIEnv.GetString (native_directory, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Directory (directory));
			}

			[global::Android.Runtime.Register ("directory", "(Ljava/lang/String;)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;", "GetDirectory_Ljava_lang_String_Handler")]
			public virtual unsafe global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder Directory (string directory)
			{
				// NewString makes a Java copy of directory and returns a local reference to it
				// that is needed only for this call.
				IntPtr native_directory = JNIEnv.NewString (directory);
				// The finally block frees that local reference even if the Java call throws; each
				// thread has a limited supply of local references, so leaks pile up in a thread
				// that stays in managed code.
				try {
					const string __id = "directory.(Ljava/lang/String;)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;";
					var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					// The slot holds a raw string handle, not a managed wrapper, which is why this
					// overload needs no KeepAlive.
					__args [0] = new global::Java.Interop.JniArgumentValue (native_directory);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_directory);
				}
			}

			static Delegate cb_directory_Lnet_dortatec_mediapicker_Image_ImagePicker_Directory_;
			static Delegate GetDirectory_Lnet_dortatec_mediapicker_Image_ImagePicker_Directory_Handler ()
			{
				if (cb_directory_Lnet_dortatec_mediapicker_Image_ImagePicker_Directory_ == null)
					cb_directory_Lnet_dortatec_mediapicker_Image_ImagePicker_Directory_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Directory_Lnet_dortatec_mediapicker_Image_ImagePicker_Directory_);
				return cb_directory_Lnet_dortatec_mediapicker_Image_ImagePicker_Directory_;
			}

			/// <summary>
			/// Handles the enum overload of directory; the argument is wrapped as Directory, so the
			/// call below binds to the Directory overload and not the string one.
			/// </summary>
			static IntPtr n_Directory_Lnet_dortatec_mediapicker_Image_ImagePicker_Directory_ (IntPtr jnienv, IntPtr native__this, IntPtr native_directory)
			{
				var __this = global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var directory = global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Directory> (native_directory, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Directory (directory));
			}

			[global::Android.Runtime.Register ("directory", "(Lnet/dortatec/mediapicker/Image/ImagePicker$Directory;)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;", "GetDirectory_Lnet_dortatec_mediapicker_Image_ImagePicker_Directory_Handler")]
			public virtual unsafe global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder Directory (global::Net.Dortatec.MediaPicker.Image.ImagePicker.Directory directory)
			{
				// Differs from the string overload's signature only in the parameter type, and
				// that difference tells JNI which Java overload to call.
				const string __id = "directory.(Lnet/dortatec/mediapicker/Image/ImagePicker$Directory;)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;";
				var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue ((directory == null) ? IntPtr.Zero : ((global::Java.Lang.Object) directory).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				var __r = global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				// Keeps the Directory wrapper alive until the call and the wrapping of its result
				// are done.
				GC.KeepAlive (directory);
				return __r;
			}

			static Delegate cb_enableDebuggingMode_Z;
			static Delegate GetEnableDebuggingMode_ZHandler ()
			{
				if (cb_enableDebuggingMode_Z == null)
					cb_enableDebuggingMode_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, IntPtr>) n_EnableDebuggingMode_Z);
				return cb_enableDebuggingMode_Z;
			}

			/// <summary>
			/// Java-to-managed entry for enableDebuggingMode, built like the other bool options.
			/// </summary>
			static IntPtr n_EnableDebuggingMode_Z (IntPtr jnienv, IntPtr native__this, bool debug)
			{
				var __this = global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.EnableDebuggingMode (debug));
			}

			[global::Android.Runtime.Register ("enableDebuggingMode", "(Z)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;", "GetEnableDebuggingMode_ZHandler")]
			public virtual unsafe global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder EnableDebuggingMode (bool debug)
			{
				const string __id = "enableDebuggingMode.(Z)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;";
				var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// The debug flag fills the one argument slot as a JNI boolean.
				__args [0] = new global::Java.Interop.JniArgumentValue (debug);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			static Delegate cb_extension_Lnet_dortatec_mediapicker_Image_ImagePicker_Extension_;
			static Delegate GetExtension_Lnet_dortatec_mediapicker_Image_ImagePicker_Extension_Handler ()
			{
				if (cb_extension_Lnet_dortatec_mediapicker_Image_ImagePicker_Extension_ == null)
					cb_extension_Lnet_dortatec_mediapicker_Image_ImagePicker_Extension_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Extension_Lnet_dortatec_mediapicker_Image_ImagePicker_Extension_);
				return cb_extension_Lnet_dortatec_mediapicker_Image_ImagePicker_Extension_;
			}

			/// <summary>
			/// Handles Java calls to extension; the Extension argument is borrowed from the caller
			/// and wrapped without taking over its reference.
			/// </summary>
			static IntPtr n_Extension_Lnet_dortatec_mediapicker_Image_ImagePicker_Extension_ (IntPtr jnienv, IntPtr native__this, IntPtr native_extension)
			{
				var __this = global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var extension = global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Extension> (native_extension, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Extension (extension));
			}

			[global::Android.Runtime.Register ("extension", "(Lnet/dortatec/mediapicker/Image/ImagePicker$Extension;)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;", "GetExtension_Lnet_dortatec_mediapicker_Image_ImagePicker_Extension_Handler")]
			public virtual unsafe global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder Extension (global::Net.Dortatec.MediaPicker.Image.ImagePicker.Extension extension)
			{
				const string __id = "extension.(Lnet/dortatec/mediapicker/Image/ImagePicker$Extension;)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;";
				var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// A null extension goes to Java as a null reference; what Java does with it is
				// decided on the Java side.
				__args [0] = new global::Java.Interop.JniArgumentValue ((extension == null) ? IntPtr.Zero : ((global::Java.Lang.Object) extension).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				var __r = global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				// Keeps extension reachable until its handle is no longer in use.
				GC.KeepAlive (extension);
				return __r;
			}

			static Delegate cb_mode_Lnet_dortatec_mediapicker_Image_ImagePicker_Mode_;
			static Delegate GetMode_Lnet_dortatec_mediapicker_Image_ImagePicker_Mode_Handler ()
			{
				if (cb_mode_Lnet_dortatec_mediapicker_Image_ImagePicker_Mode_ == null)
					cb_mode_Lnet_dortatec_mediapicker_Image_ImagePicker_Mode_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Mode_Lnet_dortatec_mediapicker_Image_ImagePicker_Mode_);
				return cb_mode_Lnet_dortatec_mediapicker_Image_ImagePicker_Mode_;
			}

			/// <summary>
			/// Handles Java calls to mode, following the same pattern as the extension handler.
			/// </summary>
			static IntPtr n_Mode_Lnet_dortatec_mediapicker_Image_ImagePicker_Mode_ (IntPtr jnienv, IntPtr native__this, IntPtr native_mode)
			{
				var __this = global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var mode = global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Mode> (native_mode, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Mode (mode));
			}

			[global::Android.Runtime.Register ("mode", "(Lnet/dortatec/mediapicker/Image/ImagePicker$Mode;)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;", "GetMode_Lnet_dortatec_mediapicker_Image_ImagePicker_Mode_Handler")]
			public virtual unsafe global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder Mode (global::Net.Dortatec.MediaPicker.Image.ImagePicker.Mode mode)
			{
				const string __id = "mode.(Lnet/dortatec/mediapicker/Image/ImagePicker$Mode;)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;";
				var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// A Mode wrapper is passed by its JNI handle, and null goes as a null reference.
				__args [0] = new global::Java.Interop.JniArgumentValue ((mode == null) ? IntPtr.Zero : ((global::Java.Lang.Object) mode).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				var __r = global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				GC.KeepAlive (mode);
				return __r;
			}

			static Delegate cb_scale_II;
			static Delegate GetScale_IIHandler ()
			{
				if (cb_scale_II == null)
					cb_scale_II = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int, IntPtr>) n_Scale_II);
				return cb_scale_II;
			}

			/// <summary>
			/// Java-to-managed entry for scale; the two ints arrive in the order Java passed them.
			/// </summary>
			static IntPtr n_Scale_II (IntPtr jnienv, IntPtr native__this, int minWidth, int minHeight)
			{
				var __this = global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Scale (minWidth, minHeight));
			}

			[global::Android.Runtime.Register ("scale", "(II)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;", "GetScale_IIHandler")]
			public virtual unsafe global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder Scale (int minWidth, int minHeight)
			{
				const string __id = "scale.(II)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;";
				// Two slots in the order of the (II) signature: Scale(640, 480) puts 640 in slot 0
				// and 480 in slot 1. Swapping the lines would swap width and height on the Java
				// side.
				var __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				__args [0] = new global::Java.Interop.JniArgumentValue (minWidth);
				__args [1] = new global::Java.Interop.JniArgumentValue (minHeight);
				// Returns the Builder for chaining, as the other option methods do.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.ComperesLevel']"
		[global::Android.Runtime.Register ("net/dortatec/mediapicker/Image/ImagePicker$ComperesLevel", DoNotGenerateAcw=true)]
		public sealed class ComperesLevel : global::Java.Lang.Enum {

			/// <summary>
			/// Cache for the ComperesLevel Java enum class, used by its instance getter, static
			/// fields and static methods.
			/// </summary>
			internal static readonly JniPeerMembers _members = new XAPeerMembers ("net/dortatec/mediapicker/Image/ImagePicker$ComperesLevel", typeof (ComperesLevel));

			internal static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Same three overrides as on the other wrappers, pointed at the ComperesLevel Java
			/// class.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// internal, so only the runtime builds wrappers, from handles it reads out of Java;
			/// managed code gets constants from the static properties, GetEnum, ValueOf or Values.
			/// </summary>
			internal ComperesLevel (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Calls Java getValue on each read; nothing is cached on the managed side.
			/// </summary>
			public unsafe int Value {
				// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.ComperesLevel']/method[@name='getValue' and count(parameter)=0]"
				[global::Android.Runtime.Register ("getValue", "()I", "GetGetValueHandler")]
				get {
					const string __id = "getValue.()I";
					// InvokeAbstractInt32Method always calls through normal virtual dispatch,
					// which fits a sealed wrapper that can have no managed override.
					var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
					return __rm;
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.ComperesLevel']/field[@name='HARD']"
			[global::Android.Runtime.Register ("HARD")]
			public static global::Net.Dortatec.MediaPicker.Image.ImagePicker.ComperesLevel Hard {
				// Each read looks up the static field HARD through JNI and wraps it; GetObject
				// reuses the wrapper for that Java constant if one is still registered.
				get {
					return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.ComperesLevel> (_members.StaticFields.GetObjectValue ("HARD.Lnet/dortatec/mediapicker/Image/ImagePicker$ComperesLevel;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.ComperesLevel']/field[@name='MEDIUM']"
			[global::Android.Runtime.Register ("MEDIUM")]
			public static global::Net.Dortatec.MediaPicker.Image.ImagePicker.ComperesLevel Medium {
				get {
					// Same per-read field lookup as Hard, for MEDIUM.
					return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.ComperesLevel> (_members.StaticFields.GetObjectValue ("MEDIUM.Lnet/dortatec/mediapicker/Image/ImagePicker$ComperesLevel;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.ComperesLevel']/field[@name='NONE']"
			[global::Android.Runtime.Register ("NONE")]
			public static global::Net.Dortatec.MediaPicker.Image.ImagePicker.ComperesLevel None {
				get {
					// Same per-read field lookup, for NONE.
					return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.ComperesLevel> (_members.StaticFields.GetObjectValue ("NONE.Lnet/dortatec/mediapicker/Image/ImagePicker$ComperesLevel;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.ComperesLevel']/field[@name='SOFT']"
			[global::Android.Runtime.Register ("SOFT")]
			public static global::Net.Dortatec.MediaPicker.Image.ImagePicker.ComperesLevel Soft {
				get {
					// Same per-read field lookup, for SOFT.
					return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.ComperesLevel> (_members.StaticFields.GetObjectValue ("SOFT.Lnet/dortatec/mediapicker/Image/ImagePicker$ComperesLevel;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.ComperesLevel']/method[@name='getEnum' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("getEnum", "(I)Lnet/dortatec/mediapicker/Image/ImagePicker$ComperesLevel;", "")]
			public static unsafe global::Net.Dortatec.MediaPicker.Image.ImagePicker.ComperesLevel GetEnum (int value)
			{
				const string __id = "getEnum.(I)Lnet/dortatec/mediapicker/Image/ImagePicker$ComperesLevel;";
				var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (value);
				// A static call needs only the class cached in _members and no instance. The Java
				// getEnum decides which constant an int maps to and what happens for an int with
				// no match; a null result becomes null here.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.ComperesLevel> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.ComperesLevel']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lnet/dortatec/mediapicker/Image/ImagePicker$ComperesLevel;", "")]
			public static unsafe global::Net.Dortatec.MediaPicker.Image.ImagePicker.ComperesLevel ValueOf (string name)
			{
				// A Java copy of name is made for this call and freed in finally.
				IntPtr native_name = JNIEnv.NewString (name);
				try {
					const string __id = "valueOf.(Ljava/lang/String;)Lnet/dortatec/mediapicker/Image/ImagePicker$ComperesLevel;";
					var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (native_name);
					// Java's Enum.valueOf matches the exact, case-sensitive constant name: "HARD"
					// gives Hard, while "hard" makes Java throw, and that exception reaches
					// managed code after finally has run.
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.ComperesLevel> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.ComperesLevel']/method[@name='values' and count(parameter)=0]"
			[global::Android.Runtime.Register ("values", "()[Lnet/dortatec/mediapicker/Image/ImagePicker$ComperesLevel;", "")]
			public static unsafe global::Net.Dortatec.MediaPicker.Image.ImagePicker.ComperesLevel[] Values ()
			{
				const string __id = "values.()[Lnet/dortatec/mediapicker/Image/ImagePicker$ComperesLevel;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// GetArray copies the Java array into a new managed array of wrappers, in Java
				// declaration order, and releases the local reference; the cast is needed because
				// GetArray returns a plain Array.
				return (global::Net.Dortatec.MediaPicker.Image.ImagePicker.ComperesLevel[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Net.Dortatec.MediaPicker.Image.ImagePicker.ComperesLevel));
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.Directory']"
		[global::Android.Runtime.Register ("net/dortatec/mediapicker/Image/ImagePicker$Directory", DoNotGenerateAcw=true)]
		public sealed class Directory : global::Java.Lang.Enum {

			/// <summary>
			/// Cache for the Directory Java enum class; this Directory is the enum, not the Builder
			/// method of the same name.
			/// </summary>
			internal static readonly JniPeerMembers _members = new XAPeerMembers ("net/dortatec/mediapicker/Image/ImagePicker$Directory", typeof (Directory));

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

			/// <summary>
			/// Built only by the runtime from Java handles, as with ComperesLevel.
			/// </summary>
			internal Directory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Reads Java getValue on every access, through virtual dispatch.
			/// </summary>
			public unsafe int Value {
				// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.Directory']/method[@name='getValue' and count(parameter)=0]"
				[global::Android.Runtime.Register ("getValue", "()I", "GetGetValueHandler")]
				get {
					const string __id = "getValue.()I";
					var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
					return __rm;
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.Directory']/field[@name='DEFAULT']"
			[global::Android.Runtime.Register ("DEFAULT")]
			public static global::Net.Dortatec.MediaPicker.Image.ImagePicker.Directory Default {
				get {
					// Looks up the static field DEFAULT through JNI on each read and wraps it.
					return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Directory> (_members.StaticFields.GetObjectValue ("DEFAULT.Lnet/dortatec/mediapicker/Image/ImagePicker$Directory;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.Directory']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lnet/dortatec/mediapicker/Image/ImagePicker$Directory;", "")]
			public static unsafe global::Net.Dortatec.MediaPicker.Image.ImagePicker.Directory ValueOf (string name)
			{
				// Same name lookup as ComperesLevel.ValueOf, against the Directory class; an
				// unknown name makes Java throw.
				IntPtr native_name = JNIEnv.NewString (name);
				try {
					const string __id = "valueOf.(Ljava/lang/String;)Lnet/dortatec/mediapicker/Image/ImagePicker$Directory;";
					var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (native_name);
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Directory> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Frees the Java string made for name, whether or not valueOf threw.
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.Directory']/method[@name='values' and count(parameter)=0]"
			[global::Android.Runtime.Register ("values", "()[Lnet/dortatec/mediapicker/Image/ImagePicker$Directory;", "")]
			public static unsafe global::Net.Dortatec.MediaPicker.Image.ImagePicker.Directory[] Values ()
			{
				const string __id = "values.()[Lnet/dortatec/mediapicker/Image/ImagePicker$Directory;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// Copies every declared Directory constant into a new managed array, in
				// declaration order.
				return (global::Net.Dortatec.MediaPicker.Image.ImagePicker.Directory[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Net.Dortatec.MediaPicker.Image.ImagePicker.Directory));
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.Extension']"
		[global::Android.Runtime.Register ("net/dortatec/mediapicker/Image/ImagePicker$Extension", DoNotGenerateAcw=true)]
		public sealed class Extension : global::Java.Lang.Enum {

			/// <summary>
			/// Cache for the Extension Java enum class.
			/// </summary>
			internal static readonly JniPeerMembers _members = new XAPeerMembers ("net/dortatec/mediapicker/Image/ImagePicker$Extension", typeof (Extension));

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

			/// <summary>
			/// Built only by the runtime from Java handles, as with the other enums.
			/// </summary>
			internal Extension (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Unlike the other enums, getValue here returns a Java String, so Value is a C#
			/// string.
			/// </summary>
			public unsafe string Value {
				// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.Extension']/method[@name='getValue' and count(parameter)=0]"
				[global::Android.Runtime.Register ("getValue", "()Ljava/lang/String;", "GetGetValueHandler")]
				get {
					const string __id = "getValue.()Ljava/lang/String;";
					var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
					// GetString copies the returned Java String and, under TransferLocalRef,
					// releases its local reference; a null Java result gives null.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.Extension']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lnet/dortatec/mediapicker/Image/ImagePicker$Extension;", "")]
			public static unsafe global::Net.Dortatec.MediaPicker.Image.ImagePicker.Extension ValueOf (string name)
			{
				// Creates a Java string for name that is freed in finally after the lookup.
				IntPtr native_name = JNIEnv.NewString (name);
				try {
					const string __id = "valueOf.(Ljava/lang/String;)Lnet/dortatec/mediapicker/Image/ImagePicker$Extension;";
					var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (native_name);
					// Enum.valueOf on Extension; only exact constant names such as "JPG" or "PNG"
					// match.
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Extension> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.Extension']/method[@name='values' and count(parameter)=0]"
			[global::Android.Runtime.Register ("values", "()[Lnet/dortatec/mediapicker/Image/ImagePicker$Extension;", "")]
			public static unsafe global::Net.Dortatec.MediaPicker.Image.ImagePicker.Extension[] Values ()
			{
				const string __id = "values.()[Lnet/dortatec/mediapicker/Image/ImagePicker$Extension;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// Copies the Extension constants into a new managed array in declaration order.
				return (global::Net.Dortatec.MediaPicker.Image.ImagePicker.Extension[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Net.Dortatec.MediaPicker.Image.ImagePicker.Extension));
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.Extension']/field[@name='JPG']"
			[global::Android.Runtime.Register ("JPG")]
			public static global::Net.Dortatec.MediaPicker.Image.ImagePicker.Extension Jpg {
				get {
					// Looks up the static field JPG on each read and wraps the constant.
					return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Extension> (_members.StaticFields.GetObjectValue ("JPG.Lnet/dortatec/mediapicker/Image/ImagePicker$Extension;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.Extension']/field[@name='PNG']"
			[global::Android.Runtime.Register ("PNG")]
			public static global::Net.Dortatec.MediaPicker.Image.ImagePicker.Extension Png {
				get {
					// Same per-read lookup, for PNG.
					return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Extension> (_members.StaticFields.GetObjectValue ("PNG.Lnet/dortatec/mediapicker/Image/ImagePicker$Extension;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.Mode']"
		[global::Android.Runtime.Register ("net/dortatec/mediapicker/Image/ImagePicker$Mode", DoNotGenerateAcw=true)]
		public sealed class Mode : global::Java.Lang.Enum {

			/// <summary>
			/// Cache for the Mode Java enum class.
			/// </summary>
			internal static readonly JniPeerMembers _members = new XAPeerMembers ("net/dortatec/mediapicker/Image/ImagePicker$Mode", typeof (Mode));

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

			/// <summary>
			/// Built only by the runtime from Java handles.
			/// </summary>
			internal Mode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Reads Java getValue each time, through virtual dispatch.
			/// </summary>
			public unsafe int Value {
				// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.Mode']/method[@name='getValue' and count(parameter)=0]"
				[global::Android.Runtime.Register ("getValue", "()I", "GetGetValueHandler")]
				get {
					const string __id = "getValue.()I";
					var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
					return __rm;
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.Mode']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lnet/dortatec/mediapicker/Image/ImagePicker$Mode;", "")]
			public static unsafe global::Net.Dortatec.MediaPicker.Image.ImagePicker.Mode ValueOf (string name)
			{
				// The Java string for name lives only until the finally block runs.
				IntPtr native_name = JNIEnv.NewString (name);
				try {
					const string __id = "valueOf.(Ljava/lang/String;)Lnet/dortatec/mediapicker/Image/ImagePicker$Mode;";
					var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (native_name);
					// Enum.valueOf on Mode; the name must match exactly, so "CAMERA_AND_GALLERY"
					// matches and "CameraAndGallery" does not.
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Mode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.Mode']/method[@name='values' and count(parameter)=0]"
			[global::Android.Runtime.Register ("values", "()[Lnet/dortatec/mediapicker/Image/ImagePicker$Mode;", "")]
			public static unsafe global::Net.Dortatec.MediaPicker.Image.ImagePicker.Mode[] Values ()
			{
				const string __id = "values.()[Lnet/dortatec/mediapicker/Image/ImagePicker$Mode;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// Copies the Mode constants into a new managed array in declaration order.
				return (global::Net.Dortatec.MediaPicker.Image.ImagePicker.Mode[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Net.Dortatec.MediaPicker.Image.ImagePicker.Mode));
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.Mode']/field[@name='CAMERA']"
			[global::Android.Runtime.Register ("CAMERA")]
			public static global::Net.Dortatec.MediaPicker.Image.ImagePicker.Mode Camera {
				get {
					// Looks up the static field CAMERA on each read and wraps the constant.
					return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Mode> (_members.StaticFields.GetObjectValue ("CAMERA.Lnet/dortatec/mediapicker/Image/ImagePicker$Mode;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.Mode']/field[@name='CAMERA_AND_GALLERY']"
			[global::Android.Runtime.Register ("CAMERA_AND_GALLERY")]
			public static global::Net.Dortatec.MediaPicker.Image.ImagePicker.Mode CameraAndGallery {
				get {
					// Same per-read lookup, for CAMERA_AND_GALLERY.
					return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Mode> (_members.StaticFields.GetObjectValue ("CAMERA_AND_GALLERY.Lnet/dortatec/mediapicker/Image/ImagePicker$Mode;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/class[@name='ImagePicker.Mode']/field[@name='GALLERY']"
			[global::Android.Runtime.Register ("GALLERY")]
			public static global::Net.Dortatec.MediaPicker.Image.ImagePicker.Mode Gallery {
				get {
					// Same per-read lookup, for GALLERY.
					return global::Java.Lang.Object.GetObject<global::Net.Dortatec.MediaPicker.Image.ImagePicker.Mode> (_members.StaticFields.GetObjectValue ("GALLERY.Lnet/dortatec/mediapicker/Image/ImagePicker$Mode;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}
		}
	}
} // Net.Dortatec.MediaPicker.Image
