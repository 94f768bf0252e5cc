/*
 * Holds one SEQ_NVENDA2 row, keyed by SEQUENCIA and tied to a store by CODLOJA.
 */
using System.Data.Common;
using ForcaDeVendas.Dominio.Annotations;

namespace ForcaDeVendas.Dominio.PDVErp.Models
{
    public class SEQ_NVENDA2
    {
        [Key]
        public double SEQUENCIA { get; set; }
        public double CODLOJA { get; set; }
    }
}
