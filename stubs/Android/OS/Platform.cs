// Stand-in for Android.OS.Build, BuildVersionCodes, Environment and Process (Mono.Android): the device is
// an API 28 phone; public folders live under the device's data folder (AndroidStub.Device).
using System;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Base = 1, IceCreamSandwich = 14, JellyBean = 16, JellyBeanMr1 = 17, JellyBeanMr2 = 18, Kitkat = 19, Lollipop = 21,
        LollipopMr1 = 22, M = 23, N = 24, NMr1 = 25, O = 26, OMr1 = 27, P = 28, Q = 29
    }

    public static class Build
    {
        /// <summary>
        /// Model and Board come from an environment variable when it is set and not empty, else a
        /// fixed name; Manufacturer, Brand, Device and Serial are always fixed here, while Android
        /// reports the device's build values.
        /// </summary>
        public static string Model => Env("PDV_DEVICE_MODEL", "Stand-in Phone");
        public static string Board => Env("PDV_DEVICE_BOARD", "standin");
        public static string Manufacturer => "AndroidStub";
        public static string Brand => "AndroidStub";
        public static string Device => "standin";
        public static string Serial => "unknown";
        static string Env(string n, string d) { var v = System.Environment.GetEnvironmentVariable(n); return string.IsNullOrEmpty(v) ? d : v; }

        public static class VERSION
        {
            /// <summary>
            /// Always API 28 and release "9", while Android reports the version the app runs on.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
            public static string Release => "9";
        }
    }

    public static class Environment
    {
        public const string DirectoryDownloads = "Download";
        public const string DirectoryPictures = "Pictures";
        public const string DirectoryMovies = "Movies";
        public const string DirectoryDocuments = "Documents";
        public const string DirectoryDcim = "DCIM";
        public const string MediaMounted = "mounted";
        /// <summary>
        /// Storage is always reported mounted here.
        /// </summary>
        public static string ExternalStorageState => MediaMounted;
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(AndroidStub.Device.Folder("sdcard"));
        public static Java.IO.File DataDirectory => new Java.IO.File(AndroidStub.Device.Folder("data"));
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(AndroidStub.Device.Folder("sdcard/" + type));
    }

    public static class Process
    {
        public static int MyPid() => System.Environment.ProcessId;
        /// <summary>Killing the app's own process ends the app: every activity is destroyed and the host stops.</summary>
        public static void KillProcess(int pid)
        {
            // Any other pid is ignored here, while Android tries to kill that process.
            if (pid == MyPid()) AndroidStub.ActivityManager.KillApp();
        }
    }
}
