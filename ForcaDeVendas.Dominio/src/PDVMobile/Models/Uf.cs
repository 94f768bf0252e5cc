/*
 * Maps a state row to a sqlite-net table named after the class, keyed by codigo.
 */
using SQLite;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class Uf
    {
        /// <summary>
        /// sqlite-net assigns codigo on insert, so a new Uf needs no key of its own.
        /// </summary>
        [AutoIncrement, PrimaryKey]
        public int codigo { get; set; }
        public string nome { get; set; }
        public string sigla { get; set; }
        public string regiao { get; set; }
    }
}
