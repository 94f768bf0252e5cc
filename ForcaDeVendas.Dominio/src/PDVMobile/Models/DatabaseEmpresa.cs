/*
 * A named database entry that belongs to a company group through grupoEmpresaId.
 */
using SQLite;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class DatabaseEmpresa : EntidadeBase
    {
        public int grupoEmpresaId { get; set; }

        /// <summary>
        /// Not persisted; only grupoEmpresaId is stored.
        /// </summary>
        [Ignore]
        public virtual GrupoEmpresa grupoEmpresa { get; set; }

        public string nome { get; set; }
    }
}
