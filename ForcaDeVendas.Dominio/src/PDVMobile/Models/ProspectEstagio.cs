/*
 * Describes a prospect stage in FORCA_VENDA_PROSPECT_ESTAGIO through the same Annotations
 * attributes. Unlike Prospect, only codigo carries [Key], while codigoLoja keeps CollumnName
 * "codLoja".
 */
using ForcaDeVendas.Dominio.Annotations;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    [Table("FORCA_VENDA_PROSPECT_ESTAGIO")]
    public class ProspectEstagio : EntidadeBaseNew
    {
        [Key]
        public int codigo { get; set; }
        [CollumnName("codLoja")]
        public int codigoLoja { get; set; }
        public string nome { get; set; }
        public int estagio { get; set; }
    }
}
