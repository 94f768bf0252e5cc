/*
 * A per-store parameter stored in the Parametros table with a detail, status, flags and a string
 * value. Code, store and status go through JSON converters.
 */
using ForcaDeVendas.Dominio.Helpers;
using Newtonsoft.Json;
using SQLite;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    [Table("Parametros")]
    public class Parametro : EntidadeBase
    {
        [JsonConverter(typeof(IntergerConverter))]
        public int codigo { get; set; }

        [JsonConverter(typeof(IntergerConverter))]
        public int codigoloja { get; set; }

        public string detalhe { get; set; }

        [JsonConverter(typeof(BooleanConverter))]
        public bool status { get; set; }

        public string flags { get; set; }

        public string valor { get; set; }

        /// <summary>
        /// tipoTabela has no converter, unlike the other numbers.
        /// </summary>
        public int tipoTabela { get; set; }
    }
}
