/*
 * Holds one sale row with column-style names and no serialization attributes, so a serializer sees
 * the C# names as they stand. Amounts, codes and counts are doubles. Only CODIGOVENDA, CODLOJA,
 * CODIGODEP and SEQUENCIA are non-nullable, so every other number and date can be absent. Dates
 * are DateTime? values kept beside separate string hour fields, and the flags are strings rather
 * than bools. TOTALVENDA is stored as given and is not derived here from VALORPROD, DESCONTO,
 * ACRESCIMO or FRETE, so callers must keep these values consistent.
 */
using System;

namespace ForcaDeVendas.Dominio.PDVErp.Models
{
    public class NVENDA2
    {
        /// <summary>
        /// CODIGOVENDA and CODLOJA are non-nullable, so a new instance carries 0 for both rather
        /// than null.
        /// </summary>
        public double CODIGOVENDA { get; set; }
        public double CODLOJA { get; set; }
        public string O_V { get; set; }
        public DateTime? EMISSAO { get; set; }
        public Double? CODVENDEDOR { get; set; }
        public Double? CODCLIENTE { get; set; }
        public Double? VALORPROD { get; set; }
        public Double? DESCONTO { get; set; }
        public Double? ACRESCIMO { get; set; }
        public string DESOUAC { get; set; }
        public Double? TOTALVENDA { get; set; }
        public string CUPOM { get; set; }
        public string NOMECLI { get; set; }
        public string CGCCPF { get; set; }
        public string MAPA { get; set; }
        public string OBSERVACAO { get; set; }
        public Double? INTEREXTER { get; set; }
        public Double? VAREJOATACADO { get; set; }
        public Double? FRETE { get; set; }
        public Double? CODPLANO { get; set; }
        public Double? TXJUROS { get; set; }
        public Double? NUMPARCELA { get; set; }
        public Double? NUMDIAS { get; set; }
        public string COMENTRADA { get; set; }
        public string ESPECIAL { get; set; }
        public Double? CAIXA { get; set; }
        /// <summary>
        /// HORA is text stored beside the EMISSAO date, and nothing here combines the two into one
        /// DateTime.
        /// </summary>
        public string HORA { get; set; }
        public string NOMEUSUARIO { get; set; }
        public DateTime? DATABAIXCOM { get; set; }
        public string SELECT_ATACADO { get; set; }
        public string GEROU_NF_ATACADO { get; set; }
        public string IMP_PED_ATACADO { get; set; }
        public Double? NUMERO_NF { get; set; }
        public DateTime? DATA_FATURAMENTO { get; set; }
        public string LANCADO_FINA { get; set; }
        public DateTime? DAT_LAN_FIN { get; set; }
        public string COM_IND { get; set; }
        public double CODIGODEP { get; set; }
        public double SEQUENCIA { get; set; }
        public Double? VALORPAGO { get; set; }
        public Double? TROCO { get; set; }
        public Double? CODIGOECFINFO { get; set; }
        public string FPPDVBALCAO { get; set; }
        public Double? ECF_COO { get; set; }
        public string ORDEM_DESC_ACRES { get; set; }
        public string TIPO_ARRED_TRUNC { get; set; }
        public string ECF_FABRICACAO { get; set; }
        /// <summary>
        /// DATA_IMP_CF and HORA_IMP_CF use the same split between a nullable date and a text hour
        /// as EMISSAO and HORA.
        /// </summary>
        public DateTime? DATA_IMP_CF { get; set; }
        public string HORA_IMP_CF { get; set; }
        public string EFD_IMP_VLLQITEM { get; set; }
        public string CANCELADO { get; set; }
        public Double? DAV_NUMERO { get; set; }
        public Double? PREVENDA_NUMERO { get; set; }
        public string TIPO_DOCUMENTO { get; set; }
        /// <summary>
        /// The series fields are int?, while DAV_NUMERO and PREVENDA_NUMERO above are Double?, so
        /// each number and its series use different numeric types.
        /// </summary>
        public int? DAV_SERIE { get; set; }
        public int? PREVENDA_SERIE { get; set; }
        public string DAV_CHAVE_MD5 { get; set; }
        public string CNPJ_ESTABELECIMENTO { get; set; }
        public string DAV_TITULO { get; set; }
        public int? COO_GERENCIAL_DAV { get; set; }
        public int? FLAG_DAV { get; set; }
    }
}
