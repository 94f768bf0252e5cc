/*
 * A display detail that pairs a name with a value of any type, plus alignment and colour data,
 * with no persistence mapping.
 */
namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class Detalhes
    {
        public int codigoloja { get; set; }

        public string nome { get; set; }

        public object valor { get; set; }

        public bool Right { get; set; }

        public int color { get; set; }

        public string colorHex { get; set; }
    }
}
