/*
 * Declares an enum of the three write kinds: insert, delete and update.
 */
namespace ForcaDeVendas.Dominio.DataServices
{
    public class OperacaoDb
    {
        public enum OperacaoDbList
        {

            INSERT,
            DELETE,
            UPDATE,
        }
    }
}
