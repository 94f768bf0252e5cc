/*
 * A push message that is both read from JSON and stored by SQLite. During deserialization its
 * boolean and integer fields go through the project's converters.
 */
using ForcaDeVendas.Dominio.Helpers;
using Newtonsoft.Json;
using SQLite;
using System;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class Messaging
    {
        /// <summary>
        /// This is a PrimaryKey without AutoIncrement, so the id must come from the incoming data.
        /// Inserting a second row with the same id breaks the key's uniqueness.
        /// </summary>
        [PrimaryKey]
        [JsonConverter(typeof(IntergerConverter))]
        public int id { get; set; }

        [JsonConverter(typeof(BooleanConverter))]
        public bool gravouDevice { get; set; }

        [JsonConverter(typeof(IntergerConverter))]
        public int resposta { get; set; }

        [JsonConverter(typeof(BooleanConverter))]
        public bool respondido { get; set; }

        [JsonConverter(typeof(BooleanConverter))]
        public bool removido { get; set; }

        [JsonConverter(typeof(BooleanConverter))]
        public bool aguardarResposta { get; set; }

        public string tokenDevice { get; set; }

        public string nomeConsumidor { get; set; }

        public string body { get; set; }

        public string titulo { get; set; }

        public string mensagem { get; set; }

        public string mensagemResposta { get; set; }

        public string protocoloId { get; set; }

        public string nomeLoja { get; set; }

        public string cnpjCpf { get; set; }

        [JsonConverter(typeof(IntergerConverter))]
        public int codigoLoja { get; set; }

        /// <summary>
        /// Messaging keeps its own dataCadastro because it does not derive from EntidadeBase, so
        /// nothing sets a timestamp at construction.
        /// </summary>
        public DateTime dataCadastro { get; set; }
    }
}
