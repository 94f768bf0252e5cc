using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System.Collections.Generic;
using System.Linq;

namespace ForcaDeVendas.Dominio.Models
{
    /// <summary>
    /// Checks an order against the client's rules before it is sent; each broken rule adds a
    /// message.
    /// </summary>
    public class VendaValidator
    {
        public List<string> Listmensagem { get; } = new List<string>();

        /// <summary>
        /// The client's unpaid títulos plus this order may not pass the client's credit limit.
        /// </summary>
        public static VendaValidator validaLimiteCredito(Pedido pedido, Cliente cliente)
        {
            var resultado = new VendaValidator();
            double emAberto;
            using (var dao = new GenericDao.TitulosDao(Configuracoes.modoOffLine))
            {
                emAberto = dao.GetTituloPorClienteAsync(cliente.codigo).Result
                    .Where(t => t.pagamento == null).Sum(t => t.totalDebito);
            }
            var total = emAberto + (pedido.valorTotalVenda ?? 0);
            if (total > cliente.limiteCredito)
            {
                resultado.Listmensagem.Add(string.Format("Limite de crédito do cliente excedido: limite {0}, em aberto {1}, pedido {2}.",
                    FormataString.CasasDecimais(cliente.limiteCredito), FormataString.CasasDecimais(emAberto),
                    FormataString.CasasDecimais(pedido.valorTotalVenda)));
            }
            return resultado;
        }

        public override string ToString()
        {
            return string.Join("\n", Listmensagem);
        }
    }
}
