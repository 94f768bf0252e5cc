using Android.Text;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using Java.Lang;
using System.Linq;

namespace PDVMobile.Utils
{
    /// <summary>
    /// Keeps an EditText as a number with a fixed count of decimals, as Android money masks do, in
    /// AfterTextChanged (so the other listeners of the same change see the text as it came, then
    /// the formatted one): a digit typed into or deleted from a formatted value shifts the digits
    /// (with 2 decimals "1.25" then 0 gives 12.50); a text set whole (by the code, or pasted) keeps
    /// its value ("6,00" gives 6.00, "12.5" gives 12.500 with 3 decimals); a whole number stays as
    /// it is ("1"), and an empty field stays empty.
    /// </summary>
    public class MoneyMask : Java.Lang.Object, ITextWatcher
    {
        private readonly EditText editText;
        private readonly int casasDecimais;
        private bool atualizando, editado;

        public MoneyMask(EditText editText, int casasDecimais)
        {
            this.editText = editText;
            this.casasDecimais = casasDecimais;
        }

        public void AfterTextChanged(IEditable s)
        {
            var texto = editText.Text ?? string.Empty;
            if (atualizando || texto.Length == 0) return;
            var separador = texto.LastIndexOfAny(new[] { '.', ',' });
            var digitos = new string(texto.Where(char.IsDigit).ToArray());
            var decimais = separador < 0 ? string.Empty : new string(texto.Substring(separador).Where(char.IsDigit).ToArray());
            var valor = digitos.Length == 0 ? 0 : separador < 0 || !editado
                ? double.Parse(digitos.Substring(0, digitos.Length - decimais.Length).PadLeft(1, '0')) + (decimais.Length == 0 ? 0 : double.Parse(decimais) / System.Math.Pow(10, decimais.Length))
                : double.Parse(digitos) / System.Math.Pow(10, casasDecimais);
            var formatado = FormataString.CasasDecimais(valor, separador < 0 ? 0 : casasDecimais);
            if (formatado == texto) return;
            atualizando = true;
            editText.Text = formatado;
            editText.SetSelection(editText.Text.Length);
            atualizando = false;
        }

        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {
        }

        /// <summary>Notes whether the change edits the text in place (typing) or sets it whole.</summary>
        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
            if (!atualizando) editado = !(start == 0 && count == (s?.Length() ?? 0));
        }
    }
}
