/*
 * Associates a store, a vendor and a client by code. Every code is read from JSON through
 * IntergerConverter, and the row key comes from EntidadeBase.
 */
using ForcaDeVendas.Dominio.Helpers;
using Newtonsoft.Json;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class ClientesVendedor : EntidadeBase
    {
        [JsonConverter(typeof(IntergerConverter))]
        public int codigoLoja { get; set; }

        [JsonConverter(typeof(IntergerConverter))]
        public int codigoVendedor { get; set; }

        [JsonConverter(typeof(IntergerConverter))]
        public int codigoCliente { get; set; }
    }
}
