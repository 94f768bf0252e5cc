/*
 * Describes a payment plan read from JSON and stored by sqlite-net. Its numeric and boolean fields
 * are read and written through the custom IntergerConverter, DoubleConverter and BooleanConverter
 * instead of Newtonsoft's default handling, while the text fields use the default.
 */
using ForcaDeVendas.Dominio.Helpers;
using Newtonsoft.Json;
using SQLite;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    /// <summary>
    /// The explicit table name means renaming the class leaves the stored table name unchanged.
    /// </summary>
    [Table("PlanoPagamentos")]
    public class PlanoPagamento : EntidadeBase
    {
        [JsonConverter(typeof(IntergerConverter))]
        public int codigo { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int codigoLoja { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int codigoPrazo { get; set; }
        public string nome { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int quantidadeParcela { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double juros { get; set; }
        public string vendaExterna { get; set; }
        [JsonConverter(typeof(BooleanConverter))]
        public bool diasFixosPrazo { get; set; }
        [JsonConverter(typeof(BooleanConverter))]
        public bool entrada { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int tipoCalculo { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int tipoOperEntrada { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int descontoPercentual { get; set; }
    }
}
