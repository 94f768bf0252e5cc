/*
 * Describes a promotion read from JSON and stored by sqlite-net in a table named after the class,
 * with start and end split into nullable dates plus separate hour strings. Its items are kept in
 * listItemsPromocao, which is [Ignore] and so is not stored with the promotion.
 */
using ForcaDeVendas.Dominio.Helpers;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class ProdutoPromocao : EntidadeBase
    {
        [JsonConverter(typeof(IntergerConverter))]
        public int codigo { get; set; }
        /// <summary>
        /// codigoLoja has no converter, unlike codigo and codigoTipo, so it uses Newtonsoft's
        /// default int reading.
        /// </summary>
        public int codigoLoja { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int codigoTipo { get; set; }
        public string tipoDescricao { get; set; }
        public string tipoNome { get; set; }
        public string urlImagem { get; set; }
        public string nome { get; set; }
        public string descricao { get; set; }
        public string ativo { get; set; }
        public DateTime? dataInicio { get; set; }
        public string horaInicio { get; set; }
        public DateTime? dataFim { get; set; }
        public string horaFim { get; set; }
        public string horaAlteracao { get; set; }
        public string horaCadastro { get; set; }
        public string usuarioInicio { get; set; }
        public string usuarioAlteracao { get; set; }
        [JsonConverter(typeof(BooleanConverter))]
        public bool todasLojas { get; set; }
        [Ignore]
        public virtual List<ProdutoPromocaoItem> listItemsPromocao { get; set; }
        public string colorHex { get; set; }
    }
}
