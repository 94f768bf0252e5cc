/*
 * Holds one REMOTO row as plain properties. Dates and times are split into a DateTime and a
 * string, DATASOLI paired with HORASOLI and DATARESP with HORARESP. DATASOLI is the only
 * non-nullable date, while CODIGOCLI, LIMITE, DEBITO, COMPRAS, DATARESP and PRIMCOMPRA may be
 * null.
 */
using System;

namespace ForcaDeVendas.Dominio.PDVErp.Models
{
    public class REMOTO
    {
		public double CODIGO { get; set; }
		public double CODLOJA { get; set; }
		public double? CODIGOCLI { get; set; }
		public double CODIGODEP { get; set; }
		public string NOMECLIENTE { get; set; }
		public string NOMEDEPEND { get; set; }
		public string USUARIOPDV { get; set; }
		public string FORMAPAGTO { get; set; }
		public string MOTIVO { get; set; }
		public double? LIMITE { get; set; }
		public double? DEBITO { get; set; }
		public double? COMPRAS { get; set; }
		public string PDV { get; set; }
		public string LIBERADO { get; set; }
		public string RESPONDIDO { get; set; }
		public string FLAG { get; set; }
		public DateTime? DATARESP { get; set; }
		public string HORARESP { get; set; }
		public DateTime DATASOLI { get; set; }
		public string HORASOLI { get; set; }
		public DateTime? PRIMCOMPRA { get; set; }
		public string CHECK_NET { get; set; }
		public double CHECK_COD_REM { get; set; }
		public string INFORMACAO { get; set; }
		public double CODIGO_PERMISSAO_SF { get; set; }
		public double SEQUENCIA { get; set; }
	}
}
