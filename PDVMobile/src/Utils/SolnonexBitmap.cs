using Net.Dortatec.MediaPicker;

namespace PDVMobile.Utils
{
    /// <summary>The picker's file work, done by the media picker library (003).</summary>
    public static class SolnonexBitmap
    {
        /// <summary>Writes the image to destFile, compressed to the quality (20..100) and scaled to the minimum size.</summary>
        public static void CompressAndRotateIfNeeded(Java.IO.File sourceFile, Java.IO.File destFile, int quality, int minWidth, int minHeight)
        {
            Utility.CompressAndRotateIfNeeded(sourceFile, destFile, quality == 0 ? 100 : quality, minWidth, minHeight);
        }

        /// <summary>Copies a file (or a folder with its contents) as it is.</summary>
        public static void CopyDirectory(Java.IO.File sourceFile, Java.IO.File destFile)
        {
            FileProcessing.CopyDirectory(sourceFile, destFile);
        }

        /// <summary>The text as a QR code image (PNG) for a PDF page, width x height dots.</summary>
        public static iText.Layout.Element.Image CreateImgITextQrCode(Android.Content.Context context, string text, int width, int height)
        {
            var matriz = new ZXing.QrCode.QRCodeWriter().encode(text, ZXing.BarcodeFormat.QR_CODE, width, height);
            var bitmap = Android.Graphics.Bitmap.CreateBitmap(width, height, Android.Graphics.Bitmap.Config.Argb8888);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    bitmap.SetPixel(x, y, matriz[x, y] ? Android.Graphics.Color.Black : Android.Graphics.Color.White);
            using (var png = new System.IO.MemoryStream())
            {
                bitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, png);
                return new iText.Layout.Element.Image(iText.IO.Image.ImageDataFactory.Create(png.ToArray()));
            }
        }
    }
}
