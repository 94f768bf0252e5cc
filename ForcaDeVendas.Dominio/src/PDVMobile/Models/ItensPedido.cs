/*
 * A line item of an order, stored in the ItensPedidos table and keyed by its own auto-increment
 * codigo rather than by EntidadeBase. Apart from data, it therefore carries no GUID or timestamps.
 * It points to its order through pedidoCodigo and holds unit, total, discount, surcharge and tax
 * values.
 */
using SQLite;
using System;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    [Table("ItensPedidos")]
    public class ItensPedido
    {
        [PrimaryKey, AutoIncrement]
        public int codigo { get; set; }

        /// <summary>
        /// No foreign key is declared, so the link to the order rests only on this value matching
        /// the order's code.
        /// </summary>
        public int pedidoCodigo { get; set; }

        public double? codigoPedidoErp { get; set; }

        public int codigoLoja { get; set; }

        public int codigoProduto { get; set; }

        public double? numeroPedidoErp { get; set; }

        public string tokenLoja { get; set; }

        public string produtoNome { get; set; }

        public double? quantidade { get; set; }

        public string orcamentoVenda { get; set; }

        public double valorUnitario { get; set; }

        public double valorUnitarioLiquido { get; set; }

        public double? valorTotal { get; set; }

        public double? valorTotalOriginal { get; set; }

        /// <summary>
        /// desconto and acrescimo are nullable, while valorDesconto and valorAcrescimo are not. No
        /// code here relates the pairs, so check which one callers fill.
        /// </summary>
        public double? desconto { get; set; }

        public double? acrescimo { get; set; }

        public DateTime data { get; set; }

        public double? codigoCliente { get; set; }

        public double? codigoDevolucao { get; set; }

        public DateTime? dataDevolucao { get; set; }

        public double? codigoVendedor { get; set; }

        public int item { get; set; }

        public string unidade { get; set; }

        public double valorDesconto { get; set; }

        public double valorAcrescimo { get; set; }

        public double? numeroUsuario { get; set; }

        public string tablePreco { get; set; }

        public string urlImagem { get; set; }

        // Impostos
        public double? ValorTributoAproximado { get; set; }

        public double? ValorTributoAproximadoUf { get; set; }

        public double? ValorTributoAproximadoMu { get; set; }

        public double? EcfValorItemTotal { get; set; }
    }
}
