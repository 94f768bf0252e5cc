/*
 * A per-store payment form stored in the FormaPagamentos table, with codigoLiberar and
 * descricaoLiberar alongside its name.
 */
using SQLite;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    [Table("FormaPagamentos")]
    public class FormaPagamento : EntidadeBase
    {
        public int codigo { get; set; }

        public int codigoloja { get; set; }

        public int codigoLiberar { get; set; }

        public string descricaoLiberar { get; set; }

        public string nome { get; set; }

        public string vendaExterna { get; set; }
    }
}
