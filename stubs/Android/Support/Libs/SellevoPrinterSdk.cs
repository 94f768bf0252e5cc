// Stand-in for the Bluetooth thermal-printer SDK Com.Sellevoprinter.Sdk (an Android-only .aar): BluetoothService,
// Command, PrinterCommand and PrintPicture. The "printer" behind a Bluetooth address is the file
// bluetooth/<address with ':' as '_'>.bin in the device's data folder (PDV_DEVICE_DIR): every byte the service is
// sent is appended to it, so a print can be read back. Only paired (bonded) devices can be connected.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Android.Bluetooth;
using Android.Content;
using Android.Graphics;
using Android.OS;

namespace Com.Sellevoprinter.Sdk
{
    public class BluetoothService
    {
        public const int StateNone = 0, StateListen = 1, StateConnecting = 2, StateConnected = 3;
        /// <summary>The message "what" of a state change; its Arg1 is the new state.</summary>
        public const int MessageStateChange = 1;

        readonly Handler handler;
        readonly object gate = new object();
        string file;
        int state;

        public BluetoothService(Context context, Handler handler) { this.handler = handler; }

        public int State { get { lock (gate) return state; } }

        /// <summary>The file that stands for the printer at this address.</summary>
        public static string PathFor(string address)
            => System.IO.Path.Combine(AndroidStub.DeviceFiles.Sub("bluetooth"), address.Replace(':', '_') + ".bin");

        void SetState(int s)
        {
            lock (gate) state = s;
            handler?.SendMessage(handler.ObtainMessage(MessageStateChange, s, -1));
        }

        /// <summary>Starts connecting on a worker, as the SDK does: CONNECTING, then CONNECTED, or LISTEN when the
        /// device is not paired or its file cannot be opened.</summary>
        public void Connect(BluetoothDevice device)
        {
            if (device == null) throw new ArgumentNullException(nameof(device));
            SetState(StateConnecting);
            AndroidStub.UiLoop.StartWork(() =>
            {
                try
                {
                    bool paired = false;
                    foreach (var d in BluetoothAdapter.DefaultAdapter?.BondedDevices ?? (ICollection<BluetoothDevice>)Array.Empty<BluetoothDevice>())
                        if (d.Address == device.Address) paired = true;
                    if (!paired) throw new IOException("device not paired: " + device.Address);
                    var path = PathFor(device.Address);
                    using (new FileStream(path, FileMode.Append, FileAccess.Write)) { }
                    lock (gate) file = path;
                    SetState(StateConnected);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("BluetoothService: unable to connect device: " + e.Message);
                    lock (gate) file = null;
                    SetState(StateListen);
                }
            });
        }

        /// <summary>Sends the bytes to the connected printer; ignored when not connected, as the SDK does.</summary>
        public void Write(byte[] @out)
        {
            if (@out == null) return;
            lock (gate)
            {
                if (state != StateConnected || file == null) return;
                using (var fs = new FileStream(file, FileMode.Append, FileAccess.Write)) fs.Write(@out, 0, @out.Length);
            }
        }
    }

    /// <summary>ESC/POS command templates; callers change bytes in place (e.g. ESCAlign[2]).</summary>
    public static class Command
    {
        public static byte[] ESCInit = { 0x1B, 0x40 };          // ESC @
        public static byte[] ESCAlign = { 0x1B, 0x61, 0x00 };   // ESC a n (0 left, 1 centre, 2 right)
        public static byte[] Lf = { 0x0A };
    }

    public static class PrinterCommand
    {
        static byte[] Concat(params byte[][] parts)
        {
            var ms = new MemoryStream();
            foreach (var p in parts) ms.Write(p, 0, p.Length);
            return ms.ToArray();
        }

        /// <summary>Text in the given encoding, preceded by size (GS !), code page (ESC t) and font (ESC M);
        /// width and height are 0-based magnifications (0..7). Null for an empty text or a bad argument.</summary>
        public static byte[] POS_Print_Text(string pszString, string encoding, int codepage, int nWidthTimes, int nHeightTimes, int nFontType)
        {
            if (string.IsNullOrEmpty(pszString) || codepage < 0 || codepage > 255 || nWidthTimes < 0 || nWidthTimes > 7 || nHeightTimes < 0 || nHeightTimes > 7)
                return null;
            var text = Encoding.GetEncoding(encoding).GetBytes(pszString);
            return Concat(new byte[] { 0x1D, 0x21, (byte)((nWidthTimes << 4) | nHeightTimes) }, new byte[] { 0x1B, 0x74, (byte)codepage },
                          new byte[] { 0x1B, 0x4D, (byte)nFontType }, text);
        }

        /// <summary>A QR code (ESC Z v n k dL dH data): version 0..19, error level 0..3, module size 1..8; else null.</summary>
        public static byte[] GetBarCommand(string str, int nVersion, int nErrorCorrectionLevel, int nMagnifiedTimes)
        {
            if (string.IsNullOrEmpty(str) || nVersion < 0 || nVersion > 19 || nErrorCorrectionLevel < 0 || nErrorCorrectionLevel > 3 || nMagnifiedTimes < 1 || nMagnifiedTimes > 8)
                return null;
            var data = Encoding.GetEncoding("GBK").GetBytes(str);
            return Concat(new byte[] { 0x1B, 0x5A, (byte)nVersion, (byte)nErrorCorrectionLevel, (byte)nMagnifiedTimes, (byte)(data.Length & 0xFF), (byte)(data.Length >> 8) }, data);
        }
    }

    public static class PrintPicture
    {
        /// <summary>The bitmap scaled to nWidth dots (rounded up to a multiple of 8), thresholded to black and white and
        /// sent as one raster image (GS v 0 m xL xH yL yH data), m = nMode.</summary>
        public static byte[] POS_PrintBMP(Bitmap mBitmap, int nWidth, int nMode)
        {
            int width = (nWidth + 7) / 8 * 8;
            int height = Math.Max(1, (int)((long)mBitmap.Height * width / mBitmap.Width));
            var bmp = Bitmap.CreateScaledBitmap(mBitmap, width, height, false);
            int rowBytes = width / 8;
            var data = new byte[8 + rowBytes * height];
            data[0] = 0x1D; data[1] = 0x76; data[2] = 0x30; data[3] = (byte)nMode;
            data[4] = (byte)(rowBytes & 0xFF); data[5] = (byte)(rowBytes >> 8); data[6] = (byte)(height & 0xFF); data[7] = (byte)(height >> 8);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int c = bmp.GetPixel(x, y), a = (c >> 24) & 0xFF;
                    int lum = (((c >> 16) & 0xFF) * 299 + ((c >> 8) & 0xFF) * 587 + (c & 0xFF) * 114) / 1000;
                    if (a > 127 && lum < 128) data[8 + y * rowBytes + x / 8] |= (byte)(0x80 >> (x % 8));
                }
            bmp.Recycle();
            return data;
        }
    }
}
