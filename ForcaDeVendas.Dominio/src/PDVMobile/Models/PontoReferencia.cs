/*
 * Holds a reference point and note as a sqlite-net row with an auto-incremented key; pedidoCodigo
 * is not unique.
 */
using SQLite;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class PontoReferencia
    {
        [PrimaryKey, AutoIncrement]
        public int codigo { get; set; }
        public int pedidoCodigo { get; set; }
        public string pontoReferencia { get; set; }
        public string obs { get; set; }
    }
}
