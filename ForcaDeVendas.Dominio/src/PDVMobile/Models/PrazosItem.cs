/*
 * Carries one term or instalment line as JSON data. Its integer fields go through
 * IntergerConverter, while the text fields, including codigoLoja, use Newtonsoft's default string
 * handling.
 */
using ForcaDeVendas.Dominio.Helpers;
using Newtonsoft.Json;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class PrazosItem : EntidadeBase
    {
        [JsonConverter(typeof(IntergerConverter))]
        public int codigPrazoItem { get; set; }
        public string formaPagamentoNome { get; set; }
        /// <summary>
        /// codigoLoja is a string here while the other models use int, so comparing it with their
        /// codigoLoja needs a conversion.
        /// </summary>
        public string codigoLoja { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int codigoPedido { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int codigoFormaPagamento { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int dias { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int parcela { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int codigoLiberar { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int tipo { get; set; }
        public string permitirDescontoProd { get; set; }
        public string descricaoLiberar { get; set; }
    }
}
