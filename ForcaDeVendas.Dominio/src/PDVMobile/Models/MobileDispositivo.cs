/*
 * A mobile device registered to a store, with a name, device id, status text and sequence number,
 * stored with the key from EntidadeBase.
 */
namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class MobileDispositivo : EntidadeBase
    {
        public int codigo { get; set; }

        public string nome { get; set; }

        public string idDispositivo { get; set; }

        public int codigoLoja { get; set; }

        public string nomeDispositivo { get; set; }

        public string status { get; set; }

        public int sequencia { get; set; }
    }
}
