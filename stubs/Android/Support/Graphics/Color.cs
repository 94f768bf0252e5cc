// Stand-in for Android.Graphics.Color (Mono.Android): an ARGB colour value, convertible to and from Android's int form.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Android.Graphics
{
    public struct Color : IEquatable<Color>
    {
        public byte A, R, G, B;

        public Color(byte r, byte g, byte b) : this(r, g, b, 255) { }
        public Color(byte r, byte g, byte b, byte a) { R = r; G = g; B = b; A = a; }
        public Color(int r, int g, int b) : this((byte)r, (byte)g, (byte)b, 255) { }
        public Color(int argb) { A = (byte)(argb >> 24); R = (byte)(argb >> 16); G = (byte)(argb >> 8); B = (byte)argb; }

        public int ToArgb() => (A << 24) | (R << 16) | (G << 8) | B;

        public static implicit operator int(Color c) => c.ToArgb();
        public static Color FromArgb(int argb) => new Color(argb);

        public static Color Black => new Color(0, 0, 0);
        public static Color White => new Color(255, 255, 255);
        public static Color Transparent => new Color(0);

        static readonly Dictionary<string, int> Names = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            ["black"] = unchecked((int)0xFF000000), ["darkgray"] = unchecked((int)0xFF444444), ["gray"] = unchecked((int)0xFF888888),
            ["lightgray"] = unchecked((int)0xFFCCCCCC), ["white"] = -1, ["red"] = unchecked((int)0xFFFF0000),
            ["green"] = unchecked((int)0xFF00FF00), ["blue"] = unchecked((int)0xFF0000FF), ["yellow"] = unchecked((int)0xFFFFFF00),
            ["cyan"] = unchecked((int)0xFF00FFFF), ["magenta"] = unchecked((int)0xFFFF00FF), ["aqua"] = unchecked((int)0xFF00FFFF),
            ["fuchsia"] = unchecked((int)0xFFFF00FF), ["darkgrey"] = unchecked((int)0xFF444444), ["grey"] = unchecked((int)0xFF888888),
            ["lightgrey"] = unchecked((int)0xFFCCCCCC), ["lime"] = unchecked((int)0xFF00FF00), ["maroon"] = unchecked((int)0xFF800000),
            ["navy"] = unchecked((int)0xFF000080), ["olive"] = unchecked((int)0xFF808000), ["purple"] = unchecked((int)0xFF800080),
            ["silver"] = unchecked((int)0xFFC0C0C0), ["teal"] = unchecked((int)0xFF008080),
        };

        /// <summary>As Android: "#RRGGBB", "#AARRGGBB" or a colour name; anything else throws.</summary>
        public static Color ParseColor(string colorString)
        {
            // An empty, null or unknown string throws ArgumentException here. Android's parseColor
            // throws IllegalArgumentException, which Xamarin surfaces as
            // Java.Lang.IllegalArgumentException, so a catch written for one type misses the
            // other.
            if (string.IsNullOrEmpty(colorString)) throw new ArgumentException("Unknown color");
            if (colorString[0] == '#')
            {
                var hex = colorString.Substring(1);
                if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var v))
                    throw new ArgumentException("Unknown color");
                if (hex.Length == 6) v |= 0xFF000000;
                return new Color(unchecked((int)v));
            }
            if (Names.TryGetValue(colorString, out var n)) return new Color(n);
            throw new ArgumentException("Unknown color");
        }

        public bool Equals(Color o) => ToArgb() == o.ToArgb();
        public override bool Equals(object obj) => obj is Color c && Equals(c);
        public override int GetHashCode() => ToArgb();
        public static bool operator ==(Color a, Color b) => a.Equals(b);
        public static bool operator !=(Color a, Color b) => !a.Equals(b);
        public override string ToString() => A == 255 ? $"#{R:X2}{G:X2}{B:X2}" : $"#{A:X2}{R:X2}{G:X2}{B:X2}";
    }
}
