/*
 * Sales arithmetic: percentages, equal installments with the rounding remainder left in the last
 * one, and per-installment or total values under flat interest or the compound annuity formula,
 * with or without a down payment.
 */
using System;

namespace ForcaDeVendas.Dominio.Helpers
{
    public class CalcHelper
    {
        /// <summary>
        /// Expresses valorDesconto as a percentage of valorTotal. Example: 200 and 30 give 15. A
        /// zero valorTotal divides by zero and yields NaN or infinity.
        /// </summary>
        public static double RetornaPorcentagem(double valorTotal, double valorDesconto)
        {
            double val = valorTotal - valorDesconto;
            var dif = (valorTotal - val) * 100;
            dif = dif / valorTotal;
            return Math.Round(dif,2);
        }

        public static double RetornaValorPorcentagem(double valorTotal, double valorDesconto)
        {
            // Unrounded: 200 at 15 gives 30.
            return (valorTotal *  valorDesconto) / 100;
        }

        public static double ValorParcela(double total, int quantParcelas)
        {
            switch (quantParcelas)
            {
                case 0:
                case 1:
                    return total;
                default:
                    return System.Math.Round(total / quantParcelas, 2);
            }
        }

        /// <summary>
        /// The last installment takes the rounding remainder: total 100 over 3 gives 33.33 for the
        /// others and 33.34 here.
        /// </summary>
        public static double ValorUltimaParcela(double total, int quantParcelas)
        {
            switch (quantParcelas)
            {
                case 0:
                case 1:
                    return total;
                default:
                    double val = System.Math.Round(total / quantParcelas, 2);
                    return System.Math.Round(total - (val * (quantParcelas - 1)), 2);
            }
        }

        public static double ValorTotalVenda(double prmCapital, double entrada, double prmTaxa, int prmParcelas, int quantCasasDecimais, bool round)
        {
            double result = 0;
            double taxaMonetaria = 0;

            // A nonzero entrada comes off the capital and counts as one installment. Example:
            // 1000, entrada 100, rate 5 and 4 installments give 900 * 1.05 = 945; the division and
            // multiplication cancel, so the total excludes the entrada.
            if (!entrada.Equals(double.Parse("0")))
            {
                prmCapital -= entrada;
                prmParcelas--;
            }

            taxaMonetaria = prmTaxa / 100;

            if (taxaMonetaria <= 0)
            {
                result = prmCapital;
            }
            else
            {
                result = ((prmCapital * taxaMonetaria) + prmCapital) / Math.Max(prmParcelas, 1);
                result *= Math.Max(prmParcelas, 1);
            }

            // When round is false the result has 2 places; when true, quantCasasDecimais decides,
            // and Math.Round requires it to be 0 to 15.
            if (!round) { result = Math.Round(result, 2); }
            else { result = Math.Round(result, quantCasasDecimais); }

            return result;
        }

        public static double RetornaParcelaCalculoTipoEntrada_0(double prmCapital, double entrada, double prmTaxa, int prmParcelas, int quantCasasDecimais, bool round)
        {
            double result = 0;
            double taxaMonetaria = 0;

            // Same flat interest as ValorTotalVenda but per installment: that example gives 945
            // over 3, or 315 each.
            if (!entrada.Equals(double.Parse("0")))
            {
                prmCapital -= entrada;
                prmParcelas--;
            }
            taxaMonetaria = prmTaxa / 100;
            if (taxaMonetaria <= 0)
            {
                // Zero or negative rate divides the capital evenly.
                result = prmCapital / Math.Max(prmParcelas, 1);
            }
            else
            {
                result = ((prmCapital * taxaMonetaria) + prmCapital) / Math.Max(prmParcelas, 1);
            }

            if (!round) { result = Math.Round(result, 2); }
            else { result = Math.Round(result, quantCasasDecimais); }

            return result;
        }

        public static double RetornaParcelaCalculoTipoEntrada_1(double prmCapital, double prmTaxa, int prmParcelas, int quantCasasDecimais, bool round)
        {
            double result = 0;
            double taxaMonetaria = 0;

            taxaMonetaria = prmTaxa / 100;

            if (taxaMonetaria <= 0)
            {
                result = prmCapital / prmParcelas;
            }
            else
            {
                // Annuity with the first payment made at once: 1000 at 10% over 2 gives 523.81,
                // leaving 476.19, which grows to 523.81. A zero rate with zero prmParcelas divides
                // by zero.
                result = prmCapital / ((Math.Pow((1 + taxaMonetaria), prmParcelas) - 1) / (Math.Pow((1 + taxaMonetaria), prmParcelas) * taxaMonetaria) * (1 + taxaMonetaria));
            }

            if (!round) { result = Math.Round(result, 2); }
            else { result = Math.Round(result, quantCasasDecimais); }

            return result;
        }

        public static double RetornaParcelaCalculoTipoEntrada_2(double prmCapital, double prmTaxa, int prmParcelas, int quantCasasDecimais, bool round)
        {
            double result = 0;
            double taxaMonetaria = 0;

            taxaMonetaria = prmTaxa / 100;

            if (taxaMonetaria <= 0)
            {
                result = prmCapital / prmParcelas;
            }
            else
            {
                // Annuity with payments at period ends: 1000 at 10% over 2 gives 576.19.
                result = prmCapital / ((Math.Pow((1 + taxaMonetaria), prmParcelas) - 1) / (Math.Pow((1 + taxaMonetaria), prmParcelas) * taxaMonetaria));
            }

            if (!round) { result = Math.Round(result, 2); }
            else { result = Math.Round(result, quantCasasDecimais); }

            return result;
        }

        public static double RetornaParcelaCalculoTipoEntrada_3(double prmCapital, double prmValorEntrada, double prmTaxa, int prmParcelas, int quantCasasDecimais, bool round)
        {
            double result = 0;
            double taxaMonetaria = 0;

            taxaMonetaria = prmTaxa / 100;

            if (taxaMonetaria <= 0)
            {
                // The entrada is paid apart and the rest is spread over prmParcelas - 1 payments;
                // 1000, entrada 100, 10% over 3 gives 518.57 twice. prmParcelas 1 divides by zero.
                result = (prmCapital - prmValorEntrada) / (prmParcelas - 1);
            }
            else
            {
                result = (prmCapital - prmValorEntrada) / ((Math.Pow((1 + taxaMonetaria), prmParcelas - 1) - 1) / (Math.Pow((1 + taxaMonetaria), prmParcelas - 1) * taxaMonetaria));
            }

            if (!round) { result = Math.Round(result, 2); }
            else { result = Math.Round(result, quantCasasDecimais); }

            return result;
        }
    }
}
