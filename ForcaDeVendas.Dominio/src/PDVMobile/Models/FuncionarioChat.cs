/*
 * A chat message between two employees, identified by sender and receiver codes. It also carries
 * store, company group and API ids, a body and flags, and is stored with the key from
 * EntidadeBase.
 */
namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class FuncionarioChat : EntidadeBase
    {
        public bool devise { get; set; }

        public bool ativo { get; set; }

        public int codigo { get; set; }

        public int codigoLoja { get; set; }

        public int idApi { get; set; }

        public int grupoEmpresaId { get; set; }

        public int codigoFuncionarioChat { get; set; }

        public int codigoFuncionarioDe { get; set; }

        public int codigoFuncionarioPara { get; set; }

        public string body { get; set; }
    }
}
