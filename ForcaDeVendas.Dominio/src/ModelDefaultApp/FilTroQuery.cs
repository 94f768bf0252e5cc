/*
 * Holds one filter entry: Id, Nome, the CollunErp and CollunSqlite strings and a selecionado flag.
 */
namespace ForcaDeVendas.Dominio.ModelDefaultApp
{
    public class FiltroQuery
    {
        public int Id { get; set; }

        public string Nome { get; set; }

        public string CollunErp { get; set; }

        public string CollunSqlite { get; set; }

        public bool selecionado { get; set; }
    }
}
