/*
 * Holds one sale item row with column-style names and no serialization attributes. NUMVENDA,
 * CODPRODUTO, ITEM and MU_ITEM are non-nullable doubles, and the prices, quantities and codes
 * beside them are Double?. Values are stored as given, and nothing here derives NVTOTAL from
 * QUANTIDADE and the unit prices.
 */
using System;

namespace ForcaDeVendas.Dominio.PDVErp.Models
{
    public class NVENDI2
    {
        public double NUMVENDA { get; set; }
        public double CODPRODUTO { get; set; }
        public double ITEM { get; set; }
        public Double? QUANTIDADE { get; set; }
        public string O_V { get; set; }
        public Double? UNITARIO1 { get; set; }
        public Double? UNITARIO2 { get; set; }
        public Double? NVTOTAL { get; set; }
        public Double? NPDESC { get; set; }
        public Double? NPACRE { get; set; }
        public string NCOMPOSTO { get; set; }
        public string NPROMOCAO { get; set; }
        public DateTime? DATA { get; set; }
        public Double? CODCLIENTE { get; set; }
        public Double? CODDEVOLUCAO { get; set; }
        public DateTime? DATADEV { get; set; }
        public Double? CODVENDEDOR { get; set; }
        public Double? VALORORIGINAL { get; set; }
        public string TOTALIZADOR_PARCIAL { get; set; }
        public string MU_UNIDADE { get; set; }
        /// <summary>
        /// MU_ITEM is the only non-nullable MU_ field, so it reads 0 when unset while
        /// MU_QTE_MENORUN can be null.
        /// </summary>
        public Double MU_ITEM { get; set; }
        public Double? MU_QTE_MENORUN { get; set; }
        public string CANCELADO { get; set; }
        public Double? CCF { get; set; }
        public Double? COO { get; set; }
        public string DESCRICAO { get; set; }
        public Double? DAV_NUMERO { get; set; }
    }
}
