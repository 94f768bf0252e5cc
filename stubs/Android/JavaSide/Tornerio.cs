// Java side of the printer library com.tornerio.io (bound by Com), run by the runtime stand-in: IO and its
// printers BTPrinting, BLEPrinting and USBPrinting, and the label page Label1. A printer is a file per device
// address in the device's data folder (PDV_DEVICE_DIR): bluetooth/, ble/ or usb/<address, ':' and '/' as '_'>.bin;
// Open creates it and every byte sent while open is appended to it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Java.Interop;

namespace JavaSide.Tornerio
{
    [JavaClass("com/tornerio/io/IO")]
    public abstract class IO
    {
        string file;
        object callBack;

        public static string PathFor(string kind, string address)
            => Path.Combine(AndroidStub.Device.Folder(kind), Regex.Replace(address, "[:/\\\\]", "_").Trim('_') + ".bin");

        public bool IsOpened() => file != null;

        protected bool OpenFile(string kind, string address)
        {
            if (file != null) Close();
            var path = PathFor(kind, address);
            try { using (new FileStream(path, FileMode.Append, FileAccess.Write)) { } }
            catch (IOException) { return false; }
            file = path;
            if (callBack != null) JavaDispatch.CallPeer(callBack, "OnOpen", "()V");
            return true;
        }

        public void Close()
        {
            if (file == null) return;
            file = null;
            if (callBack != null) JavaDispatch.CallPeer(callBack, "OnClose", "()V");
        }

        public void SetCallBack(object callBack) => this.callBack = callBack;

        /// <summary>Sends count bytes from offset to the device; -1 when it is not open.</summary>
        public int Write(byte[] buffer, int offset, int count)
        {
            if (file == null) return -1;
            using (var s = new FileStream(file, FileMode.Append, FileAccess.Write)) s.Write(buffer, offset, count);
            return count;
        }

        protected static bool ValidMac(string address)
            => address != null && Regex.IsMatch(address, "^[0-9A-Fa-f]{2}(:[0-9A-Fa-f]{2}){5}$") && Android.Bluetooth.BluetoothAdapter.DefaultAdapter != null;
    }

    /// <summary>Classic Bluetooth (SPP): any valid address of a device with Bluetooth connects.</summary>
    [JavaClass("com/tornerio/io/BTPrinting")]
    public class BTPrinting : IO
    {
        public bool Open(string BTAddress) => ValidMac(BTAddress) && OpenFile("bluetooth", BTAddress.ToUpperInvariant());

        /// <summary>Waits for the printer to connect; the stand-in's device connects at once, so a valid address opens.</summary>
        public bool Listen(string BTAddress, int timeout) => timeout >= 0 && Open(BTAddress);
    }

    [JavaClass("com/tornerio/io/BLEPrinting")]
    public class BLEPrinting : IO
    {
        public bool Open(string BTAddress) => ValidMac(BTAddress) && OpenFile("ble", BTAddress.ToUpperInvariant());
    }

    /// <summary>USB: a device the manager lists (by name) opens; control transfers carry no print data.</summary>
    [JavaClass("com/tornerio/io/USBPrinting")]
    public class USBPrinting : IO
    {
        public bool Open(Android.Hardware.Usb.UsbManager manager, Android.Hardware.Usb.UsbDevice device)
            => manager != null && device != null && manager.DeviceList.ContainsKey(device.DeviceName) && OpenFile("usb", device.DeviceName);

        /// <summary>A control transfer: -1 when closed; an OUT request is accepted whole; an IN request reads nothing (the
        /// stand-in device has no status to report).</summary>
        public int Ctl(int requestType, int request, int value, int index, byte[] buffer, int length, int timeout)
        {
            if (!IsOpened()) return -1;
            if (buffer != null && (length < 0 || length > buffer.Length)) throw new Java.Lang.IllegalArgumentException("length " + length);
            return (requestType & 0x80) == 0 ? length : 0;
        }
    }

    /// <summary>A label page: PageBegin starts it, the Draw calls add commands, PageEnd closes it and PagePrint sends it
    /// to the IO num times. A command is sent as the line "NAME a,b,...[,n]" followed, when it carries data, by its n
    /// bytes and a line end.</summary>
    [JavaClass("com/tornerio/io/Label1")]
    public class Label1
    {
        public IO IO;
        List<(string name, int[] args, byte[] data)> page;
        bool ended;

        public void Set(IO io) => IO = io;

        void Add(string name, byte[] data, params int[] args)
        {
            if (page == null || ended) throw new Java.Lang.IllegalStateException(name + " outside a page: call PageBegin first");
            page.Add((name, args, data == null ? null : (byte[])data.Clone()));
        }

        public void PageBegin(int startx, int starty, int width, int height, int rotate)
        {
            if (width <= 0 || height <= 0) throw new Java.Lang.IllegalArgumentException("page size " + width + "x" + height);
            page = new List<(string, int[], byte[])>();
            ended = false;
            page.Add(("PAGE", new[] { startx, starty, width, height, rotate }, null));
        }

        public void DrawPlainText(int startx, int starty, int font, int style, byte[] str) => Add("TEXT", str, startx, starty, font, style);
        public void DrawBarcode(int startx, int starty, int type, int height, int unitwidth, int rotate, byte[] str) => Add("BARCODE", str, startx, starty, type, height, unitwidth, rotate);
        public void DrawQRCode(int startx, int starty, int version, int ecc, int unitwidth, int rotate, byte[] str) => Add("QRCODE", str, startx, starty, version, ecc, unitwidth, rotate);
        public void DrawPDF417(int startx, int starty, int colnum, int lwratio, int ecc, int unitwidth, int rotate, byte[] str) => Add("PDF417", str, startx, starty, colnum, lwratio, ecc, unitwidth, rotate);
        public void DrawBitmap(int startx, int starty, int width, int height, int style, byte[] pdata) => Add("BITMAP", pdata, startx, starty, width, height, style);
        public void DrawLine(int startx, int starty, int endx, int endy, int width, int color) => Add("LINE", null, startx, starty, endx, endy, width, color);
        public void DrawBox(int left, int top, int right, int bottom, int borderwidth, int bordercolor) => Add("BOX", null, left, top, right, bottom, borderwidth, bordercolor);
        public void DrawRectangel(int left, int top, int right, int bottom, int color) => Add("RECT", null, left, top, right, bottom, color);

        public void PageEnd()
        {
            if (page == null) throw new Java.Lang.IllegalStateException("PageEnd without PageBegin");
            ended = true;
        }

        public void PagePrint(int num)
        {
            if (page == null) throw new Java.Lang.IllegalStateException("PagePrint without a page");
            if (IO == null) throw new Java.Lang.NullPointerException("Label1 has no IO: call Set first");
            var bytes = new MemoryStream();
            foreach (var (name, args, data) in page)
            {
                var line = name + " " + string.Join(",", args) + (data == null ? "" : "," + data.Length) + "\n";
                bytes.Write(Encoding.ASCII.GetBytes(line));
                if (data != null) { bytes.Write(data); bytes.WriteByte((byte)'\n'); }
            }
            bytes.Write(Encoding.ASCII.GetBytes("PRINT 1\n"));
            var one = bytes.ToArray();
            for (int i = 0; i < num; i++)
                if (IO.Write(one, 0, one.Length) < 0) throw new Java.IO.IOException("IO is not open");
        }
    }
}
