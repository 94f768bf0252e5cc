/*
 * Computes the price of a product for the customer of the current order by raising the deferred
 * price with a percentage taken from the global parameter list. The customer is loaded from the
 * order's customer code. Whether the company and the customer share a state, and the customer's
 * registration type, choose which table-type-3 parameter gives the percentage and a fiscal code.
 * Without an order customer, the deferred price is returned as it is.
 */
using ForcaDeVendas.Dominio.GenericDao;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Linq;

namespace PDVMobile.Helpers
{
    public class PrecoProdutoAgroveterinaria
    {

        /// <summary>
        /// Blocks on the asynchronous DAO lookup through .Result. If the registration type matches
        /// none of the three cases, the percentage stays 0 and the result is the deferred price
        /// rounded to two places.
        /// </summary>
        public static double VerificaValor(PrecoProduto precoProduto)
        {
            int codFiscal = 0;
            double valorFinal = 0;
            double valorDesconto = 0;
            double valorProd = precoProduto.precoDiferido;
            Cliente cliente = null;
            // The lookup runs only for an existing order with a positive customer code. Otherwise
            // cliente stays null and the early return below applies.
            if (Configuracoes.pedido != null && Configuracoes.pedido.codigoCliente > 0)
            {
                using (ClientesDao clientesDAO = new ClientesDao(Configuracoes.modoOffLine))
                {
                    cliente = clientesDAO.GetAsync(Configuracoes.pedido.codigoCliente).Result;
                }
            }
            if(cliente == null)
            {
                // This path returns before any percentage or rounding is applied.
                return precoProduto.precoDiferido;
            }
            // The state comparison ignores case. It selects the in-state (D_DE_) or out-of-state
            // (D_FE_) family of parameter flags.
            if (Configuracoes.empresa.estado.ToUpper() == cliente.estado.ToUpper())
            {

                Console.WriteLine(cliente.tipoInscricao.Trim());
                Console.WriteLine("Dentro do estado produto diferido");
                // Trim strips padding so the stored type can equal the case labels, but the match
                // still depends on case.
                switch (cliente.tipoInscricao.Trim())
                {
                    case "COM INSC":
                        // SingleOrDefault throws if two parameters share a flag and table type 3;
                        // if none match, the value stays 0.
                        valorDesconto = Configuracoes.listParametro.Where(r => r.flags == "D_DE_COM_I_PE" && r.tipoTabela == 3).Select(r => Converters.ToDouble(r.valor)).SingleOrDefault();
                        codFiscal = Configuracoes.listParametro.Where(r => r.flags == "D_DE_COM_I_CODF" && r.tipoTabela == 3).Select(r => Converters.ToInt32(r.valor)).SingleOrDefault();
                        break;
                    case "SEM INSC":
                        valorDesconto = Configuracoes.listParametro.Where(r => r.flags == "D_DE_SEM_I_PE" && r.tipoTabela == 3).Select(r => Converters.ToDouble(r.valor)).SingleOrDefault();
                        codFiscal = Configuracoes.listParametro.Where(r => r.flags == "D_DE_SEM_I_CODF" && r.tipoTabela == 3).Select(r => Converters.ToInt32(r.valor)).SingleOrDefault();
                        break;
                    case "ISENTO":
                        valorDesconto = Configuracoes.listParametro.Where(r => r.flags == "D_DE_ISE_I_PE" && r.tipoTabela == 3).Select(r => Converters.ToDouble(r.valor)).SingleOrDefault();
                        codFiscal = Configuracoes.listParametro.Where(r => r.flags == "D_DE_ISE_I_CODF" && r.tipoTabela == 3).Select(r => Converters.ToInt32(r.valor)).SingleOrDefault();
                        break;
                }
                // Dividing, rather than multiplying, raises the price so that taking valorDesconto
                // percent off the result gives back valorProd. For example, 90 with 10 gives 90 /
                // 0.9 = 100. A percentage of 100 divides by zero.
                valorFinal = valorProd / ((100 - valorDesconto) / 100.0);
                // Math.Round with a digit count rounds midpoints to the nearest even digit.
                valorFinal = Math.Round(valorFinal, 2);

                Console.WriteLine(string.Format("Valor Original: {0}", valorProd));
                Console.WriteLine(string.Format("Valor desconto: {0}", valorDesconto));
            }
            else
            {
                Console.WriteLine(cliente.tipoInscricao.Trim());
                Console.WriteLine("Fora do estado produto diferido");
                switch (cliente.tipoInscricao.Trim())
                {
                    case "COM INSC":
                        // Same lookups as the in-state branch, using the out-of-state flag names.
                        valorDesconto = Configuracoes.listParametro.Where(r => r.flags == "D_FE_COM_I_PE" && r.tipoTabela == 3).Select(r => Converters.ToDouble(r.valor)).SingleOrDefault();
                        codFiscal = Configuracoes.listParametro.Where(r => r.flags == "D_FE_COM_I_CODF" && r.tipoTabela == 3).Select(r => Converters.ToInt32(r.valor)).SingleOrDefault();
                        break;
                    case "SEM INSC":
                        valorDesconto = Configuracoes.listParametro.Where(r => r.flags == "D_FE_SEM_I_PE" && r.tipoTabela == 3).Select(r => Converters.ToDouble(r.valor)).SingleOrDefault();
                        codFiscal = Configuracoes.listParametro.Where(r => r.flags == "D_FE_SEM_I_CODF" && r.tipoTabela == 3).Select(r => Converters.ToInt32(r.valor)).SingleOrDefault();
                        break;
                    case "ISENTO":
                        valorDesconto = Configuracoes.listParametro.Where(r => r.flags == "D_FE_ISE_I_PE" && r.tipoTabela == 3).Select(r => Converters.ToDouble(r.valor)).SingleOrDefault();
                        codFiscal = Configuracoes.listParametro.Where(r => r.flags == "D_FE_ISE_I_CODF" && r.tipoTabela == 3).Select(r => Converters.ToInt32(r.valor)).SingleOrDefault();
                        break;
                }
                // Same calculation as the in-state branch. For example, 50 with 20 gives 50 / 0.8
                // = 62.5.
                valorFinal = valorProd / ((100 - valorDesconto) / 100.0);
                valorFinal = Math.Round(valorFinal, 2);
                Console.WriteLine(string.Format("Valor Original: {0}", valorProd));
                Console.WriteLine(string.Format("Valor desconto: {0}", valorDesconto));
            }

            // Both state branches end here with the rounded, raised price.
            return valorFinal;
        }
    }
}
