/*
 * Stores floor-measurement data (length, width, loss percentage, metres and boxes) as sqlite-net
 * rows keyed by an auto-incremented codigo.
 */
using SQLite;
using System;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class PedidoInforPisos
    {
        [PrimaryKey, AutoIncrement]
        public int codigo { get; set; }
        /// <summary>
        /// Unlike PedidoEndereco, pedidoCodigo has no [Unique], so any number of rows may share one
        /// value.
        /// </summary>
        public int pedidoCodigo { get; set; }
        public int codigoLoja { get; set; }
        public int codigoProduto { get; set; }
        public int item { get; set; }
        public double valorComprimento { get; set; }
        public double valorLargura { get; set; }
        public double perPerda { get; set; }
        public double valorMetros { get; set; }
        public double quantidadaCaixa { get; set; }
        public double fatorCaixa { get; set; }
        public double quantidadeMetros { get; set; }
        public DateTime? dataCadastro { get; set; }
        public string tokenLoja { get; set; }

    }
}
