/*
 * JSON model of a licence plan nested inside Data; qt_licenca goes through IntergerConverter and
 * status through BooleanConverter, while validade binds by its own name.
 */
using Newtonsoft.Json;
using System;

namespace ForcaDeVendas.Dominio.Helpers
{
    public class Licenciamento
    {
        [JsonProperty(PropertyName = "codigo_item_licenciamento")]
        public int codigoItemLicenciamento { get; set; }

        [JsonConverter(typeof(IntergerConverter))]
        [JsonProperty(PropertyName = "qt_licenca")]
        public int qtLicenca { get; set; }

        public DateTime validade { get; set; }

        [JsonConverter(typeof(BooleanConverter))]
        public bool status { get; set; }

    }
}
