/*
 * Holds the per-store price and stock figures of a product, read from JSON and stored by
 * sqlite-net in the PrecosProduto table. Every numeric field except venda_fracionada,
 * precoDiferido and precoProdutoDefault goes through IntergerConverter or DoubleConverter. No
 * attribute renames any property, so the names, snake_case ones included, serve as both the JSON
 * keys and the column names. Renaming a property therefore changes both.
 */
using ForcaDeVendas.Dominio.Helpers;
using Newtonsoft.Json;
using SQLite;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    [Table("PrecosProduto")]
    public class PrecoProduto : EntidadeBase
    {
        [JsonConverter(typeof(IntergerConverter))]
        public int codigoLoja { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int fornecedor { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int tipoProduto { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int codigoRamo { get; set; }
        public string produtoNome { get; set; }
        /// <summary>
        /// [NotNull] makes sqlite-net create a NOT NULL column; as a plain int the property always
        /// has a value, so a product code absent from the JSON is stored as 0.
        /// </summary>
        [JsonConverter(typeof(IntergerConverter)), NotNull]
        public int produtoCodigo { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double estoque_minimo { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double estoque_anter { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double estoque_saida { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double estoque_entra { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double estoque_atual { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double estoque_deposito { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double estoque_loja { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double estoque_reserva { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double acrescimoMaximo { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double descontoMaximo { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double precoCompra { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double precoLiquido { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double precoLiquido2 { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double precoVenda { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double precoRemarcacao { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double precoAvenda { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double precoAremar { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double precoComposto { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double precoPromocao { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double preco02 { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double preco03 { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double preco04 { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double vperDpe { get; set; }
        /// <summary>
        /// venda_externa, alFiscal, tipoPromocional and diferido are kept as raw strings; this
        /// class does not interpret their values.
        /// </summary>
        public string venda_externa { get; set; }
        public string alFiscal { get; set; }
        public string tipoPromocional { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double qtd_minima_atacado { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double per_desc_automatico { get; set; }
        [JsonConverter(typeof(DoubleConverter))]
        public double qtd_parcelas { get; set; }
        /// <summary>
        /// venda_fracionada, precoDiferido and precoProdutoDefault have no JsonConverter, so a JSON
        /// null or a non-numeric string in them makes the default Newtonsoft reader throw instead
        /// of passing through the custom converters.
        /// </summary>
        public int venda_fracionada { get; set; }
        public string diferido { get; set; }
        public double precoDiferido { get; set; }
        public double precoProdutoDefault { get; set; }
    }
}
