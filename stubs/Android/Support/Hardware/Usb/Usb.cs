// Stand-in for Android.Hardware.Usb.UsbManager and UsbDevice (Mono.Android), the handles USBPrinting.Open (Com)
// receives. A USB device is known by its name (e.g. /dev/bus/usb/001/002) and vendor/product ids; the manager lists the
// attached devices of the setting PDV_USB_DEVICES ("name:vendorId:productId;...").
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Runtime;

namespace Android.Hardware.Usb
{
    [Register("android/hardware/usb/UsbManager", DoNotGenerateAcw = true)]
    public class UsbManager : Java.Lang.Object
    {
        public UsbManager() { }
        protected UsbManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Each get rereads PDV_USB_DEVICES rather than querying attached hardware as Android does,
        /// and a missing or non-numeric id becomes 0.
        /// </summary>
        public IDictionary<string, UsbDevice> DeviceList
        {
            get
            {
                var d = new Dictionary<string, UsbDevice>();
                foreach (var e in (Environment.GetEnvironmentVariable("PDV_USB_DEVICES") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
                {
                    var p = e.Split(':');
                    int Id(int i) => p.Length > i && int.TryParse(p[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : 0;
                    d[p[0]] = new UsbDevice(p[0], Id(1), Id(2));
                }
                return d;
            }
        }
    }

    [Register("android/hardware/usb/UsbDevice", DoNotGenerateAcw = true)]
    public class UsbDevice : Java.Lang.Object
    {
        public UsbDevice(string deviceName, int vendorId, int productId) { DeviceName = deviceName; VendorId = vendorId; ProductId = productId; }
        protected UsbDevice(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public string DeviceName { get; }
        public int VendorId { get; }
        public int ProductId { get; }
        public override string ToString() => DeviceName;
    }
}
