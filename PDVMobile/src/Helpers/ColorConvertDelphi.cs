// Turns a colour stored by the Delphi ERP into HTML "#RRGGBB". A Delphi TColor is $00BBGGRR, kept as a
// decimal ("16711680"), as hex ("$00FF0000") or as a standard name ("clBlue"); "#RRGGBB" passes through.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace PDVMobile.Helpers
{
    /// <summary>
    /// Stateless; ToColor throws FormatException or OverflowException on text it cannot read.
    /// </summary>
    public static class ColorConvertDelphi
    {
        /// <summary>
        /// Keys are matched ignoring case, so "CLBLUE" finds "clBlue". Values are in the same BGR
        /// order as numeric input.
        /// </summary>
        private static readonly Dictionary<string, int> nomes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "clBlack", 0x000000 }, { "clMaroon", 0x000080 }, { "clGreen", 0x008000 }, { "clOlive", 0x008080 },
            { "clNavy", 0x800000 }, { "clPurple", 0x800080 }, { "clTeal", 0x808000 }, { "clGray", 0x808080 },
            { "clSilver", 0xC0C0C0 }, { "clRed", 0x0000FF }, { "clLime", 0x00FF00 }, { "clYellow", 0x00FFFF },
            { "clBlue", 0xFF0000 }, { "clFuchsia", 0xFF00FF }, { "clAqua", 0xFFFF00 }, { "clWhite", 0xFFFFFF },
            { "clMoneyGreen", 0xC0DCC0 }, { "clSkyBlue", 0xF0CAA6 }, { "clCream", 0xF0FBFF }, { "clMedGray", 0xA4A0A0 },
        };

        public static string ToColor(string valor)
        {
            // Null is treated as empty text; surrounding spaces are dropped before the prefix
            // checks.
            valor = (valor ?? string.Empty).Trim();
            if (valor.StartsWith("#"))
                return valor;

            int bgr;
            // "$" or "0x" means hex; otherwise the name table is tried first, then decimal digits.
            if (valor.StartsWith("$"))
                bgr = int.Parse(valor.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            else if (valor.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                bgr = int.Parse(valor.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            else if (!nomes.TryGetValue(valor, out bgr))
                bgr = int.Parse(valor, NumberStyles.Integer, CultureInfo.InvariantCulture);

            // Hex such as "$FFFFFFFF" parses to -1, and any value with the high byte set exceeds
            // 0xFFFFFF; both are rejected.
            if (bgr < 0 || bgr > 0xFFFFFF)
                throw new FormatException("Cor Delphi inválida: " + valor);
            // Swaps the byte order: 16711680 is 0xFF0000, which gives red 00, green 00 and blue
            // FF, so the result is "#0000FF".
            return string.Format("#{0:X2}{1:X2}{2:X2}", bgr & 0xFF, (bgr >> 8) & 0xFF, (bgr >> 16) & 0xFF);
        }
    }
}
