/*
 * Holds one IBGE locality record as plain properties: an integer codigo, plus state, meso-region,
 * micro-region, municipality, district and subdistrict, each kept as a code with a matching name.
 * Unlike Cidade, it overrides nothing from EntidadeBase.
 */
namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class CidadeIbge : EntidadeBase
    {
        public int codigo { get; set; }
        public string NomeUf { get; set; }
        public string Uf { get; set; }
        public string Meso { get; set; }
        public string NomeMeso { get; set; }
        public string Micro { get; set; }
        public string NomeMicro { get; set; }
        public string Municipio { get; set; }
        public string NomeMunicipio { get; set; }
        public string Distrito { get; set; }
        public string NomeDeitrito { get; set; }
        public string Sdistr { get; set; }
        public string NomeSdistr { get; set; }
    }
}
