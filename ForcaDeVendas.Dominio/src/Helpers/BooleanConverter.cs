/*
 * Writes booleans to JSON as 1 or 0 and reads them back from text such as true, sim, yes, y, 1 or
 * s and their negatives, matched after trimming and lowercasing.
 */
using System;
using Newtonsoft.Json;

namespace ForcaDeVendas.Dominio.Helpers
{
    public class BooleanConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {

            // The cast expects a bool, and CanConvert limits the converter to that type.
            bool val = (bool)value;
            writer.WriteValue(val == true ? 1 : 0);
        }
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A null token and any unlisted text both read as false, so unknown text raises no
            // error.
            if (reader.Value == null) return false;
            switch (reader.Value.ToString().ToLower().Trim())
            {
                case "true":
                case "sim":
                case "Sim":
                case "SIM":
                case "yes":
                case "y":
                case "1":
                case "S":
                case "s":
                case "C":
                    return true;
                case "false":
                case "Nao":
                case "NAO":
                case "nao":
                case "no":
                case "n":
                case "0":
                case "N":
                    return false;
            }
            return false;
        }
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(bool);
        }
    }
}
