// Opens a Bluetooth printer by address with BTPrinting, prints a label page with Label1, and resolves the
// path of a document uri with FileProcessing. The printer is the file bluetooth/<address>.bin in the
// device's data folder (PDV_DEVICE_DIR, default /tmp/pdvmobile/device).
// Usage: dotnet run --project examples/Bindings [ADDRESS]
using System;
using System.IO;
using System.Text;
using Com.Tornerio.IO;
using Net.Dortatec.MediaPicker;

string address = args.Length > 0 ? args[0] : "00:11:22:AA:BB:CC";
var printer = new BTPrinting();
if (!printer.Open(address))
{
    Console.Error.WriteLine("cannot open the printer " + address);
    return 1;
}

var label = new Label1();
label.Set(printer);
label.PageBegin(0, 0, 384, 240, 0);
label.DrawBox(0, 0, 383, 239, 2, 1);
label.DrawPlainText(16, 16, 24, 0, Encoding.ASCII.GetBytes("Order 42"));
label.DrawBarcode(16, 80, 1, 60, 2, 0, Encoding.ASCII.GetBytes("7891234567895"));
label.PageEnd();
label.PagePrint(1);
printer.Close();

string device = Path.Combine(AndroidStub.Device.DataFolder, "bluetooth", address.Replace(':', '_') + ".bin");
Console.WriteLine($"printed {new FileInfo(device).Length} bytes so far to {device}");

var uri = Android.Net.Uri.Parse("content://com.android.externalstorage.documents/document/primary%3APictures%2Flabel.png");
Console.WriteLine($"{uri} -> {FileProcessing.GetPath(Android.App.Application.Context, uri)}");
return 0;
