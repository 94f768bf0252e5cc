// Stand-in for Android.Content.Context and ContextWrapper (Mono.Android): services, resources,
// preferences, device folders (under AndroidStub.Device's data folder) and starting activities.
using System;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
    /// <summary>
    /// Contexts get services, resources, preferences and folders under the device data folder, and
    /// start activities through the activity manager.
    /// </summary>
    [Flags]
    public enum FileCreationMode { Private = 0, Append = 32768 }

    public abstract class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        public const string WindowService = "window";
        public const string BluetoothService = "bluetooth";

        public virtual Context ApplicationContext => Android.App.Application.Context;
        public virtual Resources Resources => Resources.Instance;
        public virtual ContentResolver ContentResolver => ContentResolver.Instance;
        public virtual PackageManager PackageManager => PackageManager.Instance;
        public virtual string PackageName => AndroidStub.AppResources.PackageName;

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case LayoutInflaterService: return new Android.Views.LayoutInflater(this);
                case WindowService: return new AndroidStub.WindowManager();
                default: return AndroidStub.Services.Get(name, this);
            }
        }

        public string GetString(int resId) => Resources.GetString(resId);
        public string GetString(int resId, params Java.Lang.Object[] args) => string.Format(Resources.GetString(resId), args);
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => Resources.GetDrawable(id);

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => AndroidStub.SharedPreferences.Open(name);

        public virtual Java.IO.File FilesDir => Dir("files");
        public virtual Java.IO.File CacheDir => Dir("cache");
        public virtual Java.IO.File GetExternalFilesDir(string type) => Dir(type == null ? "external/files" : "external/files/" + type);
        public virtual Java.IO.File GetDatabasePath(string name) => new Java.IO.File(Dir("databases").AbsolutePath + "/" + name);
        static Java.IO.File Dir(string rel) => new Java.IO.File(AndroidStub.Device.Folder(rel));

        public virtual void StartActivity(Intent intent) => AndroidStub.ActivityManager.StartActivity(intent, null, -1);
        public virtual void StartActivity(Type type) => StartActivity(new Intent(this, type));
        /// <summary>
        /// Here a broadcast reaches only the local manager's receivers; Android's
        /// Context.SendBroadcast is system wide and does not reach LocalBroadcastManager receivers.
        /// </summary>
        public virtual void SendBroadcast(Intent intent) => Android.Support.V4.Content.LocalBroadcastManager.GetInstance(this).SendBroadcast(intent);
    }

    public class ContextWrapper : Context
    {
        readonly Context baseContext;
        public ContextWrapper(Context @base) { baseContext = @base; }
        protected ContextWrapper() { }
        public Context BaseContext => baseContext;
    }
}
