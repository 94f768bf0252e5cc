/*
 * Holds one product inside a promotion, with its promotional quantity and price beside the regular
 * prices and costs, read from JSON and stored by sqlite-net in a table named after the class. Only
 * codigo, codigoLoja, codigoPromocao and codigoProduto go through IntergerConverter; every other
 * number and date uses Newtonsoft's default handling.
 */
using ForcaDeVendas.Dominio.Helpers;
using Newtonsoft.Json;
using SQLite;
using System;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class ProdutoPromocaoItem : EntidadeBase
    {
        [JsonConverter(typeof(IntergerConverter))]
        public int codigo { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int codigoLoja { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int codigoPromocao { get; set; }
        [JsonConverter(typeof(IntergerConverter))]
        public int codigoProduto { get; set; }
        public string nomeProduto { get; set; }
        public string produtoMu { get; set; }
        public string produtoMuSequencia { get; set; }
        public string podeVender { get; set; }
        public string desativadoManualmente { get; set; }
        public int quantidadePromocional { get; set; }
        public double precoPromocional { get; set; }
        public double custoCompra { get; set; }
        public double custoVenda { get; set; }
        public double precoCompra { get; set; }
        public double precoVenda { get; set; }
        public double precoLiquido { get; set; }
        public double precoRemar { get; set; }
        public double preco02 { get; set; }
        public double preco03 { get; set; }
        public double preco04 { get; set; }
        public double precoAvenda { get; set; }
        public double precoAremar { get; set; }
        public double precoComposto { get; set; }
        public DateTime? dataUltimaCompra { get; set; }
        public DateTime? dataUltimaVenda { get; set; }
        public DateTime? dataUltimaRemarcacao { get; set; }
        /// <summary>
        /// estoqueAtual is a string here, whereas PrecoProduto keeps estoque_atual as a double.
        /// </summary>
        public string estoqueAtual { get; set; }
        public string usuarioCadastro { get; set; }
        public string horaCadastro { get; set; }
        public string usuarioAlteracao { get; set; }
        public string horaAlteracao { get; set; }
        public string ativo { get; set; }
        public string colorHex { get; set; }

        /// <summary>
        /// promocao is [Ignore], so a row read from the table has it null until the caller sets it.
        /// If it points back to a ProdutoPromocao whose listItemsPromocao holds this item, default
        /// Newtonsoft serialization throws on the reference loop.
        /// </summary>
        [Ignore]
        public virtual ProdutoPromocao promocao { get; set; }
    }
}
