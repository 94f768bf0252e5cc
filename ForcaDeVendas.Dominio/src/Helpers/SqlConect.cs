/*
 * Declares a class whose only member is an empty public constructor.
 */
using System.Data.SqlClient;

namespace ForcaDeVendas.Dominio.Helpers
{
    public class SqlConect
    {
        public SqlConect()
        { }

      
    }
}
