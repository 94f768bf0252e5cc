/*
 * Holds one PDVMOBILERP_GRUPOEMPRESA row, keyed by CODIGO through the Key attribute, with DATA_CAD
 * nullable.
 */
using System;

using ForcaDeVendas.Dominio.Annotations;

namespace ForcaDeVendas.Dominio.PDVErp.Models
{
    public class PDVMOBILERP_GRUPOEMPRESA
    {
		[Key]
		public double CODIGO { get; set; }
		public string CNPJCPF { get; set; }
		public string TOKEN { get; set; }
		public string DESCRICAO { get; set; }
		public DateTime? DATA_CAD { get; set; }
	}
}
