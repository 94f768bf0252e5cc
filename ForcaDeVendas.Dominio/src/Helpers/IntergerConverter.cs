using Newtonsoft.Json;
using System;

namespace ForcaDeVendas.Dominio.Helpers
{
    /// <summary>
    /// Accepts JSON numbers and numeric strings for int and double properties. A null or empty
    /// value stays null where the property allows it, otherwise it reads as 0.
    /// </summary>
    public class IntergerConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(value);
        }
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var type = Nullable.GetUnderlyingType(objectType);
            if (reader.Value == null || string.IsNullOrWhiteSpace(reader.Value.ToString()))
            {
                return type != null ? null : Convert.ChangeType(0, objectType);
            }
            double valor = Converters.ToDouble(reader.Value);
            return Convert.ChangeType(valor, type ?? objectType);
        }
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(int) || objectType == typeof(double);
        }
    }
}
