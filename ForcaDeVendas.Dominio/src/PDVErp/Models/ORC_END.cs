/*
 * Holds one address row tied to a sale code and maps most of its fields to camelCase JSON names
 * through Newtonsoft.Json. Its two codes, CODIGOVENDA and CODIGO_CIDADE, pass through
 * IntergerConverter.
 */
using Newtonsoft.Json;
using ForcaDeVendas.Dominio.Helpers;

namespace ForcaDeVendas.Dominio.PDVErp.Models
{
    public class ORC_END
    {
        [JsonProperty("pedidoCodigo"), JsonConverter(typeof(IntergerConverter))]
        public double CODIGOVENDA { get; set; }
        public string ENDERECO { get; set; }
        public string BAIRRO { get; set; }
        public string CIDADE { get; set; }
        public string ESTADO { get; set; }
        [JsonProperty("fone")]
        public string TELEFONE { get; set; }
        /// <summary>
        /// incricaoRg here and pessoaFj below use the same JSON names as the matching CLIENTES
        /// properties.
        /// </summary>
        [JsonProperty("incricaoRg")]
        public string INS_RG { get; set; }
        public string OBSERVACAO { get; set; }
        /// <summary>
        /// CODIGO_CIDADE is double?, so this codigoCidade can be null, while the same JSON name in
        /// CLIENTES and EMPRESA always holds a number.
        /// </summary>
        [JsonProperty("codigoCidade"), JsonConverter(typeof(IntergerConverter))]
        public double? CODIGO_CIDADE { get; set; }
        [JsonProperty("pessoaFj")]
        public string JF { get; set; }
        [JsonProperty("numeroEndereco")]
        public string NUMERO_END { get; set; }
        public string CEP { get; set; }
        public string EMAIL { get; set; }
    }
}
