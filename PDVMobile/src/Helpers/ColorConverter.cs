/*
 * Converts color strings into System.Drawing or Android.Graphics colors. Each non-empty string
 * goes through ColorConvertDelphi.ToColor and is then parsed as an HTML-style color. Null or empty
 * input falls back to the default "#303030", and so does any conversion or parse failure. The
 * parameterless overloads return that same default directly.
 */
using System;
using System.Drawing;
using ForcaDeVendas.Dominio.Helpers;

namespace PDVMobile.Helpers
{
    public static class ColorConverter
    {

        public static Color DrawingColor(this string valor)
        {
            try
            {
                if (string.IsNullOrEmpty(valor))
                    valor = "#303030";//cor default
                return System.Drawing.ColorTranslator.FromHtml(ColorConvertDelphi.ToColor(valor));
            }
            catch (Exception ex)
            {
                // The exception is only written to the console and then swallowed, so callers
                // always get a color back.
                Console.WriteLine(ex.Message);
                return System.Drawing.ColorTranslator.FromHtml("#303030");
            }
        }

        public static Android.Graphics.Color GraphicsColor(this string valor)
        {
            try
            {
                if (string.IsNullOrEmpty(valor))
                    valor = "#303030";//cor default
                return Android.Graphics.Color.ParseColor(ColorConvertDelphi.ToColor(valor));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return Android.Graphics.Color.ParseColor("#303030");
            }
        }

        public static Color DrawingColor()
        {
            return System.Drawing.ColorTranslator.FromHtml("#303030");//cor default
        }

        public static Android.Graphics.Color GraphicsColor()
        {
            return Android.Graphics.Color.ParseColor("#303030");//cor default
        }


    }
}
