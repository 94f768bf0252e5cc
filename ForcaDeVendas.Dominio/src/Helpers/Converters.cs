using System;
using System.Globalization;

namespace ForcaDeVendas.Dominio.Helpers
{
    /// <summary>
    /// Lenient conversions: null, DBNull, empty or unreadable text gives the type's zero value
    /// instead of throwing. Numbers in text are read in the current culture, then the invariant one.
    /// </summary>
    public static class Converters
    {
        public static double ToDouble(this object valor)
        {
            if (valor == null || valor is DBNull) return 0;
            if (valor is IConvertible && !(valor is string)) return Convert.ToDouble(valor);
            var texto = valor.ToString().Replace("R$", "").Trim();
            double result;
            if (double.TryParse(texto, NumberStyles.Any, CultureInfo.CurrentCulture, out result)
                || double.TryParse(texto, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                return result;
            return 0;
        }

        public static double TODouble(this object valor)
        {
            return ToDouble(valor);
        }

        public static int ToInt32(this object valor)
        {
            return Convert.ToInt32(Math.Truncate(ToDouble(valor)));
        }

        public static float ToFloat(this object valor)
        {
            return (float)ToDouble(valor);
        }

        /// <summary>
        /// The yes/no spellings that BooleanConverter reads; "S" (sim) and "C" read as true.
        /// </summary>
        public static bool TOBoolean(this object valor)
        {
            if (valor == null || valor is DBNull) return false;
            if (valor is bool) return (bool)valor;
            switch (valor.ToString().ToLower().Trim())
            {
                case "true":
                case "sim":
                case "yes":
                case "y":
                case "1":
                case "s":
                case "c":
                    return true;
            }
            return false;
        }

        public static DateTime ToDateTime(this object valor)
        {
            if (valor == null || valor is DBNull) return DateTime.MinValue;
            if (valor is DateTime) return (DateTime)valor;
            DateTime result;
            if (DateTime.TryParse(valor.ToString(), CultureInfo.CurrentCulture, DateTimeStyles.None, out result)
                || DateTime.TryParse(valor.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                return result;
            return DateTime.MinValue;
        }
    }
}
