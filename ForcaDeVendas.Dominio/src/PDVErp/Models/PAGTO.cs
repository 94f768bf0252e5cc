/*
 * Holds one PAGTO row linked to a store by CODLOJA; numeric columns are typed as double, with
 * COD_LIBERA nullable.
 */
namespace ForcaDeVendas.Dominio.PDVErp.Models
{
    public class PAGTO
    {
		public double CODIGO { get; set; }
		public double CODLOJA { get; set; }
		public string NOME { get; set; }
		public string TIPO { get; set; }
		public double? COD_LIBERA { get; set; }
		public string DES_LIBERA { get; set; }
		public double SEQUENCIA { get; set; }
		public string PERMITIR_DESCONTO_PROD { get; set; }
    }
}
