/*
 * Holds one ORCPARC row: TITULO and PARCELA are its only non-nullable fields, and every amount,
 * date and code beside them is nullable. Fields prefixed C_ and F_ form two separate groups on the
 * same row. TOTBRUT and VALOR_PAGO are stored as given and are not derived here from VALOR,
 * VALDESC or VALACRE, so callers must keep them consistent.
 */
using System;

namespace ForcaDeVendas.Dominio.PDVErp.Models
{
    public class ORCPARC
    {
        /// <summary>
        /// TITULO and PARCELA are non-nullable, so a new instance starts at 0 for both.
        /// </summary>
        public double TITULO { get; set; }
        public double PARCELA { get; set; }
        public DateTime? EMISSAO { get; set; }
        public DateTime? VENCIMENTO { get; set; }
        public Double? VALOR { get; set; }
        /// <summary>
        /// PERDESC pairs with VALDESC and PERACRE with VALACRE, and the two members of each pair
        /// are stored independently.
        /// </summary>
        public Double? PERDESC { get; set; }
        public Double? VALDESC { get; set; }
        public Double? PERACRE { get; set; }
        public Double? VALACRE { get; set; }
        public Double? TOTBRUT { get; set; }
        public Double? FORMPAGTO { get; set; }
        /// <summary>
        /// LAN_BANCO, LAN_CAIXA and LAN_ADMINIST are strings, so whatever flag they hold is text,
        /// not bool.
        /// </summary>
        public string LAN_BANCO { get; set; }
        public string LAN_CAIXA { get; set; }
        public string LAN_ADMINIST { get; set; }
        public Double? CODADMINIST { get; set; }
        public Double? CODLANCAIXA { get; set; }
        public string C_SIT_CHEQUE { get; set; }
        public string C_NCONTA { get; set; }
        public string C_NCGCPF { get; set; }
        public string C_NCIDADE { get; set; }
        public string C_NEMITENTE { get; set; }
        public string C_NCHEQUE { get; set; }
        public Double? C_NBANCO { get; set; }
        public string C_NAGENCIA { get; set; }
        public string F_CONTA { get; set; }
        public string F_TIPODC { get; set; }
        public Double? F_CODHIS { get; set; }
        public Double? F_CODPLANO { get; set; }
        public Double? F_CODDES { get; set; }
        public Double? F_CODCUS { get; set; }
        public Double? F_CODIGOUTIL { get; set; }
        public string F_DOCTO { get; set; }
        public string F_COMPLEMEM { get; set; }
        public Double? VALOR_PAGO { get; set; }
    }
}
