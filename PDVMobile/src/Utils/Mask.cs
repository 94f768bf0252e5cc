/*
 * Reformats an EditText against a pattern while the user types. OnTextChanged strips the current
 * text down to its digits, and Aplica lays them back into the pattern. The field is rewritten only
 * when the result differs, and the cursor then moves to the end. The atualizando flag keeps that
 * rewrite from being formatted a second time.
 */
using Android.Text;
using Android.Widget;
using Java.Lang;
using System.Linq;

namespace PDVMobile.Utils
{
    /// <summary>
    /// Keeps an EditText in a pattern such as "###.###.###-##": each # takes the next typed digit.
    /// </summary>
    public class Mask : Java.Lang.Object, ITextWatcher
    {
        private readonly EditText editText;
        private readonly string mascara;
        private bool atualizando;

        public Mask(EditText editText, string mascara)
        {
            this.editText = editText;
            this.mascara = mascara;
        }

        public static string Aplica(string texto, string mascara)
        {
            // Null reads as empty, and every non-digit is dropped first, including the pattern's
            // own literals from the previous pass, so the text can be re-laid from scratch.
            var digitos = new string((texto ?? string.Empty).Where(char.IsDigit).ToArray());
            var resultado = new System.Text.StringBuilder();
            int i = 0;
            foreach (var c in mascara)
            {
                // Output stops before any literal that follows the last digit, so "###.###" with
                // digits 123 gives "123", not "123."; digits beyond the last # are dropped.
                if (i >= digitos.Length) break;
                resultado.Append(c == '#' ? digitos[i++] : c);
            }
            return resultado.ToString();
        }

        public void AfterTextChanged(IEditable s)
        {
        }

        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {
        }

        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
            if (atualizando) return;
            // Set before assigning editText.Text, because that assignment fires OnTextChanged on
            // this watcher again.
            atualizando = true;
            var formatado = Aplica(s?.ToString(), mascara);
            if (formatado != s?.ToString())
            {
                editText.Text = formatado;
                editText.SetSelection(formatado.Length);
            }
            atualizando = false;
        }
    }
}
