/*
 * Links a client code to a payment form code and name, stored with the key and timestamps from
 * EntidadeBase.
 */
namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class ClienteFormaPagamento : EntidadeBase
    {
        public int codigoCliente { get; set; }

        public int codigoForma { get; set; }

        public string nome { get; set; }
    }
}
