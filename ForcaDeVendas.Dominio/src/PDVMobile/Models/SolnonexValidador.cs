/*
 * A user and password pair on the EntidadeBaseNew base, keyed by GUID.
 */
namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class SolnonexValidador : EntidadeBaseNew
    {
        public string senha { get; set; }

        public string usuario { get; set; }
    }
}
