/*
 * Holds one product of a store, read from JSON and stored by sqlite-net in the Produtos table. Its
 * integer codes go through IntergerConverter while the remaining fields use default Newtonsoft
 * handling. peso and pesoLiquido are nullable, so an absent weight stays null rather than zero.
 * listPrecoLojas is [Ignore], so per-store PrecoProduto rows are not stored here and must be
 * loaded and attached separately.
 */
using ForcaDeVendas.Dominio.Helpers;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    [Table("Produtos")]
    public class Produto : EntidadeBase
    {
        [JsonConverter(typeof(IntergerConverter))]
        public int codigo { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int codigoLoja { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int codigoRamo { get; set; }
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
        /// <summary>
        /// dataRemarcacao is a non-nullable DateTime, so a JSON null makes Newtonsoft throw and a
        /// missing value stays DateTime.MinValue.
        /// </summary>
        public DateTime dataRemarcacao { get; set; }
        /// <summary>
        /// fatorCaixaMetros, urlImagem and colorHex exist here but not on ProdutoMix, which
        /// otherwise repeats these fields.
        /// </summary>
        public double fatorCaixaMetros { get; set; }
        public string urlImagem { get; set; }
        public string colorHex { get; set; }

        [Ignore]
        public virtual List<PrecoProduto> listPrecoLojas { get; set; }
    }
}
