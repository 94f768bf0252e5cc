using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.Adapters;
using PDVMobile.Utils;
using PDVMobile.AlertDialogs;
using PDVMobile.AsyncTasks;

namespace PDVMobile.Activitys
{
    /// <summary>
    /// Stores the ERP connection (Conexao 1), downloads the phone's database (from the group's
    /// list in the API or from a backup in S3), lists the stores and opens the login with the one
    /// chosen.
    /// </summary>
    [Activity(Label = "Conexão", Icon = "@drawable/Icon")]
    public class CadastroConexaoActivity : AppCompatActivity
    {
        EditText txtServidor, txtBanco, txtUsuario, txtSenha;
        ListView listEmpresas;
        EmpresaAdapter adapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_cadastro_conexao);

            // A message passed by the caller is shown above the fields. Without one, the text is
            // left blank.
            FindViewById<TextView>(Resource.Id.txtMensagem).Text = Intent.GetStringExtra("mensagem") ?? string.Empty;
            txtServidor = FindViewById<EditText>(Resource.Id.txtServidor);
            txtBanco = FindViewById<EditText>(Resource.Id.txtBanco);
            txtUsuario = FindViewById<EditText>(Resource.Id.txtUsuario);
            txtSenha = FindViewById<EditText>(Resource.Id.txtSenha);
            listEmpresas = FindViewById<ListView>(Resource.Id.listEmpresas);

            var conexao = Configuracoes.ReturnConexao();
            if (conexao != null)
            {
                txtServidor.Text = conexao.source;
                txtBanco.Text = conexao.catalog;
                txtUsuario.Text = conexao.userId;
                txtSenha.Text = conexao.password;
            }

            FindViewById<Button>(Resource.Id.btnConectar).Click += (s, e) =>
            {
                // The connection is stored with the catalog as typed before the store list is
                // loaded.
                SalvaConexao(txtBanco.Text);
                CarregaEmpresas();
            };
            FindViewById<Button>(Resource.Id.btnBaixarBanco).Click += (s, e) => BaixaBanco(0);
            // usarBackup is 1 only for the restore-backup button.
            FindViewById<Button>(Resource.Id.btnRestaurarBackup).Click += (s, e) => BaixaBanco(1);

            listEmpresas.ItemClick += (s, e) =>
            {
                // The position indexes the adapter built from the last EMPRESA result. The chosen
                // store is kept in Configuracoes before the login opens, and this screen closes.
                Configuracoes.empresa = adapter.find(e.Position);
                StartActivity(new Intent(this, typeof(LoginActivity)));
                Finish();
            };
        }

        void SalvaConexao(string catalog)
        {
            using (var dao = new ConexaoDao())
            {
                // This always writes record 1, so every save replaces the one stored connection.
                // Wait holds the click until it is written.
                dao.UpdateAsync(new Conexao
                {
                    codigo = 1,
                    source = txtServidor.Text,
                    catalog = catalog,
                    userId = txtUsuario.Text,
                    password = txtSenha.Text
                }).Wait();
            }
        }

        void BaixaBanco(int usarBackup)
        {
            TarefaReceiver.Registra(this, true, BancoInstalado, "BACKUP");
            new DialogSelecionaBancoBackUp("BACKUP", this, usarBackup).Execute();
        }

        void CarregaEmpresas()
        {
            TarefaReceiver.Registra(this, true, intent =>
            {
                adapter = new EmpresaAdapter(this, TarefaReceiver.Lista<Empresa>(intent));
                listEmpresas.Adapter = adapter;
            }, "EMPRESA");
            new EmpresaTask(this).Execute();
        }

        /// <summary>
        /// The downloaded database is installed: its catalog becomes the stored connection's and
        /// its stores are listed.
        /// </summary>
        void BancoInstalado(Intent intent)
        {
            // A failed download or a missing group changes nothing on screen.
            if (intent.GetBooleanExtra("result", false) && Configuracoes.grupoEmpresa != null)
            {
                // The group's catalog replaces the typed one, while server, user and password are
                // stored as typed.
                txtBanco.Text = Configuracoes.grupoEmpresa.catalog;
                SalvaConexao(Configuracoes.grupoEmpresa.catalog);
                CarregaEmpresas();
            }
        }
    }
}
