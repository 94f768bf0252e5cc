/*
 * Holds one company row with column-style property names and maps part of it to camelCase JSON
 * names through Newtonsoft.Json. Under default settings, properties without JsonProperty keep
 * their C# names. The code fields are doubles, and CODIGO, CODIGORAMO and COD_CIDADE also pass
 * through IntergerConverter. Nothing here checks or computes any value.
 */
using Newtonsoft.Json;
using System;
using ForcaDeVendas.Dominio.Helpers;

namespace ForcaDeVendas.Dominio.PDVErp.Models
{
    public class EMPRESA
    {
        /// <summary>
        /// CODIGO uses the converter but has no JsonProperty, so its JSON name stays CODIGO while
        /// CODIGORAMO and COD_CIDADE get camelCase names.
        /// </summary>
        [JsonConverter(typeof(IntergerConverter))]
        public double CODIGO { get; set; }
        public string NOME { get; set; }
        public string RAZAO { get; set; }
        /// <summary>
        /// INSC is written as inscricaoMunicipal, while INSC_MUN below has no JSON name; they are
        /// two independent properties, and nothing keeps them in step.
        /// </summary>
        [JsonProperty("inscricaoMunicipal")]
        public string INSC { get; set; }
        [JsonProperty("tipoCnpjCpf")]
        public string TIPO_CNPJ_CPF { get; set; }
        /// <summary>
        /// CGC shares the cnpjCpf JSON name with CLIENTES.CGC_CPF, and TIPO_CNPJ_CPF above travels
        /// separately as tipoCnpjCpf.
        /// </summary>
        [JsonProperty("cnpjCpf")]
        public string CGC { get; set; }
        public string FONE { get; set; }
        public string FAX { get; set; }
        public string ENDERECO { get; set; }
        public string BAIRRO { get; set; }
        public string CIDADE { get; set; }
        public string ESTADO { get; set; }
        public string CEP { get; set; }
        public string GERENTE1 { get; set; }
        public string GERENTE2 { get; set; }
        public string LOGOTIPO { get; set; }
        public DateTime? DATA { get; set; }
        public string EMAIL { get; set; }
        public string SITE { get; set; }
        public string RAMO { get; set; }
        public string NOMEABREVIADO { get; set; }
        public string INSC_MUN { get; set; }
        [JsonProperty("codigoRamo"), JsonConverter(typeof(IntergerConverter))]
        public double CODIGORAMO { get; set; }
        [JsonProperty("codigoCidade"), JsonConverter(typeof(IntergerConverter))]
        public double COD_CIDADE { get; set; }
        [JsonProperty("numeroEndereco")]
        public string NUMERO_END { get; set; }
        public string INSC_SUBS_TRIB { get; set; }
        public string INSC_SUFRAMA { get; set; }
        /// <summary>
        /// CRT, ALIQUOTA_CREDITO_SN and PICMS_PROVISORIO_PART are non-nullable doubles, so unset
        /// values read as 0, whereas ALIQUOTA_DESONERACAO_EFD and IND_ATIV can be null.
        /// </summary>
        public double CRT { get; set; }
        public double ALIQUOTA_CREDITO_SN { get; set; }
        public string CHAVE_MD5 { get; set; }
        public int? IND_ATIV { get; set; }
        public string PERFIL { get; set; }
        public string IND_NAT_PJ { get; set; }
        public string MATRIZ { get; set; }
        public string GERAR_EFD_PIS_COFINS { get; set; }
        public Double? ALIQUOTA_DESONERACAO_EFD { get; set; }
        public double PICMS_PROVISORIO_PART { get; set; }
    }
}
