/*
 * Reversible text scrambler written as string extension methods. Encryption reverses the text,
 * XORs each character with a byte derived from the key and the position, then writes each result
 * as two hex digits. Decryption parses the hex pairs, applies the same XOR and reverses the text
 * back. An empty key selects the built-in key constant.
 */
using System;

namespace ForcaDeVendas.Dominio.Helpers
{
    public static class GarteZa
    {
        private const string ChaveInterna = "CHAVE_INTERNA_PLACEHOLDER"; // chave padrao caso não seja passado a chave
        private static string Invert(string SText)
        {
            string sResult = "";

            for (int i = SText.Length - 1; i >= 0; i--)
            {
                sResult += SText[i];
            }

            return sResult;
        }

        /// <summary>
        /// Writes the low byte as two uppercase hex digits: 171 gives 171 % 16 = 11 → "B", then 171
        /// / 16 = 10 → "A", so "AB". Values above 255 lose their higher bits.
        /// </summary>
        private static string DecToHex(int Number)
        {
            string sResult = "0123456789ABCDEF".Substring(Number % 16, 1);
            Number = Number / 16;

            sResult = ("0123456789ABCDEF".Substring((Number % 16), 1) + sResult);

            return sResult;
        }

        /// <summary>
        /// Reads exactly the first two characters, case-insensitively: "ab" becomes 10 * 16 + 11 =
        /// 171.
        /// </summary>
        private static int HexToDec(string Number)
        {
            int iResult = 0;

            Number = Number.ToUpper();

            iResult = "0123456789ABCDEF".IndexOf(Number[0]) * 16;
            iResult = iResult + "0123456789ABCDEF".IndexOf(Number[1]);

            return iResult;
        }

        public static string DescriptografaGarteZa(this string texto, string chave = "")
        {
            string sChave, sTxtdeCripto, sTemp;
            long lChave;
            int iLimite, iPos;

            if (chave == "")
                sChave = ChaveInterna;
            else
                sChave = chave;

            sTxtdeCripto = "";
            sTemp = texto;

            iLimite = 0;
            // Integer division drops a trailing odd character; pair i starts at index 2i.
            for (int i = 0; i < sTemp.Length / 2; i++)
            {
                iLimite = (i + 1) * 2 - 1;
                string teste = sTemp.Substring((iLimite - 1), 2);
                iPos = HexToDec(teste);
                sTxtdeCripto += ((char)iPos).ToString();
            }

            sTemp = sTxtdeCripto;
            sTxtdeCripto = "";

            for (int i = 0; i < sTemp.Length; i++)
            {
                // The key byte for position i is the key character at (i + 1) mod key length plus
                // i + 1, wrapped to 0–255 by the byte cast; with key "AB", i = 0 gives 'B' (66) +
                // 1 = 67. This must match the encrypt loop exactly, or decryption yields different
                // text.
                lChave = (byte)(Convert.ToInt64(sChave[((i + 1) % sChave.Length)]) + (i + 1));
                char iAux;
                iAux = (char)(Convert.ToInt32(sTemp[i]) ^ lChave);
                sTxtdeCripto += iAux.ToString();
            }

            sTxtdeCripto = Invert(sTxtdeCripto);

            return sTxtdeCripto;
        }

        public static string CriptografaGarteZa(this string texto, string chave = "")
        {
            string sChave, sTxtdeCripto, sTemp;
            long lChave;
            int iAux;

            if (chave == "")
                sChave = ChaveInterna;
            else
                sChave = chave;


            sTemp = texto;
            sTemp = Invert(sTemp);

            sTxtdeCripto = "";
            for (int i = 0; i < sTemp.Length; i++)
            {
                var temp = (((i + 1) % sChave.Length));
                lChave = (byte)(Convert.ToInt64(sChave[temp]) + (i + 1));
                iAux = Convert.ToInt32(sTemp[i]) ^ Convert.ToInt32(lChave);
                sTxtdeCripto += ((char)iAux).ToString();
            }

            sTemp = sTxtdeCripto;
            sTxtdeCripto = string.Empty;

            for (int i = 0; i < sTemp.Length; i++)
            {
                int aux = Convert.ToInt32(sTemp[i]);
                sTxtdeCripto += DecToHex(aux);
            }

            return sTxtdeCripto;
        }
    }
}
