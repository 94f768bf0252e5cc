/*
 * In-memory item pairing a name, code and store code with a selection flag; nothing here maps it
 * to storage.
 */
namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class DataModelChecked
    {
        public string nome { get; set; }

        public int codigo { get; set; }

        public int codigoloja { get; set; }

        public bool selecionado { get; set; }
    }
}
