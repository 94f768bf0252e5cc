/*
 * Validates CPF (11 digits) and CNPJ (14 digits) numbers by recomputing their two mod-11 check
 * digits from the leading digits and comparing them with the last two. IsValid tries the CPF rules
 * and then the CNPJ rules. Each helper strips its own punctuation and requires the right length
 * and only digits before doing the arithmetic.
 */
using System;

namespace ForcaDeVendas.Dominio.Helpers
{
    public class CpfCnpjUtils
    {
        /// <summary>
        /// Expects a non-null string, because both helpers call Trim on it directly. An 11-digit
        /// value that fails the CPF check still reaches IsCnpj, which rejects it on length.
        /// </summary>
        public static bool IsValid(string cpfCnpj)
        {
            return IsCpf(cpfCnpj) || IsCnpj(cpfCnpj);
        }

        private static bool IsCpf(string cpf)
        {
            int[] a = new int[9] { 10, 9, 8, 7, 6, 5, 4, 3, 2 };
            int[] c = new int[10] { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 };

            cpf = cpf.Trim().Replace(".", "").Replace("-", "");

            if (cpf.Length != 11)
                return false;

            foreach (char ch in cpf)
                if (ch < '0' || ch > '9')
                    return false;

            // Rejects the ten strings made of one repeated digit, built for example as "7" padded
            // with '7' to eleven chars. Such strings would otherwise pass the check-digit
            // arithmetic.
            for (int b = 0; b < 10; b++)
                if (b.ToString().PadLeft(11, char.Parse(b.ToString())) == cpf)
                    return false;

            string d = cpf.Substring(0, 9), e;
            int i = 0, m;

            for (int r = 0; r < 9; r++)
                i += int.Parse(d[r].ToString()) * a[r];

            // Remainders 0 or 1 give check digit 0; any other remainder gives 11 minus the
            // remainder. A weighted sum of 105 leaves 6, so the digit is 5. Each digit is
            // therefore 0..9, so e ends up exactly two characters for the EndsWith comparison.
            m = i % 11;
            if (m < 2)
                m = 0;
            else m = 11 - m;

            e = m.ToString();
            d += e;

            i = 0;

            for (int s = 0; s < 10; s++)
                i += int.Parse(d[s].ToString()) * c[s];

            m = i % 11;

            if (m < 2)
                m = 0;
            else m = 11 - m;

            e += m.ToString();

            return cpf.EndsWith(e);
        }
        private static bool IsCnpj(string cnpj)
        {
            int[] a = new int[12] { 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };
            int[] c = new int[13] { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };
            cnpj = cnpj.Trim().Replace(".", "").Replace("-", "").Replace("/", "");

            if (cnpj.Length != 14)
                return false;

            foreach (char ch in cnpj)
                if (ch < '0' || ch > '9')
                    return false;

            string b = cnpj.Substring(0, 12), d;
            int i = 0, m;

            for (int r = 0; r < 12; r++)
                i += int.Parse(b[r].ToString()) * a[r];

            m = i % 11;
            if (m < 2)
                m = 0;
            else m = 11 - m;

            d = m.ToString();

            b += d;

            i = 0;

            for (int s = 0; s < 13; s++)
                i += int.Parse(b[s].ToString()) * c[s];

            m = i % 11;
            if (m < 2)
                m = 0;
            else m = 11 - m;

            d += m.ToString();

            return cnpj.EndsWith(d);
        }
    }
}
