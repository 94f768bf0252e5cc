/*
 * A media entry that the Annotations attributes map to FORCA_VENDA_SOLNONEX_MEDIA, with codigo and
 * codLoja as keys. For SQLite it keeps the GUID primary key from EntidadeBaseNew.
 */
using ForcaDeVendas.Dominio.Annotations;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    [Table("FORCA_VENDA_SOLNONEX_MEDIA")]
    public class SolnonexMedia : EntidadeBaseNew
    {
        [Key]
        public int codigo { get; set; }

        [Key]
        [CollumnName("codLoja")]
        public int codigoLoja { get; set; }

        public int codigoTabela { get; set; }

        public string nome { get; set; }

        public string url { get; set; }

        public string pathDevice { get; set; }

        public bool ativo { get; set; }

        public bool favorito { get; set; }

        public string tabela { get; set; }

        public string idGuidTabela { get; set; }

        /// <summary>
        /// Each of these three members is excluded from both mappings and exists only in memory.
        /// </summary>
        [Ignore]
        [SQLite.Ignore]
        public bool video { get; set; }

        [Ignore]
        [SQLite.Ignore]
        public string urlTemp { get; set; }

        [Ignore]
        [SQLite.Ignore]
        public bool image { get; set; }
    }
}
