using System;
using System.Reflection;

namespace ForcaDeVendas.Dominio.Helpers
{
    /// <summary>
    /// Converts a value read from the database, or given as a where-parameter, to the type of
    /// the property it belongs to. Values always returns a value: types outside the list come back
    /// as they came.
    /// </summary>
    public static class ConvertTypes
    {
        public static object Values(PropertyInfo prop, object value)
        {
            if (value == null || value is DBNull)
                return value;
            return Converte(prop, value) ?? value;
        }

        /// <summary>
        /// The value in the property's type, or null when the type is not one of those listed, so
        /// a reader can leave such a property as it is.
        /// </summary>
        internal static object Converte(PropertyInfo prop, object value)
        {
            object vlrConvert = null;
            if (prop.PropertyType == typeof(DateTime?) || prop.PropertyType == typeof(DateTime))
            {
                vlrConvert = Converters.ToDateTime(value);
            }
            else if (prop.PropertyType == typeof(double?) || prop.PropertyType == typeof(double))
            {
                vlrConvert = Converters.TODouble(value);
            }
            else if (prop.PropertyType == typeof(int?) || prop.PropertyType == typeof(int))
            {
                vlrConvert = Converters.ToInt32(value);
            }
            else if (prop.PropertyType == typeof(float?) || prop.PropertyType == typeof(float))
            {
                vlrConvert = Converters.ToFloat(value);
            }
            else if (prop.PropertyType == typeof(string) || prop.PropertyType == typeof(string))
            {
                vlrConvert = value.ToString();
            }
            else if (prop.PropertyType == typeof(bool?) || prop.PropertyType == typeof(bool) || prop.PropertyType == typeof(bool?))
            {
                vlrConvert = Converters.TOBoolean(value);
            }
            return vlrConvert;
        }
    }
}
