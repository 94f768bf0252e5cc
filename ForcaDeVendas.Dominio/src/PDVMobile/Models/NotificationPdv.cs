/*
 * A plain id with a flag saying whether to synchronize.
 */
namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class NotificationPdv
    {
        public int id { get; set; }
        public bool sincroniza { get; set; }
    }
}
