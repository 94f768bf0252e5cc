/*
 * A per-store configuration entry with flags, a string value and a field-type label. On JSON input
 * only codigoLoja passes through IntergerConverter; codigo does not.
 */
using ForcaDeVendas.Dominio.Helpers;
using Newtonsoft.Json;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class ConfiguracaoErp : EntidadeBase
    {
        public int codigo { get; set; }

        [JsonConverter(typeof(IntergerConverter))]
        public int codigoLoja { get; set; }

        public string flags { get; set; }

        public string valor { get; set; }

        public string tipoValorCampo { get; set; }
    }
}
