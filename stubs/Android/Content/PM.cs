// Stand-in for Android.Content.PM (Mono.Android): launch modes, orientations, permissions and the package
// manager, whose PackageInfo comes from the app's Properties/AndroidManifest.xml.
using System;

namespace Android.Content.PM
{
    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Behind = 3, Sensor = 4, Nosensor = 5, SensorLandscape = 6, SensorPortrait = 7, Locked = 14 }
    [Flags] public enum ConfigChanges { Orientation = 128, ScreenSize = 1024, KeyboardHidden = 32, Keyboard = 16, Locale = 4 }
    public enum Permission { Denied = -1, Granted = 0 }
    [Flags] public enum PackageInfoFlags { Activities = 1, MetaData = 128, Permissions = 4096 }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName;
        public string VersionName;
        public int VersionCode;
        public long LongVersionCode => VersionCode;
    }

    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        public class NameNotFoundException : Exception { public NameNotFoundException(string name) : base(name) { } }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => GetPackageInfo(packageName, (int)flags);
        /// <summary>
        /// The flags are ignored and only the app's own package is known; Android also returns
        /// other installed packages that are visible to the app.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            if (packageName != AndroidStub.AppResources.PackageName) throw new NameNotFoundException(packageName);
            return new PackageInfo { PackageName = packageName, VersionName = AndroidStub.AppResources.VersionName, VersionCode = AndroidStub.AppResources.VersionCode };
        }
    }
}
