using System;
using ForcaDeVendas.Dominio.Annotations;
using ForcaDeVendas.Dominio.enumerable;
using SQLite;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    /// <summary>
    /// Dominio
    /// Entidades que trafegarão no webSocket
    /// </summary>
    public class BaseMessageChat
    {
        /// <summary>
        /// Id da msg
        /// </summary>
        /// <value>Value.</value>
        public int id {get;set;}

        /// <summary>
        /// Nome 
        /// </summary>
        /// <value>Value.</value>
        public string nome { get; set; }
        /// <summary>
        /// corpo da mensagem,texto|imagem em base 64| aúdio em base 64|video em base 64
        /// </summary>
        /// <value>Value.</value>
        public string body { get; set; }
        /// <summary>
        /// Data enviada da msg
        /// </summary>
        /// <value>Value.</value>
        public DateTime? dataCadastro { get; set; }
        /// <summary>
        /// Se msg é para o usuario
        /// </summary>
        /// <value>Value.</value>
        public bool toCurrentUser { get; set; }
    }
  
}
