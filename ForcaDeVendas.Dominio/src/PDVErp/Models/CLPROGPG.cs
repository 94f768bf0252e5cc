/*
 * Plain record holding CODIGO, CODFORMA and the NOMEFORMA text, with no attributes.
 */
namespace ForcaDeVendas.Dominio.PDVErp.Models
{
    public class CLPROGPG
    {
        public double CODIGO { get; set; }
        public double CODFORMA { get; set; }
        public string NOMEFORMA { get; set; }
    }
}
