/*
 * Exposes the constants of the Java class ImageTags and its nested classes Tags, Action and
 * IntentCode to C#, and lets managed code create or wrap instances of them. Each class holds a
 * static JniPeerMembers bound to its Java class name. The class_ref, JniPeerMembers,
 * ThresholdClass and ThresholdType overrides return that table, so the runtime resolves calls
 * against the right Java type. Public constructors create the Java object only when no handle
 * exists yet: start creation, take the returned local reference, then finish creation. The
 * constants are C# consts, so callers get their values at compile time and never read the Java
 * fields at runtime.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Net.Dortatec.MediaPicker.Image {
	/// <summary>
	/// DoNotGenerateAcw=true stops the build from generating a Java wrapper class, because this
	/// Java class already comes from the bound library.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("net/dortatec/mediapicker/Image/ImageTags", DoNotGenerateAcw=true)]
	public class ImageTags : global::Java.Lang.Object {

		/// <summary>
		/// Per-type member table keyed by the JNI class name; it must match the Register name above
		/// or member and constructor lookups fail.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("net/dortatec/mediapicker/Image/ImageTags", typeof (ImageTags));

		internal static new IntPtr class_ref {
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

		/// <summary>
		/// The base class compares this with the runtime type to tell a plain ImageTags from a
		/// managed subclass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer decides whether this wrapper takes ownership
		/// of that handle.
		/// </summary>
		protected ImageTags (IntPtr javaReference, JniHandleOwnership transfer) : 
				base (javaReference, transfer)
		{
		}

		[global::Android.Runtime.Register ("net/dortatec/mediapicker/Image/ImageTags$Tags", DoNotGenerateAcw=true)]
		public sealed class Tags : global::Java.Lang.Object {

			/// <summary>
			/// Register maps each constant to its Java field name, but the value is copied here, so
			/// a changed Java value needs a matching change in this file.
			/// </summary>
			[Register ("MODE")]
			public const string Mode = (string) "mode";

			[Register ("CAMERA_IMAGE_URI")]
			public const string CameraImageUri = (string) "cameraImageUri";

			/// <summary>
			/// Key values mix cases, for example Mode is "mode" but Directory is "DIRECTORY", so
			/// copy them exactly rather than deriving them from the names.
			/// </summary>
			[Register ("DIRECTORY")]
			public const string Directory = (string) "DIRECTORY";

			[Register ("EXTENSION")]
			public const string Extension = (string) "extension";

			[Register ("LEVEL")]
			public const string Level = (string) "level";

			[Register ("IMAGE_PATH")]
			public const string ImagePath = (string) "IMAGE_PATH";

			/// <summary>
			/// Unlike the other entries this is a path fragment with leading and trailing slashes,
			/// not a key.
			/// </summary>
			[Register ("IMAGE_PICKER_DIR")]
			public const string ImagePickerDir = (string) "/mediapicker/images/";

			[Register ("COMPRESS_LEVEL")]
			public const string CompressLevel = (string) "COMPRESS_LEVEL";

			[Register ("DEBUG")]
			public const string Debug = (string) "DEBUG";

			[Register ("ALLOW_MULTIPLE")]
			public const string AllowMultiple = (string) "ALLOW_MULTIPLE";

			[Register ("REQUESTED_WIDTH")]
			public const string RequestedWidth = (string) "REQUESTED_WIDTH";

			[Register ("REQUESTED_HEIGHT")]
			public const string RequestedHeight = (string) "REQUESTED_HEIGHT";

			[Register ("IMG_CONFIG")]
			public const string ImgConfig = (string) "IMG_CONFIG";

			[Register ("PICK_ERROR")]
			public const string PickError = (string) "PICK_ERROR";

			[Register ("TAG")]
			public const string Tag = (string) "ImagePicker";

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("net/dortatec/mediapicker/Image/ImageTags$Tags", typeof (Tags));

			internal static new IntPtr class_ref {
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

			internal Tags (IntPtr javaReference, JniHandleOwnership transfer) : 
					base (javaReference, transfer)
			{
			}

			[Register (".ctor", "()V", "")]
			public unsafe Tags () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				const string __id = "()V";
				// A handle already exists when the object is being activated from the Java side;
				// creating a second Java instance then would orphan the first.
				if (Handle != IntPtr.Zero)
					return;

				// Passing the runtime type means a managed subclass gets an instance of its own
				// Java type rather than the base class.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
				// TransferLocalRef hands the JNI local reference to this wrapper, which then holds
				// it as its own reference.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Uses the same "()V" signature as the start call; the two calls must agree.
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			}

		}

		[global::Android.Runtime.Register ("net/dortatec/mediapicker/Image/ImageTags$Action", DoNotGenerateAcw=true)]
		public sealed class Action : global::Java.Lang.Object {

			/// <summary>
			/// Value of the Java SERVICE_ACTION field.
			/// </summary>
			[Register ("SERVICE_ACTION")]
			public const string ServiceAction = (string) "net.dortatec.mediapicker.rxjava.image.service";

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("net/dortatec/mediapicker/Image/ImageTags$Action", typeof (Action));

			internal static new IntPtr class_ref {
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

			internal Action (IntPtr javaReference, JniHandleOwnership transfer) : 
					base (javaReference, transfer)
			{
			}

			[Register (".ctor", "()V", "")]
			public unsafe Action () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				const string __id = "()V";
				if (Handle != IntPtr.Zero)
					return;

				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			}
		}

		[global::Android.Runtime.Register ("net/dortatec/mediapicker/Image/ImageTags$IntentCode", DoNotGenerateAcw=true)]
		public sealed class IntentCode : global::Java.Lang.Object {

			/// <summary>
			/// Values of the Java request-code fields, kept as they stand.
			/// </summary>
			[Register ("REQUEST_CODE_SELECT_PHOTO")]
			public const int RequestCodeSelectPhoto = (int) 43;

			[Register ("REQUEST_CODE_SELECT_MULTI_PHOTO")]
			public const int RequestCodeSelectMultiPhoto = (int) 5341;

			[Register ("CAMERA_REQUEST")]
			public const int CameraRequest = (int) 1888;

			[Register ("REQUEST_CODE_ASK_PERMISSIONS")]
			public const int RequestCodeAskPermissions = (int) 123;

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("net/dortatec/mediapicker/Image/ImageTags$IntentCode", typeof (IntentCode));

			internal static new IntPtr class_ref {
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

			internal IntentCode (IntPtr javaReference, JniHandleOwnership transfer) : 
					base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Unlike Tags and Action, this Java class's only constructor takes an ImageTags, so a
			/// C# caller must pass an outer instance.
			/// </summary>
			[Register (".ctor", "(Lnet/dortatec/mediapicker/Image/ImageTags;)V", "")]
			public unsafe IntentCode (global::Net.Dortatec.MediaPicker.Image.ImageTags __self) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// The signature is built at runtime from the enclosing type's JNI name, giving
				// "(Lnet/dortatec/mediapicker/Image/ImageTags;)V".
				string __id = "(L" + global::Android.Runtime.JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V";
				if (Handle != IntPtr.Zero)
					return;

				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null outer object is passed to Java as a null reference.
				__args [0] = new JniArgumentValue ((__self == null) ? IntPtr.Zero : __self.Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
				// Keeps __self reachable until the native calls above have finished with its
				// handle.
				global::System.GC.KeepAlive (__self);
			}

		}

		/// <summary>
		/// Follows the same create-once pattern as the nested constructors.
		/// </summary>
		[Register (".ctor", "()V", "")]
		public unsafe ImageTags () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";
			if (Handle != IntPtr.Zero)
				return;

			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}
	}
}
