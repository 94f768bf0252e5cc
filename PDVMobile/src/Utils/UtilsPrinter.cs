/*
 * Thin ESC/POS writer over the static BluetoothService in mService, which must be connected
 * elsewhere before use. It sends raw bytes or text lines, each followed by a line feed, and sets
 * alignment around a single line. It draws separators whose width follows modeloImpressao, and
 * renders QR codes either as a bitmap or through the printer's barcode command. Only the two basic
 * Send overloads check State 3 and show a toast when not connected. The separator, QR, newline and
 * alignment writes write directly.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Widget;
using Com.Sellevoprinter.Sdk;
using Java.IO;
using Java.Lang;
using Java.Util.Concurrent;
using System.Collections.Generic;
using System.Linq;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace PDVMobile.Utils
{
    public class UtilsPrinter
    {
        /// <summary>
        /// These values match the ESC/POS align argument written into Command.ESCAlign[2].
        /// </summary>
        public const int ALIGN_LEFT = 0;
        public const int ALIGN_CENTER = 1;
        public const int ALIGN_RIGHT = 2;
        /// <summary>
        /// 0 selects 42-character separators; any other value selects 32. PrinterThermalBluetooh
        /// sets it from preferences.
        /// </summary>
        public int modeloImpressao = 0;
        public static BluetoothService mService = null;
        private Context activity;

        public UtilsPrinter(Context activity)
        {
            this.activity = activity;
        }

        public void Send(IList<byte> data)
        {
            // When not connected, a toast is shown and nothing is written. When connected, null
            // data returns silently, and anything else is followed by Command.Lf.
            if (mService.State != 3)
            {
                Toast.MakeText(activity, "Não conectado.", ToastLength.Long).Show();
                return;
            }
            if (data == null)
            {
                return;
            }
            byte[] bs = data.ToArray<byte>();

            mService.Write(bs);
            mService.Write(Command.Lf.ToArray<byte>());
        }

        public void Send(string data)
        {
            if (mService.State != 3)
            {
                Toast.MakeText(activity, "Não conectado.", ToastLength.Long).Show();
                return;
            }
            // An empty string writes nothing, not even the line feed.
            if (data.Length > 0)
            {
                try
                {
                    // Text is encoded as UTF-8 through ToBytes(string, string) and then terminated
                    // with a line feed.
                    mService.Write(data.ToBytes("UTF-8"));
                    mService.Write(Command.Lf.ToArray<byte>());
                }
                catch (UnsupportedEncodingException e)
                {
                    e.PrintStackTrace();
                }
            }
        }

        public void Send(string data, int aling)
        {

            // Command.ESCAlign is a shared array whose third byte is overwritten here. Unknown
            // values fall back to left alignment.
            switch (aling)
            {
                case ALIGN_CENTER:
                    Command.ESCAlign[2] = 0x01;
                    mService.Write(Command.ESCAlign.ToArray<byte>());
                    break;
                case ALIGN_LEFT:
                    Command.ESCAlign[2] = 0x00;
                    mService.Write(Command.ESCAlign.ToArray<byte>());
                    break;
                case ALIGN_RIGHT:
                    Command.ESCAlign[2] = 0x02;
                    mService.Write(Command.ESCAlign.ToArray<byte>());
                    break;

                default:
                    Command.ESCAlign[2] = 0x00;
                    mService.Write(Command.ESCAlign.ToArray<byte>());
                    break;
            }

            // This goes through Send(string), so the connection check and empty-string rule apply
            // only to the text, not to the alignment bytes already written.
            Send(data);

            // Alignment is set back to left so following lines print left-aligned.
            Command.ESCAlign[2] = 0x00;
            mService.Write(Command.ESCAlign.ToArray<byte>());
        }

        public void linhaPontilhada()
        {
            byte[] dados;
            // Example: model 1 writes 32 '=' and model 0 writes 42, matching the font chosen
            // before printing. Each separator ends with its own "\n".
            if (modeloImpressao != 0)
            {
                dados = "================================\n".ToBytes("GBK");
            }
            else
            {

                dados = "==========================================\n".ToBytes("GBK");
            }

            mService.Write(dados);
        }

        public void createImgQrCode(string text)
        {
            try
            {
                int QR_WIDTH = 350, QR_HEIGHT = 350;
                int mColorBlack = Color.Black;
                int mColorWrite = Color.White;

                QRCodeWriter writer = new QRCodeWriter();
                if ((text == null || "".Equals(text) || text.Length < 1))
                {
                    Toast.MakeText(activity, "Qrcode vazio", ToastLength.Long).Show();
                    return;
                }
                // This first matrix is only used to log its size; the printed bitmap comes from
                // the second encode with the UTF-8 hint.
                BitMatrix martrix = writer.encode(text, BarcodeFormat.QR_CODE, QR_WIDTH,
                        QR_HEIGHT);

                Log.Info("teste", "w:" + martrix.Width.ToString() + "h:" + martrix.Height.ToString());

                IDictionary<EncodeHintType, object>
                        hints = new Dictionary<EncodeHintType, object>();

                hints.Add(EncodeHintType.CHARACTER_SET, "utf-8");
                BitMatrix bitMatrix = new QRCodeWriter().encode(text,
                        BarcodeFormat.QR_CODE, QR_WIDTH, QR_HEIGHT, hints);
                // Pixels are row-major. Example: x 10, y 2 goes to index 2*350+10 = 710, black
                // where the matrix bit is set and white otherwise.
                int[] pixels = new int[QR_WIDTH * QR_HEIGHT];
                for (int y = 0; y < QR_HEIGHT; y++)
                {
                    for (int x = 0; x < QR_WIDTH; x++)
                    {
                        if (bitMatrix[x, y])
                        {
                            pixels[y * QR_WIDTH + x] = mColorBlack;
                        }
                        else
                        {
                            pixels[y * QR_WIDTH + x] = mColorWrite;
                        }
                    }
                }

                var bitmap = Bitmap.CreateBitmap(QR_WIDTH, QR_HEIGHT, Bitmap.Config.Argb8888);
                bitmap.SetPixels(pixels, 0, QR_WIDTH, 0, 0, QR_WIDTH, QR_HEIGHT);

                // The ARGB bitmap is converted into printer image bytes by
                // PrintPicture.POS_PrintBMP and written in one call.
                byte[] img = PrintPicture.POS_PrintBMP(bitmap, 384, 0);
                mService.Write(img);

            }
            catch (System.Exception exception)
            {
                // Encoding or printing failures are only logged; nothing is shown to the user.
                Log.Info("teste", exception.Message);
            }
        }

        public void printNewLine()
        {
            // Sends a single line feed through PrinterCommand.POS_Print_Text with the EUC-KR
            // charset.
            mService.Write(PrinterCommand.POS_Print_Text("\n", "EUC-KR", 0, 1, 1, 0));
        }

        internal void printQrCoder(string text)
        {
            // Alignment is set to center and stays centered after this call, since no reset
            // follows.
            Command.ESCAlign[2] = 0x01;
            mService.Write(Command.ESCAlign.ToArray<byte>());
            byte[] cmd = PrinterCommand.GetBarCommand(text, 0, 3, 6);
            mService.Write(cmd);
        }
    }
}
