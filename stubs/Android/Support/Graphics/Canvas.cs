// Stand-in for Android.Graphics.Canvas (Mono.Android): draws into a Bitmap's pixels (bitmaps, colours, rectangles)
// and keeps every drawing as a command (text included), so a PDF page can be written from what was drawn.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Graphics
{
    [Register("android/graphics/Canvas", DoNotGenerateAcw = true)]
    public class Canvas : Java.Lang.Object
    {
        /// <summary>One drawing, in the canvas's coordinates (translation applied).</summary>
        public sealed class Op
        {
            public string Kind;          // "bitmap", "rect", "text"
            public float X, Y, X2, Y2;   // bitmap/text: X,Y; rect: X,Y,X2,Y2
            public Bitmap Bitmap;
            public string Text;
            public int Color;
            public float TextSize;
        }

        readonly Bitmap bitmap;
        readonly int width, height;
        readonly List<Op> ops = new List<Op>();
        readonly Stack<(float, float)> saved = new Stack<(float, float)>();
        float dx, dy;

        public Canvas() { }
        public Canvas(Bitmap bitmap) { this.bitmap = bitmap; width = bitmap.Width; height = bitmap.Height; }
        internal Canvas(int width, int height) { this.width = width; this.height = height; }

        public int Width => width;
        public int Height => height;
        public IReadOnlyList<Op> Ops => ops;

        public int Save() { saved.Push((dx, dy)); return saved.Count; }
        /// <summary>
        /// An empty stack is ignored here, whereas Android's restore throws IllegalStateException
        /// on underflow.
        /// </summary>
        public void Restore() { if (saved.Count > 0) (dx, dy) = saved.Pop(); }
        public void Translate(float x, float y) { dx += x; dy += y; }

        public void DrawBitmap(Bitmap src, float left, float top, Paint paint)
        {
            if (src == null) throw new ArgumentNullException(nameof(src));
            float x = left + dx, y = top + dy;
            ops.Add(new Op { Kind = "bitmap", X = x, Y = y, Bitmap = src });
            if (bitmap == null || ReferenceEquals(src, bitmap)) return;
            // The paint is ignored, so its alpha does not fade the bitmap as it would on Android.
            for (int sy = 0; sy < src.Height; sy++)
            {
                int ty = (int)y + sy;
                if (ty < 0 || ty >= bitmap.Height) continue;
                for (int sx = 0; sx < src.Width; sx++)
                {
                    int tx = (int)x + sx;
                    if (tx >= 0 && tx < bitmap.Width) Blend(tx, ty, src.GetPixel(sx, sy));
                }
            }
        }

        public void DrawColor(Color color) => DrawRect(-dx, -dy, width - dx, height - dy, new Paint { Color = color });

        public void DrawRect(float left, float top, float right, float bottom, Paint paint)
        {
            float l = left + dx, t = top + dy, r = right + dx, b = bottom + dy;
            ops.Add(new Op { Kind = "rect", X = l, Y = t, X2 = r, Y2 = b, Color = paint.Color });
            if (bitmap == null) return;
            // The rectangle is always filled; the paint's style, so a stroke outline, is not
            // honoured as on Android.
            for (int y = Math.Max(0, (int)t); y < Math.Min(bitmap.Height, (int)b); y++)
                for (int x = Math.Max(0, (int)l); x < Math.Min(bitmap.Width, (int)r); x++) Blend(x, y, paint.Color);
        }

        /// <summary>Kept as a command (a bitmap gets no glyphs: there is no font rasteriser here).</summary>
        public void DrawText(string text, float x, float y, Paint paint)
            => ops.Add(new Op { Kind = "text", X = x + dx, Y = y + dy, Text = text ?? "", Color = paint.Color, TextSize = paint.TextSize });

        void Blend(int x, int y, int c)
        {
            int a = (c >> 24) & 0xFF;
            if (a == 255) { bitmap.SetPixel(x, y, c); return; }
            if (a == 0) return;
            int d = bitmap.GetPixel(x, y), da = (d >> 24) & 0xFF;
            int Mix(int s, int t) => (s * a + t * (255 - a)) / 255;
            int na = a + da * (255 - a) / 255;
            bitmap.SetPixel(x, y, (na << 24) | (Mix((c >> 16) & 0xFF, (d >> 16) & 0xFF) << 16) | (Mix((c >> 8) & 0xFF, (d >> 8) & 0xFF) << 8) | Mix(c & 0xFF, d & 0xFF));
        }
    }
}
