/*
 * Json.NET converter that writes and reads double values, turning a null on either side into 0.0.
 */
using Newtonsoft.Json;
using System;

namespace ForcaDeVendas.Dominio.Helpers
{
    public class DoubleConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteValue(Convert.ToDouble(0));
            }
            else
            {
                writer.WriteValue(Convert.ToDouble(value));
            }
        }
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            try
            {
                if (reader.Value == null)
                {
                    return Convert.ToDouble(0);
                }
                return Convert.ToDouble(reader.Value);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw ex;
            }
        }
        /// <summary>
        /// Matches only double itself, so double? is not claimed through this check.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Double);
        }
    }
}
