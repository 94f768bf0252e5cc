/*
 * Holds measurements for one sale item: non-nullable CODIGOVENDA, CODIGOPRODUTO, CODLOJA and ITEM,
 * plus nullable dimensions and quantities. All values are stored as given, and nothing here
 * computes VL_METROS, QTD_CAIXAS or QTD_METROS from the others.
 */
using System;

namespace ForcaDeVendas.Dominio.PDVErp.Models
{
    public class NVENDI2_INFO_PISOS
    {
        public double CODIGOVENDA { get; set; }
        public double CODIGOPRODUTO { get; set; }
        public double CODLOJA { get; set; }
        public double ITEM { get; set; }
        public Double? VL_COMPRIMENTO { get; set; }
        public Double? VL_LARGURA { get; set; }
        public Double? PER_PERDA { get; set; }
        public Double? VL_METROS { get; set; }
        public Double? QTD_CAIXAS { get; set; }
        public Double? FATOR_CAIXA { get; set; }
        public Double? QTD_METROS { get; set; }
    }
}
