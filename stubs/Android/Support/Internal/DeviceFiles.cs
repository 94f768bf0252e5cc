// Stand-in helper (no Android counterpart): the folder that holds what the device's hardware stand-ins keep
// (Bluetooth pairings and printer output, ids of the device): the core's data folder, AndroidStub.Device (PDV_DEVICE_DIR).
// Also registers the code-page encodings (GBK, EUC-KR, ...) that Mono for Android ships and the printer code asks for.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace AndroidStub
{
    public static class DeviceFiles
    {
        public static string Root => AndroidStub.Device.DataFolder;

        /// <summary>A sub-folder of the device folder, created on demand.</summary>
        public static string Sub(string name) => AndroidStub.Device.Folder(name);

        /// <summary>A value kept in a file of the device folder; made once by <paramref name="make"/>.</summary>
        public static string Persistent(string file, Func<string> make)
        {
            var path = Path.Combine(Sub("ids"), file);
            lock (typeof(DeviceFiles))
            {
                if (File.Exists(path)) { var v = File.ReadAllText(path).Trim(); if (v.Length > 0) return v; }
                var n = make();
                File.WriteAllText(path, n);
                return n;
            }
        }

#pragma warning disable CA2255
        [ModuleInitializer]
        internal static void RegisterEncodings() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
#pragma warning restore CA2255
    }
}
