using Android.Text;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using Java.Lang;
using System.Linq;

namespace PDVMobile.Utils
{
    /// <summary>
    /// Keeps an EditText as a number with a fixed count of decimals: the typed digits fill it from
    /// the right, so typing 1, 2, 5 with 2 decimals gives 1.25.
    /// </summary>
    public class MoneyMask : Java.Lang.Object, ITextWatcher
    {
        private readonly EditText editText;
        private readonly int casasDecimais;
        private bool atualizando;

        public MoneyMask(EditText editText, int casasDecimais)
        {
            this.editText = editText;
            this.casasDecimais = casasDecimais;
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
            atualizando = true;
            var digitos = new string((s?.ToString() ?? string.Empty).Where(char.IsDigit).ToArray());
            var valor = digitos.Length == 0 ? 0 : double.Parse(digitos) / System.Math.Pow(10, casasDecimais);
            var formatado = FormataString.CasasDecimais(valor, casasDecimais);
            if (formatado != s?.ToString())
            {
                editText.Text = formatado;
                editText.SetSelection(formatado.Length);
            }
            atualizando = false;
        }
    }
}
