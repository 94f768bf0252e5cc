/*
 * Holds a product row tied to a customer code, stored by sqlite-net in the ProdutosMix table,
 * separate from Produtos. It repeats Produto's fields and converters, adds codigoCliente, and
 * lacks fatorCaixaMetros, urlImagem and colorHex. Both precoProduto and listPrecoLojas are
 * [Ignore], so neither is stored in this table. The code that loads the row has to set the single
 * price and the per-store list.
 */
using System;
using System.Collections.Generic;
using ForcaDeVendas.Dominio.Helpers;
using Newtonsoft.Json;
using SQLite;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    [Table("ProdutosMix")]
    public class ProdutoMix : EntidadeBase
    {
        [JsonConverter(typeof(IntergerConverter))]
        public int codigo { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int codigoLoja { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int codigoRamo { get; set; }
        /// <summary>
        /// codigoCliente has no JsonConverter, unlike the codes around it, so it is read with
        /// Newtonsoft's default int handling.
        /// </summary>
        public int codigoCliente { get; set; }
        public string nome { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int marca { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int grupo { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int subGrupo { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int codigoDepartamento { get; set; }
        public string nomeMarca { get; set; }
        public string nomeGrupo { get; set; }
        public string nomeSubGrupo { get; set; }
        public string nomeDepartamento { get; set; }
        public string unidade { get; set; }
        public string alternativo { get; set; }
        public string aplicacao { get; set; }
        public string alternativoAdicional { get; set; }
        public string codigoBarra { get; set; }
        public string codigoBarra2 { get; set; }
        public string codigoBarra3 { get; set; }
        public string original { get; set; }
        public double? peso { get; set; }
        public double? pesoLiquido { get; set; }
        public double embalagem { get; set; }
        public string ativo { get; set; }
        public int codigoCategoria { get; set; }
        public int validadeDias { get; set; }
        public DateTime? dataValidade { get; set; }
        public string unidadeCompra { get; set; }
        public int tipoProduto { get; set; }
        public int codigoNcm { get; set; }
        public DateTime dataRemarcacao { get; set; }

        /// <summary>
        /// precoProduto holds one price while listPrecoLojas holds several; nothing in this class
        /// keeps the two consistent.
        /// </summary>
        [Ignore]
        public virtual PrecoProduto precoProduto { get; set; }

        [Ignore]
        public virtual List<PrecoProduto> listPrecoLojas { get; set; }

    }
}
