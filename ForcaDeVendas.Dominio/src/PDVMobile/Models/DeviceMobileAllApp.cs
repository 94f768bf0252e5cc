/*
 * A device registration row holding push tokens, OS, device id, package name and licence data,
 * with its key and timestamps from EntidadeBase.
 */
namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class DeviceMobileAllApp : EntidadeBase
    {
        public string tokenOnesignal { get; set; }

        public string tokenFirebase { get; set; }

        public string so { get; set; }

        public string idDevice { get; set; }

        public string packageName { get; set; }

        public int codigoItemLicenciamento { get; set; }

        public string chave { get; set; }

        public string cnpjCpfCliente { get; set; }
    }
}
