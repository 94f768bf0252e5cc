/*
 * Builds the footer text for an order showing approximate taxes. It totals each item's federal,
 * state and municipal approximate tax and the item totals, then expresses each tax as a percentage
 * of that total. The three amounts and percentages are joined into one line that ends with the
 * IBPT source.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;

namespace ForcaDeVendas.Dominio.Helpers
{
    public static class ErpCalculos
    {
        public static string NfceRodapeNota(Pedido pedido)
        {
            double somaValorAproximado = 0,
                   somaValorTotalItem = 0,
                   somaValorAproximadoPorcentagem = 0,
                   somaValorAproximadoUF = 0,
                   somaValorAproximadoMU = 0,
            
                   somaValorAproximadoUFPorcentagem = 0,
                   somaValorAproximadoMUPorcentagem = 0;

            String tribAproxPorcentagem = "",
                tribAproxPorcentagemUF = "",
                tribAproxPorcentagemMU = "";
                   

            foreach (ItensPedido itenPedido in pedido.itensPedido)
            {
                somaValorAproximado += Converters.TODouble(itenPedido.ValorTributoAproximado);
                somaValorAproximadoUF += Converters.TODouble(itenPedido.ValorTributoAproximadoUf);
                somaValorAproximadoMU += Converters.TODouble(itenPedido.ValorTributoAproximadoMu);
                somaValorTotalItem += Converters.TODouble(itenPedido.EcfValorItemTotal);
            }

            // Each percentage is the tax sum divided by the item total, times 100, rounded to two
            // places: 13.50 of tax over a 100.00 total gives 13.5. With no items or a zero total,
            // double division yields NaN or Infinity instead of throwing, and that value is what
            // gets formatted.
            somaValorAproximadoPorcentagem = Math.Round(Divide(somaValorAproximado, somaValorTotalItem) * 100, 2);
            somaValorAproximadoUFPorcentagem = Math.Round(Divide(somaValorAproximadoUF, somaValorTotalItem) * 100, 2);
            somaValorAproximadoMUPorcentagem = Math.Round(Divide(somaValorAproximadoMU, somaValorTotalItem) * 100, 2);

            // The federal part opens the line with the label and ends with a comma. The state and
            // municipal parts are appended without a leading label, so this order of concatenation
            // sets the reading order.
            tribAproxPorcentagem = "Trib. aprox. R$: " + FormataString.CasasDecimais(somaValorAproximado, 2) +
                "(% " + FormataString.CasasDecimais(somaValorAproximadoPorcentagem, 2) + ") Federal, ";

            tribAproxPorcentagemUF = (FormataString.CasasDecimais(somaValorAproximadoUF, 2)) +
                "(% " + FormataString.CasasDecimais(somaValorAproximadoUFPorcentagem, 2) + ") Estadual e ";

            tribAproxPorcentagemMU = (FormataString.CasasDecimais(somaValorAproximadoMU, 2)) +
                "(% " + FormataString.CasasDecimais(somaValorAproximadoMUPorcentagem, 2) + ") Municipal Fonte:IBPT";


            return tribAproxPorcentagem + tribAproxPorcentagemUF + tribAproxPorcentagemMU;
        }

        private static double Divide(double SomaDoValorAproximado, double SomaDoValorTotalDoItem)
        {
            return SomaDoValorAproximado / SomaDoValorTotalDoItem;
        }
    }
}
