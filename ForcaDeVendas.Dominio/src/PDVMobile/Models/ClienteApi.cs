/*
 * JSON shape of a client as exchanged through Newtonsoft.Json. It has no SQLite attributes and no
 * base class, so it is not stored as it stands.
 */
using ForcaDeVendas.Dominio.Helpers;
using Newtonsoft.Json;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class ClienteApi
    {
        [JsonConverter(typeof(IntergerConverter))]
        public int codigo { get; set; }

        public string nome { get; set; }

        public string cnpjCpf { get; set; }

        public string razao { get; set; }

        public string imagem { get; set; }

        public string imagemPath { get; set; }

        [JsonConverter(typeof(BooleanConverter))]
        public bool ativo { get; set; }
    }
}
