/*
 * Holds one customer row with upper-case, column-style property names and carries it to and from
 * JSON through Newtonsoft.Json. Properties that have a JsonProperty attribute are read and written
 * under the camelCase name it gives. Under default serializer settings, the rest keep their C#
 * names. The code fields that get a JSON name all pass through IntergerConverter:
 * codigoClienteErp, codigoLoja, codigoCidade, codigoVendedor, codigoRota, tipoCliente and
 * codigoBairro. The class has no logic, so nothing here validates its values or links them to each
 * other.
 */
using Newtonsoft.Json;
using System;
using ForcaDeVendas.Dominio.Annotations;
using ForcaDeVendas.Dominio.Helpers;

namespace ForcaDeVendas.Dominio.PDVErp.Models
{
    public class CLIENTES
    {
        /// <summary>
        /// CODIGO and CODLOJA are the only properties here marked Key, so any code that reads that
        /// attribute sees a two-part key rather than CODIGO alone.
        /// </summary>
        [JsonProperty("codigoClienteErp"), JsonConverter(typeof(IntergerConverter)), Key]
        public double CODIGO { get; set; }
        [JsonProperty("codigoLoja"), JsonConverter(typeof(IntergerConverter)), Key]
        public double CODLOJA { get; set; }
        /// <summary>
        /// SEQUENCIA has no JSON attribute, so it serializes under its own name and does not go
        /// through IntergerConverter, unlike the two key fields above.
        /// </summary>
        public double SEQUENCIA { get; set; }
        public string CODIGOALT { get; set; }
        public string NOME { get; set; }
        public string RAZAO { get; set; }
        [JsonProperty("pessoaFj")]
        public string JF { get; set; }
        public string FONE { get; set; }
        public string FONE2 { get; set; }
        public string FONE3 { get; set; }
        public string CELULAR { get; set; }
        public string FAX { get; set; }
        public string CONTATO { get; set; }
        public string EMAIL { get; set; }
        public string ENDERECO { get; set; }
        public string CEP { get; set; }
        public string BAIRRO { get; set; }
        public string CIDADE { get; set; }
        [JsonProperty("codigoCidade"), JsonConverter(typeof(IntergerConverter))]
        public double CODCIDADE { get; set; }
        [JsonProperty("codigoVendedor"), JsonConverter(typeof(IntergerConverter))]
        public double CODVENDEDOR { get; set; }
        [JsonProperty("codigoRota"), JsonConverter(typeof(IntergerConverter))]
        public double CODROTA { get; set; }
        public string ESTADO { get; set; }
        public string FIXOVAR { get; set; }
        /// <summary>
        /// ATVINAT is a string, so the ativo JSON value travels as text rather than as a boolean.
        /// </summary>
        [JsonProperty("ativo")]
        public string ATVINAT { get; set; }
        public string MOTIVO { get; set; }
        /// <summary>
        /// The JSON name is spelled incricaoRg, the same as in ORC_END, and a payload must use that
        /// spelling for the value to bind.
        /// </summary>
        [JsonProperty("incricaoRg")]
        public string INS_RG { get; set; }
        [JsonProperty("cnpjCpf")]
        public string CGC_CPF { get; set; }
        public string N_PAI { get; set; }
        public string N_MAE { get; set; }
        public string NATURALID { get; set; }
        public string N_ESTADO { get; set; }
        /// <summary>
        /// Both dates are nullable, so a null in the JSON leaves them null rather than forcing a
        /// DateTime value.
        /// </summary>
        [JsonProperty("dataNascimento")]
        public DateTime? DATA_NASC { get; set; }
        [JsonProperty("dataCadastro")]
        public DateTime? DATA_CAD { get; set; }
        public string CAR_TRAB { get; set; }
        public string SERIE_C { get; set; }
        public DateTime? DATA_C { get; set; }
        public Double? PROFISS { get; set; }
        public string ONDE_TRB { get; set; }
        public string TEMPO_SER { get; set; }
        public string END_TRAB { get; set; }
        public string FONE_TRAB { get; set; }
        public Double? SALARIO { get; set; }
        public string RESIDENC { get; set; }
        public Double? VLR_ALUG { get; set; }
        public string TMP_ALUG { get; set; }
        public string OUTR_REND { get; set; }
        public Double? VLR_OREN { get; set; }
        [JsonProperty("estadoCivil")]
        public string EST_CIVIL { get; set; }
        public string CONJUGE { get; set; }
        public Double? N_DEPEND { get; set; }
        public Double? PROF_CONJ { get; set; }
        public string TRAB_CONJ { get; set; }
        public string TSER_CONJ { get; set; }
        public string ESER_CONJ { get; set; }
        public string FSER_CONJ { get; set; }
        public Double? SSER_CONJ { get; set; }
        [JsonProperty("limiteCredito")]
        public Double? LIMITE_CR { get; set; }
        [JsonProperty("ultimaMovimentacao")]
        public DateTime? ULT_MOV { get; set; }
        [JsonProperty("ramoAtividade")]
        public string RAMO_ATV { get; set; }
        public string OBJS { get; set; }
        public string FOTO { get; set; }
        /// <summary>
        /// TIPOCLI is the only nullable property in this class that uses IntergerConverter, so the
        /// converter works on a Double? here.
        /// </summary>
        [JsonProperty("tipoCliente"), JsonConverter(typeof(IntergerConverter))]
        public Double? TIPOCLI { get; set; }
        public string TIPOINSCRICAO { get; set; }
        [JsonProperty("infoAdicionais")]
        public string INFOADICIONAIS { get; set; }
        public string RG_CONJ { get; set; }
        public string CPF_CONJ { get; set; }
        /// <summary>
        /// CODIGOBAIRRO is non-nullable, so when the JSON omits codigoBairro the property keeps its
        /// default of 0.
        /// </summary>
        [JsonProperty("codigoBairro"), JsonConverter(typeof(IntergerConverter))]
        public double CODIGOBAIRRO { get; set; }
        [JsonProperty("numeroEndereco")]
        public string NUMERO_END { get; set; }
        public string INSC_MUNICIPAL { get; set; }
        public string INSC_SUFRAMA { get; set; }
        public string CHAVE_MD5 { get; set; }
        public DateTime? DATA_ALTERACAO { get; set; }
        public int? DIA_PARA_VISITA { get; set; }
        /// <summary>
        /// CONTRIBUI_ICMS is a non-nullable int, so an unset value reads as 0, while
        /// DIA_PARA_VISITA above can be null.
        /// </summary>
        public int CONTRIBUI_ICMS { get; set; }
        public string ECLIENTE { get; set; }
        public string IDESTRANGEIRO { get; set; }
        public string SEXO { get; set; }
    }
}
