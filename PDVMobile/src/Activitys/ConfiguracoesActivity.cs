using Android.App;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using PDVMobile.Utils;

namespace PDVMobile.Activitys
{
    /// <summary>
    /// The app's preferences, kept by PreferenceUtils in the default SharedPreferences: offline mode,
    /// homologação, printer model, printer QR code, CCD and the search size; the licence's CNPJ/CPF is
    /// shown only. Salvar keeps them; the app reads them at its next start (SplashActivity).
    /// </summary>
    [Activity(Label = "Configurações")]
    public class ConfiguracoesActivity : AppCompatActivity
    {
        /// <summary>The printer models: 0 prints 42 columns, 1 prints 32 (UtilsPrinter).</summary>
        static readonly string[] modelos = { "0 - 42 colunas", "1 - 32 colunas" };

        Switch swModoOffLine, swHomologacao, swPrinterQrcode, swCCD;
        Spinner spModeloImpressao;
        EditText txtPesquisaSize;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_configuracoes);
            swModoOffLine = FindViewById<Switch>(Resource.Id.swModoOffLine);
            swHomologacao = FindViewById<Switch>(Resource.Id.swHomologacao);
            swPrinterQrcode = FindViewById<Switch>(Resource.Id.swPrinterQrcode);
            swCCD = FindViewById<Switch>(Resource.Id.swCCD);
            spModeloImpressao = FindViewById<Spinner>(Resource.Id.spModeloImpressao);
            txtPesquisaSize = FindViewById<EditText>(Resource.Id.txtPesquisaSize);

            FindViewById<TextView>(Resource.Id.txtConfigCnpjCpf).Text = $"Cnpj/Cpf Licença: {PreferenceUtils.cnpjCpf(this)}";
            swModoOffLine.Checked = PreferenceUtils.enableModoOffLine(this);
            swHomologacao.Checked = PreferenceUtils.enableHomologacao(this);
            swPrinterQrcode.Checked = PreferenceUtils.enablePrinterQrcode(this);
            swCCD.Checked = PreferenceUtils.enableCCD(this);
            spModeloImpressao.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, modelos);
            int modelo = PreferenceUtils.modeloImpressao(this);
            spModeloImpressao.SetSelection(modelo >= 0 && modelo < modelos.Length ? modelo : 0);
            txtPesquisaSize.Text = PreferenceUtils.sizePesquisa(this).ToString();

            FindViewById<Button>(Resource.Id.btnSalvarConfiguracoes).Click += (s, e) => Salvar();
        }

        /// <summary>The search size must be a whole number of at least 1 (it is read back with Convert.ToInt32).</summary>
        void Salvar()
        {
            if (!int.TryParse(txtPesquisaSize.Text?.Trim(), out int tamanho) || tamanho < 1)
            {
                ToastAlert.error(this, "Informe o mínimo de caracteres da pesquisa (1 ou mais).");
                return;
            }
            PreferenceUtils.PutModoOffLine(this, swModoOffLine.Checked);
            PreferenceUtils.PutHomologacao(this, swHomologacao.Checked);
            PreferenceUtils.PutPrinterQrcod(this, swPrinterQrcode.Checked);
            PreferenceUtils.PutCCD(this, swCCD.Checked);
            PreferenceUtils.PutModeloImpressao(this, System.Math.Max(0, spModeloImpressao.SelectedItemPosition).ToString());
            PreferenceUtils.PutSizePesquisa(this, tamanho.ToString());
            ToastAlert.success(this, "Configurações salvas; valem no próximo início do aplicativo.");
            Finish();
        }
    }
}
