/*
 * Holds one price table record, with its codigo, two descriptions and a store code, on top of
 * EntidadeBase.
 */
namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class TabelaPreco : EntidadeBase
    {
        public int codigo { get; set; }

        public string descricao { get; set; }
        public string descricaoSistema { get; set; }
        public int codigoLoja { get; set; }
    }
}
