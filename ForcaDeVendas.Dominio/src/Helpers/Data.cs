/*
 * Describes one device licence record as JSON. JsonProperty names map snake_case keys such as
 * id_dispositivo to these properties, the integer and boolean fields pass through
 * IntergerConverter and BooleanConverter, and licenciamento nests the plan details.
 */
using Newtonsoft.Json;
using System;

namespace ForcaDeVendas.Dominio.Helpers
{
    public class Data
    {
        [JsonConverter(typeof(IntergerConverter))]
        [JsonProperty(PropertyName = "codigo_item_licenciamento")]
        public int codigoItemLicenciamento { get; set; }

        [JsonProperty(PropertyName = "id_dispositivo")]
        public string idDispositivo { get; set; }

        public string chave { get; set; }

        public string modelo { get; set; }

        [JsonProperty(PropertyName = "sistema_operacional")]
        public string sistemaOperacional { get; set; }

        [JsonConverter(typeof(BooleanConverter))]
        public bool status { get; set; }

        [JsonProperty(PropertyName = "data_cad")]
        public DateTime dataCadastro { get; set; }

        public Licenciamento licenciamento { get; set; }

    }
}
