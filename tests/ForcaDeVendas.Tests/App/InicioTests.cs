/*
 * Exercises the app's start flow (licence, database download, store choice and login) by driving
 * activities through Runner and Faz, whose returned screen text is checked with Contains. Tests
 * also read the static Configuracoes fields and the phone's SQLite database that the app fills as
 * it goes. Licenciado must run before an activity starts, and the Cloud fixture's NovoGrupo ties a
 * cnpj to a catalog that the download then looks for. UsuarioNoBanco and PublicaBanco prepare data
 * before the screen that needs it is opened.
 */
using ForcaDeVendas.Dominio;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Tests.Cloud;
using PDVMobile.Activitys;
using PDVMobile.Utils;
using System.IO;
using Xunit;

namespace ForcaDeVendas.Tests.App
{
    /// <summary>Splash, licence, connection and database download, store, login.</summary>
    public class InicioTests : AppTeste
    {
        /// <summary>
        /// Licenciado is never called for this cnpj in the refusal test, so registering it there
        /// ends in "não licenciado"; the login tests license it first.
        /// </summary>
        const string Cnpj = "11.222.333/0001-81";

        public InicioTests(CloudApiFixture cloud) : base(cloud) { }

        [Fact]
        public void Inicio_mostra_a_versao_e_a_licenca_recusada()
        {
            Assert.Contains("Versão: 1.0 - 1", Runner.Start());
            Assert.Contains("CadastroLicencaActivity", Faz("wait 4500"));

            // An empty field is refused with a toast before any licence lookup is made.
            Assert.Contains("toast: Atenção: Informe um CNPJ/CPF válido.", Faz("click btnRegistrar"));

            var tela = Faz("type txtCnpjCpf " + Cnpj, "click btnRegistrar");
            Assert.Contains("não licenciado", tela);
            Assert.DoesNotContain("ConexaoActivity", tela);
            // A refused licence keeps the app off ConexaoActivity and leaves no licence stored.
            Assert.Null(Configuracoes.licenca);
        }

        [Fact]
        public void Baixa_o_banco_do_s3_lista_as_lojas_e_abre_o_login()
        {
            // A group of its own, so its one database is downloaded without asking.
            const string cnpj = "33.444.555/0001-66";
            Licenciado(cnpj);
            var grupo = Cloud.NovoGrupo(cnpj, "LOJA_TESTE");
            // The zip has to be in S3 before btnBaixarBanco is clicked, because the download looks
            // for it at that moment.
            PublicaBanco(grupo.catalog, new Empresa { codigo = 3, nome = "LOJA TRES", token = "T3", cnpjCpf = cnpj, sincronizar = true });

            Runner.Start(typeof(CadastroConexaoActivity));
            // OnUi takes a function that returns a value, so the lambda returns 0 once the
            // preferences are stored on the top activity.
            Runner.OnUi(() => { PreferenceUtils.PutCnpjCpf(Runner.TopActivity, cnpj); PreferenceUtils.PutModoOffLine(Runner.TopActivity, true); return 0; });

            var tela = Faz("click btnBaixarBanco");
            Assert.True(tela.Contains("LOJA TRES"), tela);
            Assert.True(File.Exists(Path.Combine(Device, "home", "Documents", "DBERP.db3")));
            Assert.Equal("LOJA_TESTE", Configuracoes.ReturnConexao().catalog);

            // Item 0 is LOJA TRES, the only Empresa in the published database, which is why
            // empresa.codigo becomes 3.
            Assert.Contains("LoginActivity", Faz("item listEmpresas 0"));
            Assert.Equal(3, Configuracoes.empresa.codigo);
        }

        [Fact]
        public void Banco_que_falta_no_s3_mostra_o_erro_e_responde_falha()
        {
            const string cnpj = "44.555.666/0001-99";
            Licenciado(cnpj);
            // The group is created but nothing is published for it, so the download finds no zip.
            Cloud.NovoGrupo(cnpj, "LOJA_SEM_BANCO");
            Runner.Start(typeof(CadastroConexaoActivity));
            bool? resultado = null;
            // GetBooleanExtra defaults to true, and Assert.False fails on null, so the test passes
            // only if a BACKUP broadcast arrives carrying result false.
            Runner.OnUi(() => { PreferenceUtils.PutCnpjCpf(Runner.TopActivity, cnpj); return TarefaReceiver.Registra(Runner.TopActivity, true, i => resultado = i.GetBooleanExtra("result", true), "BACKUP"); });

            var tela = Faz("click btnBaixarBanco");
            Assert.Contains("toast:", tela);
            Assert.False(resultado);
        }

