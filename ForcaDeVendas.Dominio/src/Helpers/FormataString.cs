using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace ForcaDeVendas.Dominio.Helpers
{
    /// <summary>
    /// Text helpers for names sent to the ERP and values shown on screen.
    /// </summary>
    public static class FormataString
    {
        public static string RemoveAccents(this string texto)
        {
            if (string.IsNullOrEmpty(texto)) return texto;
            var semAcento = texto.Normalize(NormalizationForm.FormD)
                .Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark);
            return new string(semAcento.ToArray()).Normalize(NormalizationForm.FormC);
        }

        /// <summary>
        /// Cuts the text to at most max characters.
        /// </summary>
        public static string RemoverApartir(string texto, int max)
        {
            if (texto == null || texto.Length <= max) return texto;
            return texto.Substring(0, max);
        }

        public static string RemoveTodoEspaco(string texto)
        {
            return texto == null ? null : new string(texto.Where(c => !char.IsWhiteSpace(c)).ToArray());
        }

        /// <summary>
        /// The ERP keeps text in Latin-1; text read as bytes of that code page is re-read as UTF-8
        /// when it is valid UTF-8, otherwise it stays as it is.
        /// </summary>
        public static string ConvertEncondingErp(string texto)
        {
            if (string.IsNullOrEmpty(texto) || texto.Any(c => c > 255)) return texto;
            try
            {
                var bytes = Encoding.Latin1.GetBytes(texto);
                return new UTF8Encoding(false, true).GetString(bytes);
            }
            catch (DecoderFallbackException)
            {
                return texto;
            }
        }

        public static string CasasDecimais(double valor, int casas = 2)
        {
            return Math.Round(valor, casas, MidpointRounding.AwayFromZero).ToString("F" + casas, CultureInfo.CurrentCulture);
        }

        public static string CasasDecimais(double? valor, int casas = 2)
        {
            return CasasDecimais(valor ?? 0, casas);
        }

        public static string CasasDecimais(this string valor, int casas = 2)
        {
            return CasasDecimais(Converters.ToDouble(valor), casas);
        }

        public static string FormataDateTimer(this DateTime? data, string formato)
        {
            return data.HasValue ? data.Value.ToString(formato) : string.Empty;
        }

        public static string FormataDateTimer(this DateTime data, string formato)
        {
            return data.ToString(formato);
        }

        /// <summary>
        /// 11 digits are shown as a CPF (000.000.000-00), 14 as a CNPJ (00.000.000/0000-00);
        /// anything else is returned as it came.
        /// </summary>
        public static string formataCnpjCpf(string cnpjCpf)
        {
            var digitos = new string((cnpjCpf ?? string.Empty).Where(char.IsDigit).ToArray());
            if (digitos.Length == 11)
                return Convert.ToUInt64(digitos).ToString(@"000\.000\.000\-00");
            if (digitos.Length == 14)
                return Convert.ToUInt64(digitos).ToString(@"00\.000\.000\/0000\-00");
            return cnpjCpf;
        }
    }
}
