/*
 * Connection settings kept as a SQLite row keyed by an auto-increment codigo. It does not derive
 * from EntidadeBase, so it has no GUID, store token or timestamps.
 */
using SQLite;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class Conexao
    {
        [PrimaryKey, AutoIncrement]
        public int codigo { get; set; }

        public string source { get; set; }

        public string servidorLicenca { get; set; }

        public string userId { get; set; }

        public string password { get; set; }

        public string catalog { get; set; }
    }
}
