// Stand-in for Android.Bluetooth.BluetoothAdapter and BluetoothDevice (Mono.Android). The paired (bonded) devices are
// the setting PDV_BT_BONDED ("AA:BB:CC:DD:EE:FF=Name;...") and the lines "AA:BB:CC:DD:EE:FF Name" of the file
// bluetooth/bonded.txt in the device's data folder (PDV_DEVICE_DIR). PDV_BT_ABSENT=1 makes a device without Bluetooth.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Android.Runtime;

namespace Android.Bluetooth
{
    [Register("android/bluetooth/BluetoothAdapter", DoNotGenerateAcw = true)]
    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        static readonly BluetoothAdapter instance = new BluetoothAdapter();
        BluetoothAdapter() { }

        /// <summary>The device's adapter, or null when the device has no Bluetooth.</summary>
        public static BluetoothAdapter DefaultAdapter => Environment.GetEnvironmentVariable("PDV_BT_ABSENT") == "1" ? null : instance;

        /// <summary>As Android: six pairs of upper-case hex digits separated by colons.</summary>
        public static bool CheckBluetoothAddress(string address) => address != null && Regex.IsMatch(address, "^[0-9A-F]{2}(:[0-9A-F]{2}){5}$");

        public ICollection<BluetoothDevice> BondedDevices
        {
            get
            {
                var found = new Dictionary<string, BluetoothDevice>();
                void Add(string address, string name)
                {
                    address = address.Trim();
                    if (CheckBluetoothAddress(address) && !found.ContainsKey(address)) found[address] = new BluetoothDevice(address, name?.Trim(), true);
                }
                foreach (var entry in (Environment.GetEnvironmentVariable("PDV_BT_BONDED") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
                {
                    var kv = entry.Split('=', 2);
                    Add(kv[0], kv.Length > 1 ? kv[1] : null);
                }
                var file = BondedFile;
                if (File.Exists(file))
                    foreach (var line in File.ReadAllLines(file))
                    {
                        var t = line.Trim();
                        if (t.Length == 0 || t.StartsWith("#")) continue;
                        var parts = t.Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                        Add(parts[0], parts.Length > 1 ? parts[1] : null);
                    }
                return found.Values;
            }
        }

        internal static string BondedFile => Path.Combine(AndroidStub.DeviceFiles.Sub("bluetooth"), "bonded.txt");

        /// <summary>The device with this address (bonded or not); an invalid address throws, as on Android.</summary>
        public BluetoothDevice GetRemoteDevice(string address)
        {
            if (!CheckBluetoothAddress(address)) throw new ArgumentException(address + " is not a valid Bluetooth address");
            foreach (var d in BondedDevices) if (d.Address == address) return d;
            return new BluetoothDevice(address, null, false);
        }
    }

    public enum Bond { None = 10, Bonding = 11, Bonded = 12 }

    [Register("android/bluetooth/BluetoothDevice", DoNotGenerateAcw = true)]
    public sealed class BluetoothDevice : Java.Lang.Object
    {
        internal BluetoothDevice(string address, string name, bool bonded) { Address = address; Name = name; BondState = bonded ? Bond.Bonded : Bond.None; }
        public string Address { get; }
        public string Name { get; }
        public Bond BondState { get; }
        public override string ToString() => Address;
        public override bool Equals(object obj) => obj is BluetoothDevice d && d.Address == Address;
        public override int GetHashCode() => Address.GetHashCode();
    }
}