        [Fact]
        public void Login_recusa_senha_errada_e_entra_com_a_certa()
        {
            Licenciado(Cnpj);
            Runner.Start(typeof(CadastroConexaoActivity));
            // A user with an employee code skips the employee choice and goes straight to
            // MainActivity after login.
            UsuarioNoBanco(codigoFuncionario: 4);

            var tela = Faz("type txtLogin ANA", "type txtSenha errada", "click btnLogar");
            Assert.Contains("Confira seu usuário e senha.", tela);
            Assert.Null(Configuracoes.usuario);

            // The password is typed again and now matches the one stored through Erp.Senha.
            Faz("dialog Ok", "type txtSenha 123", "click btnLogar");
            Assert.Equal("ANA", Configuracoes.usuario.nome);
            // Exactly one parameter is expected: the one inserted with token T1.
            Assert.Single(Configuracoes.listParametro);
            Assert.Equal("ANA", Runner.OnUi(() => PreferenceUtils.UltimoUsuarioLogadoNome(Runner.TopActivity)));
            Assert.IsType<MainActivity>(Runner.TopActivity);
        }

        [Fact]
        public void Usuario_sem_funcionario_escolhe_o_funcionario_antes_de_entrar()
        {
            Licenciado(Cnpj);
            Runner.Start(typeof(CadastroConexaoActivity));
            UsuarioNoBanco(codigoFuncionario: 0);

            var tela = Faz("type txtLogin ANA", "type txtSenha 123", "click btnLogar");
            // Code 0 makes login offer the employee list, and JOSE is the only Funcionario in the
            // database.
            Assert.Contains("JOSE", tela);
            Faz("dialog Ok");
            Assert.IsType<MainActivity>(Runner.TopActivity);
        }

        [Fact]
        public void Login_tocado_duas_vezes_pergunta_o_funcionario_uma_vez()
        {
            Licenciado(Cnpj);
            Runner.Start(typeof(CadastroConexaoActivity));
            UsuarioNoBanco(codigoFuncionario: 0);
            Faz("type txtLogin ANA", "type txtSenha 123");
            // Both clicks run in one UI callback, before any answer comes back, yet only one
            // dialog may open.
            Runner.OnUi(() => { var botao = Runner.TopActivity.FindViewById<Android.Widget.Button>(PDVMobile.Resource.Id.btnLogar); botao.PerformClick(); return botao.PerformClick(); });
            Faz("screen");
            Assert.Single(AndroidStub.ActivityManager.Dialogs);
        }

        [Fact]
        public void Login_deixado_antes_da_resposta_nao_abre_a_tela_principal()
        {
            Licenciado(Cnpj);
            Runner.Start(typeof(CadastroConexaoActivity));
            UsuarioNoBanco(codigoFuncionario: 4);
            Faz("type txtLogin ANA", "type txtSenha 123");
            // Finish runs right after the click in the same callback, so the login answer arrives
            // after the activity has left and must not open MainActivity.
            Runner.OnUi(() => { Runner.TopActivity.FindViewById<Android.Widget.Button>(PDVMobile.Resource.Id.btnLogar).PerformClick(); Runner.TopActivity.Finish(); return 0; });
            Faz("screen");
            Assert.IsType<CadastroConexaoActivity>(Runner.TopActivity);
        }

        /// <summary>The phone's database with a store, a user, an employee and a parameter; the login screen open.</summary>
        void UsuarioNoBanco(int codigoFuncionario)
        {
            // Token T1 matches the tokenLoja of every row inserted below, so they all belong to
            // this store.
            Configuracoes.empresa = new Empresa { codigo = 1, nome = "LOJA UM", token = "T1" };
            var db = new ContextPdvMobile().db;
            db.Insert(new UsuarioErp { codigo = 9, nome = "ANA", senha = ForcaDeVendas.Dominio.Helpers.Erp.Senha("123"), tokenLoja = "T1", codigoLoja = 1, codigoFuncionario = codigoFuncionario });
            db.Insert(new Funcionario { codigo = 5, nome = "JOSE", tokenLoja = "T1", ativo = true });
            db.Insert(new Parametro { flags = "DESCMAXIMO", tipoTabela = 1, tokenLoja = "T1", valor = "10" });
            db.Close();
            // LoginActivity opens on top of the CadastroConexaoActivity the caller started.
            Runner.Start(typeof(LoginActivity));
        }

        /// <summary>A zipped phone database in S3 where the download looks for it: banco/release/&lt;cnpj&gt;/&lt;catalog&gt;.zip.</summary>
        void PublicaBanco(string catalog, Empresa empresa)
        {
            var pasta = Directory.CreateTempSubdirectory("pdv-banco-").FullName;
            // The nested folder is created before ContextPdvMobile opens its database under pasta.
            Directory.CreateDirectory(Path.Combine(pasta, "Sellevo", "PdvErpMobile"));
            var banco = new ContextPdvMobile(pasta).db;
            banco.Insert(empresa);
            banco.Insert(new Parametro { flags = "INC_CLI_VEND_DIN_CARTAO", tipoTabela = 2, tokenLoja = empresa.token });
            // The path is read before Close, and the closed file is then zipped.
            var arquivo = banco.DatabasePath;
            banco.Close();
            using (var zip = new Compactador())
                zip.Compactar(arquivo, pasta, catalog + ".zip", "<ZIP_PASSWORD>", 9);
            using (var s3 = new TelvarenAmazonS3("sellevo.pdvmobile"))
                s3.Upload(Path.Combine(pasta, catalog + ".zip"), "banco/release/33444555000166");
        }
    }
}
