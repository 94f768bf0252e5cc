/*
 * Lets the user pick a paired Bluetooth device from a list and connects the shared printer service
 * to it, reporting progress through a progress dialog and toasts. Show builds the rows from the
 * adapter's bonded devices via getBoundedPrinters, creates a new BluetoothService with an
 * MHandler, and wires each row click to connect by MAC address. MHandler reacts to each message by
 * its Arg1, deciding whether to close the progress dialog, the picker, or neither. The context,
 * list view, rows and handler are static fields, so each new instance overwrites the values that
 * the handler and click code read.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using Com.Sellevoprinter.Sdk;
using ZXing.Common;
using Org.Json;
using PDVMobile.Utils;

namespace PDVMobile.AlertDialogs
{
    public class DialogConectBluetooh
    {
        private AlertDialog alertDialog;
        /// <summary>
        /// Static, so each constructor call replaces it; MHandler takes its toast context from
        /// here.
        /// </summary>
        private static Context activity;
        private ProgressDialog dialog;
        /// <summary>
        /// ICON, PRINTERNAME and PRINTERMAC are the map keys used both when filling each row and
        /// when binding the row to the item layout, so a renamed key must match in both places.
        /// </summary>
        public static string ICON = "ICON";
        public static string PRINTERNAME = "PRINTERNAME";
        public static string PRINTERMAC = "PRINTERMAC";
        private static ListView listView;
        /// <summary>
        /// Row maps in list order; the click handler indexes this list by the clicked position.
        /// </summary>
        private static List<IDictionary<String, Object>> boundedPrinters;
        private static Handler mHandler = null;

        public DialogConectBluetooh(Context ac)
        {
            activity = ac;
        }

        public void Show()
        {
            var layoutInflater = LayoutInflater.From(activity);
            var alertDialog = new AlertDialog.Builder(activity);
            dialog = new ProgressDialog(activity);
            alertDialog.SetTitle("Selecione um Bluetooth de impressora");
            alertDialog.SetCancelable(false);

            // Rebuilt on every Show; with no Bluetooth adapter or no bonded devices the picker is
            // empty.
            boundedPrinters = getBoundedPrinters();

            var view = layoutInflater.Inflate(Resource.Layout.listview_dialog, null);
            listView = view.FindViewById<ListView>(Resource.Id.simpleListView);

            // The from-keys and to-ids pair by position: ICON to iconPrinter, PRINTERNAME to
            // printerName, PRINTERMAC to printerMac.
            SimpleAdapter arrayAdapter = new SimpleAdapter(activity, boundedPrinters, Resource.Layout.listview_dialog_item_printer,
                new[] { ICON, PRINTERNAME, PRINTERMAC },
                new[] { Resource.Id.iconPrinter, Resource.Id.printerName, Resource.Id.printerMac });

            listView.Adapter = arrayAdapter;

            listView.ItemClick += (sender, e) =>
            {
                try
                {
                    // Finds the PRINTERMAC entry in the clicked row's map; if the key were absent,
                    // SingleOrDefault returns a default pair and the cast value is null.
                    var mac = (string)boundedPrinters[e.Position].Where(r => r.Key == DialogConectBluetooh.PRINTERMAC).SingleOrDefault().Value;
                    dialog.SetMessage("Conectando ao device " + mac);
                    dialog.Indeterminate = true;
                    dialog.Show();
                    var mBluetoothAdapter = BluetoothAdapter.DefaultAdapter;
                    // A malformed address skips the connect call, and the progress dialog stays
                    // open.
                    if (BluetoothAdapter.CheckBluetoothAddress(mac))
                    {
                        var device = mBluetoothAdapter.GetRemoteDevice(mac);
                        // mService is assigned later in Show, but clicks can only arrive after the
                        // dialog is shown, so it is set by then.
                        UtilsPrinter.mService.Connect(device);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    // Cancelling the progress dialog on failure keeps it from spinning with no
                    // connection attempt behind it.
                    dialog.Cancel();
                }
            };

            // The handler keeps this instance so it can close this instance's progress dialog and
            // picker; the new service replaces any earlier one in UtilsPrinter.mService.
            mHandler = new MHandler(this);
            UtilsPrinter.mService = new BluetoothService(activity, mHandler);
            alertDialog.SetView(view);
            alertDialog.SetNegativeButton("Cancelar", (senderAlert, args) =>
            {
                return;
            });

            // Stores the shown dialog in the field, so MHandler can dismiss it after a successful
            // connection.
            this.alertDialog = alertDialog.Show();
        }

        /// <summary>
        /// Builds one map per bonded device with an icon value, the device name and its address. It
        /// returns an empty list when there is no default adapter, as on a device without
        /// Bluetooth.
        /// </summary>
        private List<IDictionary<String, Object>> getBoundedPrinters()
        {
            List<IDictionary<String, Object>> data = new List<IDictionary<string, object>>();
            var mBluetoothAdapter = BluetoothAdapter.DefaultAdapter;

            if (mBluetoothAdapter == null)
            {
                return data;
            }
            List<BluetoothDevice> devices = mBluetoothAdapter.BondedDevices.ToList();

            foreach (var device in devices)
            {
                var pair = new JavaDictionary<String, Object>();
                pair.Add(DialogConectBluetooh.ICON, 17301632);
                pair.Add(DialogConectBluetooh.PRINTERNAME, device.Name);
                pair.Add(DialogConectBluetooh.PRINTERMAC, device.Address);
                data.Add(pair);
            }

            return data;
        }

        /// <summary>
        /// A Handler created with no looper argument, so it handles messages on the looper of the
        /// thread that runs Show.
        /// </summary>
        private class MHandler : Handler
        {
            public MHandler(DialogConectBluetooh dialogConectBluetooh)
            {
                this.dialogConectBluetooh = dialogConectBluetooh;
            }

            DialogConectBluetooh dialogConectBluetooh;

            public override void HandleMessage(Message msg)
            {
                DialogConectBluetooh _this = this.dialogConectBluetooh;
                // Only Arg1 is examined; What and the message's other fields are ignored.
                int result = msg.Arg1;

                switch (result)
                {
                    // Arg1 3 shows "Conectado" and closes both the progress dialog and the picker.
                    case 3:
                        {
                            Toast.MakeText(DialogConectBluetooh.activity, "Conectado", ToastLength.Short).Show();
                            Android.Util.Log.Verbose("ConnectBTMacActivity", "Connect Result: " + result);
                            _this.dialog.Cancel();
                            _this.alertDialog.Dismiss();
                            break;
                        }
                    // Arg1 2 only shows a toast and leaves both dialogs open.
                    case 2:
                        {
                            Toast.MakeText(DialogConectBluetooh.activity, "Conectando...", ToastLength.Short).Show();
                            Android.Util.Log.Verbose("ConnectBTMacActivity", "Connect Result: " + result);
                            break;
                        }
                    // Arg1 0 and 1 close the progress dialog but keep the picker open, so another
                    // device can be tried.
                    case 0:
                    case 1:
                        {
                            Toast.MakeText(DialogConectBluetooh.activity, "Não conectado", ToastLength.Short).Show();
                            Android.Util.Log.Verbose("ConnectBTMacActivity", "Connect Result: " + result);
                            _this.dialog.Cancel();
                            break;
                        }
                    // Any other value is only logged.
                    default:
                        {
                            Android.Util.Log.Verbose("ConnectBTMacActivity", "Connect Result Default: " + result);
                            break;
                        }
                }
            }
        }
    }
}
