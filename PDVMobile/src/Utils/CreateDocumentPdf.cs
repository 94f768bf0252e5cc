/*
 * Renders an order into a PDF inside the app's external files folder and returns the file's full
 * path. One overload lays out a view to fill a single page the size of the display, and the other
 * draws each bitmap onto its own page sized to that bitmap. Both overloads stop on Android
 * versions below API 19, where PdfDocument is unavailable. Both name the file after the ERP order
 * code when it is positive and after the local code otherwise, so calling again for the same order
 * writes to the same path.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ForcaDeVendas.Dominio.PDVMobile.Models;

using Java.IO;

using Android.OS;
using Android.Graphics;
using Android.Views;
using Android.Content;
using Android.Graphics.Pdf;
using Android.Util;

using File = Java.IO.File;
using Path = System.IO.Path;

namespace PDVMobile.Utils
{
    public class CreateDocumentPdf
    {
        /// <summary>
        /// Produces a one-page PDF whose page matches the display in pixels: a 1080x2340 display
        /// gives one 1080x2340 page with the view stretched to fill it.
        /// </summary>
        public static string CreatPdf(Context context, View view, Pedido pedido)
        {
            // The toast tells the user, and the exception stops the caller, which has to catch it.
            if ((int)Build.VERSION.SdkInt < 19)
            {
                ToastAlert.Infor(context, "Versão do seu smartphone não suportada.");
                throw new Exception("Versão do seu smartphone não suportada.");
            }

            // GetExternalFilesDir(null) is app-specific external storage, and the subfolder is
            // created on first use.
            String localDir = context.GetExternalFilesDir(null).AbsolutePath;
            var nameFolder = (new File($"{localDir}", $"Sellevo/PdvErpMobile/")).ToString();
            if (!Directory.Exists(nameFolder))
            {
                Directory.CreateDirectory(nameFolder);
            }

            FileInfo file = null;
            // For example, codigoPedidoErp 0 and codigo 57 gives "Pedido Nº: 57.pdf", while
            // codigoPedidoErp 812 gives "Pedido Nº: 812.pdf".
            if(pedido.codigoPedidoErp > 0)
            {
                file = new FileInfo(Path.Combine(nameFolder, $"Pedido Nº: {pedido.codigoPedidoErp}.pdf"));
            }
            else
            {
                file = new FileInfo(Path.Combine(nameFolder, $"Pedido Nº: {pedido.codigo}.pdf"));
            }

            // The metrics are filled in only when the context is an Activity, so the page size
            // depends on the caller passing one.
            DisplayMetrics displaymetrics = new DisplayMetrics();
            (context as Android.App.Activity)?.WindowManager.DefaultDisplay.GetMetrics(displaymetrics);
            var height = displaymetrics.HeightPixels;
            var width = displaymetrics.WidthPixels;
            int convertHighet = height;
            int convertWidth = width;

            PdfDocument document = new PdfDocument();

            PdfDocument.PageInfo pageInfo = new PdfDocument.PageInfo.Builder(convertWidth, convertHighet, 1).Create();
            PdfDocument.Page page = document.StartPage(pageInfo);

            // Exactly specs force the view to the page size whatever its own layout parameters.
            // Layout then places it at the origin so that Draw paints the whole view onto the page
            // canvas.
            int measuredWidth = View.MeasureSpec.MakeMeasureSpec(page.Canvas.Width, MeasureSpecMode.Exactly);
            int measuredHeight = View.MeasureSpec.MakeMeasureSpec(page.Canvas.Height, MeasureSpecMode.Exactly);

            view.Measure(measuredWidth, measuredHeight);
            view.Layout(0, 0, page.Canvas.Width, page.Canvas.Height);
            view.Draw(page.Canvas);

            // The page must be finished before WriteTo, or it is not part of the output.
            document.FinishPage(page);

            try
            {
                var dir = new File(file.DirectoryName);
                MemoryStream stream = new MemoryStream();
                // The document is serialized into memory and written as one byte array.
                // FileOutputStream without append truncates any earlier file at that path.
                document.WriteTo(stream);
                byte[] bitmapdata = stream.ToArray();
                FileOutputStream fileOuputStream = new FileOutputStream(file.FullName);
                fileOuputStream.Write(bitmapdata);

                return file.FullName;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Makes one page per bitmap, in list order: an 800x1200 bitmap becomes an 800x1200 page
        /// with the bitmap drawn at its top-left corner.
        /// </summary>
        public static string CreatPdf(Context context, List<Bitmap> bitmaps, Pedido pedido)
        {
            if ((int)Build.VERSION.SdkInt < 19)
            {
                ToastAlert.Infor(context, "Versão do seu smartphone não suportada.");
                throw new Exception("Versão do seu smartphone não suportada.");
            }

            String localDir = context.GetExternalFilesDir(null).AbsolutePath;
            var nameFolder = (new File($"{localDir}", $"Sellevo/PdvErpMobile/")).ToString();
            if (!Directory.Exists(nameFolder))
            {
                Directory.CreateDirectory(nameFolder);
            }

            FileInfo file = null;
            if (pedido.codigoPedidoErp > 0)
            {
                file = new FileInfo(Path.Combine(nameFolder, $"Pedido Nº: {pedido.codigoPedidoErp}.pdf"));
            }
            else
            {
                file = new FileInfo(Path.Combine(nameFolder, $"Pedido Nº: {pedido.codigo}.pdf"));
            }

            

            // An empty list reuses a PDF already generated for this order. An empty list with no
            // existing file goes on and writes a document with no pages.
            if(bitmaps.Count == 0 && file.Exists)
            {
                return file.FullName;
            }

            PdfDocument document = new PdfDocument();


            for (int i = 0; i < bitmaps.Count; i++)
            {
                float height = bitmaps[i].Height;
                float width = bitmaps[i].Width;

                int convertHighet = (int)height;
                int convertWidth = (int)width;

                // Page numbers here start at 0, unlike the single-page overload, which uses 1.
                PdfDocument.PageInfo pageInfo = new PdfDocument.PageInfo.Builder(convertWidth, convertHighet, i).Create();
                PdfDocument.Page page = document.StartPage(pageInfo);
                Canvas canvas = page.Canvas;
                canvas.DrawBitmap(bitmaps[i], 0, 0, null);
                document.FinishPage(page);
            }

            try
            {
                var dir = new File(file.DirectoryName);
                MemoryStream stream = new MemoryStream();
                document.WriteTo(stream);
                byte[] bitmapdata = stream.ToArray();
                FileOutputStream fileOuputStream = new FileOutputStream(file.FullName);
                fileOuputStream.Write(bitmapdata);

                return file.FullName;
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
    }
}
