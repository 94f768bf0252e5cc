// Stand-in for Android.Graphics.Pdf.PdfDocument (Mono.Android): keeps the pages and what was drawn on their canvases,
// and writes a minimal valid PDF (text in Helvetica, bitmaps as Flate-compressed RGB images, filled rectangles).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Android.Runtime;

namespace Android.Graphics.Pdf
{
    [Register("android/graphics/pdf/PdfDocument", DoNotGenerateAcw = true)]
    public class PdfDocument : Java.Lang.Object
    {
        public sealed class PageInfo : Java.Lang.Object
        {
            public int PageWidth { get; private set; }
            public int PageHeight { get; private set; }
            public int PageNumber { get; private set; }

            public sealed class Builder : Java.Lang.Object
            {
                readonly PageInfo info;
                public Builder(int pageWidth, int pageHeight, int pageNumber)
                {
                    if (pageWidth <= 0 || pageHeight <= 0) throw new ArgumentException("page size must be > 0");
                    if (pageNumber < 0) throw new ArgumentException("pageNumber must be >= 0");
                    info = new PageInfo { PageWidth = pageWidth, PageHeight = pageHeight, PageNumber = pageNumber };
                }
                public PageInfo Create() => info;
            }
        }

        public sealed class Page : Java.Lang.Object
        {
            internal Page(PageInfo info) { Info = info; Canvas = new Canvas(info.PageWidth, info.PageHeight); }
            public Canvas Canvas { get; }
            public PageInfo Info { get; }
        }

        readonly List<Page> pages = new List<Page>();
        Page current;
        bool closed;

        public IList<PageInfo> Pages { get { var l = new List<PageInfo>(); foreach (var p in pages) l.Add(p.Info); return l; } }

        public Page StartPage(PageInfo pageInfo)
        {
            if (closed) throw new InvalidOperationException("document is closed!");
            if (current != null) throw new InvalidOperationException("Previous page not finished!");
            return current = new Page(pageInfo);
        }

        public void FinishPage(Page page)
        {
            // A null page throws InvalidOperationException here, whereas Android throws
            // IllegalArgumentException for null and IllegalStateException for a page that is not
            // the current one.
            if (page == null || page != current) throw new InvalidOperationException("invalid page");
            pages.Add(page); current = null;
        }

        /// <summary>
        /// Close only marks the document closed, whereas Android's close first throws if a page was
        /// started and not finished.
        /// </summary>
        public void Close() { closed = true; }

        public void WriteTo(Stream output)
        {
            if (closed) throw new InvalidOperationException("document is closed!");
            if (current != null) throw new InvalidOperationException("Current page not finished!");
            var objs = new List<byte[]>();            // object n = objs[n-1]
            int Add(byte[] b) { objs.Add(b); return objs.Count; }
            byte[] S(string s) => Encoding.Latin1.GetBytes(s);
            Add(null); Add(null);                      // 1 catalog, 2 pages
            int font = Add(S("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"));
            var kids = new StringBuilder();
            foreach (var page in pages)
            {
                int h = page.Info.PageHeight;
                var content = new StringBuilder();
                var images = new StringBuilder();
                foreach (var op in page.Canvas.Ops)
                {
                    // Only operations of kind rect, text and bitmap reach the PDF and any other
                    // kind is skipped, unlike Android, where the page shows everything drawn on
                    // its canvas.
                    switch (op.Kind)
                    {
                        case "rect":
                            content.Append($"{Rgb(op.Color)} rg {F(op.X)} {F(h - op.Y2)} {F(op.X2 - op.X)} {F(op.Y2 - op.Y)} re f\n");
                            break;
                        case "text":
                            content.Append($"BT /F1 {F(op.TextSize)} Tf {Rgb(op.Color)} rg {F(op.X)} {F(h - op.Y)} Td ({Esc(op.Text)}) Tj ET\n");
                            break;
                        case "bitmap":
                            var bm = op.Bitmap;
                            if (bm.IsRecycled) break;
                            var rgb = new byte[bm.Width * bm.Height * 3];
                            for (int y = 0, k = 0; y < bm.Height; y++)
                                for (int x = 0; x < bm.Width; x++) { int c = bm.GetPixel(x, y); rgb[k++] = (byte)(c >> 16); rgb[k++] = (byte)(c >> 8); rgb[k++] = (byte)c; }
                            var z = Bitmap.Deflate(rgb);
                            int img = Add(Stream(S($"<< /Type /XObject /Subtype /Image /Width {bm.Width} /Height {bm.Height} /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /FlateDecode /Length {z.Length} >>"), z));
                            images.Append($"/Im{img} {img} 0 R ");
                            content.Append($"q {bm.Width} 0 0 {bm.Height} {F(op.X)} {F(h - op.Y - bm.Height)} cm /Im{img} Do Q\n");
                            break;
                    }
                }
                var cs = S(content.ToString());
                int contents = Add(Stream(S($"<< /Length {cs.Length} >>"), cs));
                int pg = Add(S($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {page.Info.PageWidth} {h}] /Contents {contents} 0 R " +
                               $"/Resources << /Font << /F1 {font} 0 R >> /XObject << {images}>> >> >>"));
                kids.Append($"{pg} 0 R ");
            }
            objs[0] = S("<< /Type /Catalog /Pages 2 0 R >>");
            objs[1] = S($"<< /Type /Pages /Kids [{kids}] /Count {pages.Count} >>");

            var ms = new MemoryStream();
            void W(byte[] b) => ms.Write(b, 0, b.Length);
            W(S("%PDF-1.4\n%\u00e2\u00e3\u00cf\u00d3\n"));
            var offsets = new long[objs.Count];
            for (int i = 0; i < objs.Count; i++)
            {
                offsets[i] = ms.Position;
                W(S($"{i + 1} 0 obj\n")); W(objs[i]); W(S("\nendobj\n"));
            }
            long xref = ms.Position;
            var sb = new StringBuilder($"xref\n0 {objs.Count + 1}\n0000000000 65535 f \n");
            foreach (var o in offsets) sb.Append(o.ToString("D10")).Append(" 00000 n \n");
            sb.Append($"trailer\n<< /Size {objs.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            W(S(sb.ToString()));
            ms.Position = 0;
            ms.CopyTo(output);
        }

        static byte[] Stream(byte[] dict, byte[] data)
        {
            var ms = new MemoryStream();
            ms.Write(dict); ms.Write(Encoding.ASCII.GetBytes("\nstream\n")); ms.Write(data); ms.Write(Encoding.ASCII.GetBytes("\nendstream"));
            return ms.ToArray();
        }

        static string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);
        static string Rgb(int c) => $"{F(((c >> 16) & 0xFF) / 255f)} {F(((c >> 8) & 0xFF) / 255f)} {F((c & 0xFF) / 255f)}";
        /// <summary>
        /// Text goes out in Helvetica whatever the paint asked for. Characters above 0xFF become
        /// '?' and line breaks become spaces, whereas Android draws the text with the paint's
        /// typeface.
        /// </summary>
        static string Esc(string s)
        {
            var sb = new StringBuilder();
            foreach (var ch in s)
            {
                if (ch == '\\' || ch == '(' || ch == ')') sb.Append('\\').Append(ch);
                else if (ch == '\n' || ch == '\r') sb.Append(' ');
                else sb.Append(ch <= 0xFF ? ch : '?');
            }
            return sb.ToString();
        }
    }
}
