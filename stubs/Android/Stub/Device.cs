// Part of the Android stand-in (no Android counterpart): the device's storage. Every folder the app sees
// (files, databases, shared_prefs, external storage, public folders) lives under one data folder, named by
// the environment variable PDV_DEVICE_DIR (default /tmp/pdvmobile/device).
using System;
using System.IO;

namespace AndroidStub
{
    public static class Device
    {
        public static string DataFolder
        {
            get
            {
                var d = Environment.GetEnvironmentVariable("PDV_DEVICE_DIR");
                return string.IsNullOrEmpty(d) ? Path.Combine(Path.GetTempPath(), "pdvmobile", "device") : d;
            }
        }

        /// <summary>
        /// The app's own files folder: .NET's personal (documents) folder is $HOME/Documents, so HOME
        /// is pointed below the data folder, as Android's Personal folder is the app's files folder.
        /// </summary>
        public static void UsePersonalFolder()
        {
            var home = Folder("home");
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", home);
        }

        /// <summary>A folder below the data folder (created).</summary>
        public static string Folder(string relative)
        {
            var p = Path.GetFullPath(Path.Combine(DataFolder, relative));
            Directory.CreateDirectory(p);
            return p;
        }
    }
}
