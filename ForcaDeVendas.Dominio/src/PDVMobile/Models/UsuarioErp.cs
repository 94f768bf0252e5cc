/*
 * Holds an ERP user as received in JSON. The integer fields are read through IntergerConverter and
 * efiscal through BooleanConverter, while the name, email, senha and the five acesso strings bind
 * as plain strings.
 */
using ForcaDeVendas.Dominio.Helpers;
using Newtonsoft.Json;


namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class UsuarioErp : EntidadeBase
    {
        [JsonConverter(typeof(IntergerConverter))]
        public int codigo { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int codigoLoja { get; set; }
        public string nome { get; set; }
        public string email { get; set; }
        public string senha { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int codigoFuncionario { get; set; }
        [JsonConverter(typeof(BooleanConverter))]
        public bool efiscal { get; set; }
        public string acesso { get; set; }
        public string acesso2 { get; set; }
        public string acesso3 { get; set; }
        public string acesso4 { get; set; }
        public string acesso5 { get; set; }
    }
}
