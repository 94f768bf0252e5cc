using Android.App;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using PDVMobile.AsyncTasks;
using PDVMobile.Utils;

namespace PDVMobile.Activitys
{
    /// <summary>
    /// Registers the device's licence for a CNPJ/CPF with the licence service; the task opens the
    /// connection screen once the licence is active. "mensagem" shows why the screen was opened
    /// again, and "EDITAR" lets a stored CNPJ/CPF be changed.
    /// </summary>
    [Activity(Label = "Licença", Icon = "@drawable/Icon")]
    public class CadastroLicencaActivity : AppCompatActivity
    {
        EditText txtCnpjCpf;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_cadastro_licenca);

            var txtMensagem = FindViewById<TextView>(Resource.Id.txtMensagem);
            txtCnpjCpf = FindViewById<EditText>(Resource.Id.txtCnpjCpf);
            var btnRegistrar = FindViewById<Button>(Resource.Id.btnRegistrar);

            txtMensagem.Text = Intent.GetStringExtra("mensagem") ?? string.Empty;
            var cnpjCpf = PreferenceUtils.cnpjCpf(this);
            txtCnpjCpf.Text = cnpjCpf;
            txtCnpjCpf.Enabled = string.IsNullOrEmpty(cnpjCpf) || Intent.GetBooleanExtra("EDITAR", false);

            btnRegistrar.Click += (s, e) =>
            {
                if (!CpfCnpjUtils.IsValid(txtCnpjCpf.Text ?? string.Empty))
                {
                    ToastAlert.warning(this, "Informe um CNPJ/CPF válido.");
                    return;
                }
                new RegistraAparelhoValidadaLicencaTask(true, this, txtCnpjCpf.Text).Execute();
            };
        }
    }
}
