// Stand-in for Android.Graphics.Bitmap (Mono.Android): an ARGB pixel buffer that can be scaled, recycled and
// compressed to a real PNG.
using System;
using System.IO;
using System.IO.Compression;
using Android.Runtime;

namespace Android.Graphics
{
    [Register("android/graphics/Bitmap", DoNotGenerateAcw = true)]
    public sealed class Bitmap : Java.Lang.Object
    {
        public sealed class Config : Java.Lang.Object
        {
            public static readonly Config Argb8888 = new Config("ARGB_8888"), Rgb565 = new Config("RGB_565");
            readonly string name;
            Config(string name) { this.name = name; }
            public override string ToString() => name;
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            public static readonly CompressFormat Png = new CompressFormat("PNG"), Jpeg = new CompressFormat("JPEG");
            readonly string name;
            CompressFormat(string name) { this.name = name; }
            public override string ToString() => name;
        }

        int[] pixels;
        public int Width { get; }
        public int Height { get; }
        readonly Config config;
        public bool IsRecycled { get; private set; }

        Bitmap(int width, int height, Config config)
        {
            if (width <= 0 || height <= 0) throw new ArgumentException("width and height must be > 0");
            // Pixels are always kept as 32-bit ARGB, even for Rgb565, which on Android keeps 16
            // bits per pixel and no alpha.
            Width = width; Height = height; this.config = config; pixels = new int[width * height];
        }

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height, config ?? Config.Argb8888);

        /// <summary>Nearest-neighbour scaling (the filter flag only smooths on a device).</summary>
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            src.CheckAlive();
            var b = new Bitmap(dstWidth, dstHeight, src.config);
            for (int y = 0; y < dstHeight; y++)
            {
                int sy = (int)((long)y * src.Height / dstHeight);
                for (int x = 0; x < dstWidth; x++) b.pixels[y * dstWidth + x] = src.pixels[sy * src.Width + (int)((long)x * src.Width / dstWidth)];
            }
            return b;
        }

        void CheckAlive() { if (IsRecycled) throw new InvalidOperationException("Can't use a recycled bitmap"); }

        /// <summary>
        /// Only the array bounds are checked, so an x past the width reads the next row's pixel;
        /// Android throws IllegalArgumentException for any x or y outside the bitmap.
        /// </summary>
        public int GetPixel(int x, int y) { CheckAlive(); return pixels[y * Width + x]; }
        public void SetPixel(int x, int y, int color) { CheckAlive(); pixels[y * Width + x] = color; }

        public void SetPixels(int[] src, int offset, int stride, int x, int y, int width, int height)
        {
            CheckAlive();
            // Only the target rectangle is checked; the stride and the source array are not,
            // whereas Android throws when the absolute stride is smaller than width or the source
            // is too short.
            if (x < 0 || y < 0 || x + width > Width || y + height > Height) throw new ArgumentOutOfRangeException(nameof(x));
            for (int r = 0; r < height; r++) Array.Copy(src, offset + r * stride, pixels, (y + r) * Width + x, width);
        }

        public void EraseColor(int color) { CheckAlive(); Array.Fill(pixels, color); }

        public void Recycle() { IsRecycled = true; pixels = null; }

        /// <summary>Writes the bitmap as PNG (RGBA, 8 bits); the quality is ignored for PNG, as on Android.</summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            CheckAlive();
            // JPEG throws here, while Android compresses it.
            if (format != CompressFormat.Png) throw new NotSupportedException("only PNG is written by this stand-in");
            var raw = new byte[(Width * 4 + 1) * Height];
            int k = 0;
            for (int y = 0; y < Height; y++)
            {
                raw[k++] = 0;
                for (int x = 0; x < Width; x++)
                {
                    int c = pixels[y * Width + x];
                    raw[k++] = (byte)(c >> 16); raw[k++] = (byte)(c >> 8); raw[k++] = (byte)c; raw[k++] = (byte)(c >> 24);
                }
            }
            stream.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new byte[13];
            BE(ihdr, 0, Width); BE(ihdr, 4, Height); ihdr[8] = 8; ihdr[9] = 6;
            Chunk(stream, "IHDR", ihdr);
            Chunk(stream, "IDAT", Deflate(raw));
            Chunk(stream, "IEND", Array.Empty<byte>());
            return true;
        }

        internal static byte[] Deflate(byte[] data)
        {
            var ms = new MemoryStream();
            using (var z = new ZLibStream(ms, CompressionLevel.Fastest, true)) z.Write(data);
            return ms.ToArray();
        }

        static void BE(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static uint[] crcTable;
        static void Chunk(Stream s, string type, byte[] data)
        {
            if (crcTable == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++) { uint c = n; for (int i = 0; i < 8; i++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; t[n] = c; }
                crcTable = t;
            }
            var head = new byte[8];
            BE(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8; i++) crc = crcTable[(crc ^ head[i]) & 0xFF] ^ (crc >> 8);
            foreach (var b in data) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            crc ^= 0xFFFFFFFF;
            var tail = new byte[4];
            BE(tail, 0, unchecked((int)crc));
            s.Write(head); s.Write(data); s.Write(tail);
        }
    }
}
