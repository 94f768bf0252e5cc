// Stand-in for Android.Graphics.Point, Rect and Paint (Mono.Android): plain geometry and the paint's colour and text size.
using System;
using Android.Runtime;

namespace Android.Graphics
{
    [Register("android/graphics/Point", DoNotGenerateAcw = true)]
    public class Point : Java.Lang.Object
    {
        public int X, Y;
        public Point() { }
        public Point(int x, int y) { X = x; Y = y; }
        protected Point(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public override bool Equals(object obj) => obj is Point p && p.X == X && p.Y == Y;
        public override int GetHashCode() => X * 31 + Y;
        public override string ToString() => $"Point({X}, {Y})";
    }

    /// <summary>
    /// This Rect does not override Equals, so two rects with the same sides compare unequal, unlike
    /// Android's Rect, which compares its four sides.
    /// </summary>
    [Register("android/graphics/Rect", DoNotGenerateAcw = true)]
    public class Rect : Java.Lang.Object
    {
        public int Left, Top, Right, Bottom;
        public Rect() { }
        public Rect(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        protected Rect(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public int Width() => Right - Left;
        public int Height() => Bottom - Top;
        public override string ToString() => $"Rect({Left}, {Top} - {Right}, {Bottom})";
    }

    [Register("android/graphics/Paint", DoNotGenerateAcw = true)]
    public class Paint : Java.Lang.Object
    {
        public Paint() { }
        public Color Color { get; set; } = Color.Black;
        public float TextSize { get; set; } = 12f;
        public bool AntiAlias { get; set; }
    }
}
