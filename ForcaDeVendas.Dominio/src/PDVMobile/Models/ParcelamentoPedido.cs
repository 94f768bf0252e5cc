/*
 * One instalment of an order's payment plan, keyed by an auto-increment codigo and tied to its
 * order through pedidoCodigo. It holds days, instalment number, gross and total values, due and
 * issue dates and an entry amount.
 */
using SQLite;
using System;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class ParcelamentoPedido
    {
        [PrimaryKey, AutoIncrement]
        public int codigo { get; set; }

        public int codigPrazoItem { get; set; }

        public int pedidoCodigo { get; set; }

        public int codigoFormaPagamento { get; set; }

        public int dias { get; set; }

        public int parcela { get; set; }

        public double valorBruto { get; set; }

        public double valorTotal { get; set; }

        public string formaPagamentoNome { get; set; }

        public DateTime vencimento { get; set; }

        public DateTime emissao { get; set; }

        public double entrada { get; set; }
    }
}
