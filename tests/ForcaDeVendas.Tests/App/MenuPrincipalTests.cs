/*
 * Tests the main menu. The constructor licenses the app and sets the static store, user and
 * company group. It then stores an ERP connection row on the phone and the CNPJ in the
 * preferences, and opens the main screen every test starts from. One test walks the grid and the
 * home menu, one leaves the app with a backup sent to S3, and the last restores that backup in a
 * fresh runner.
 */
using AndroidStub.Host;
using ForcaDeVendas.Dominio;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Tests.Cloud;
using PDVMobile.Activitys;
using PDVMobile.Utils;
using System;
using Xunit;

namespace ForcaDeVendas.Tests.App
{
    /// <summary>The main menu opens each screen; leaving backs the database up to S3.</summary>
    public class MenuPrincipalTests : AppTeste
    {
        const string Cnpj = "11.222.333/0001-81";

        public MenuPrincipalTests(CloudApiFixture cloud) : base(cloud)
        {
            Licenciado(Cnpj);
            Configuracoes.empresa = new Empresa { codigo = 1, nome = "LOJA UM", token = "T1", cnpjCpf = Cnpj };
            // User 9 with employee 4 and an access string of 400 '1' characters.
            Configuracoes.usuario = new UsuarioErp { codigo = 9, nome = "ANA", codigoFuncionario = 4, acesso = new string('1', 400) };
            Configuracoes.grupoEmpresa = Cloud.NovoGrupo(Cnpj, "LOJA");
            // The login screen provides an activity whose context the preference write below uses.
            Runner.Start(typeof(LoginActivity));
            var db = new ContextPdvMobile().db;
            // Connection row with catalog LOJA. The backup file the exit test looks for begins
            // with LOJA.
            db.Insert(new Conexao { source = "erp", catalog = "LOJA" });
            db.Close();
            Runner.OnUi(() => { PreferenceUtils.PutCnpjCpf(Runner.TopActivity, Cnpj); return 0; });
            Runner.Start(typeof(MainActivity));
        }

        [Fact]
        public void Cada_botao_e_item_do_menu_abre_a_sua_tela()
        {
            // Grid positions 0 to 8, in the order these screens are expected to open.
            var telas = new[] { typeof(ClientesListAcitivity), typeof(ClientesDiaVisitaAcitivity), typeof(OrcamentoActivity),
                typeof(PromocaoListAcitivity), typeof(ProdutosActivity), typeof(TitulosListAcitivity), typeof(PedidoActivity),
                typeof(ProspectListAcitivity), typeof(ConfiguracoesActivity) };
            for (int i = 0; i < telas.Length; i++)
            {
                Faz("item gridView " + i);
                Assert.IsType(telas[i], Runner.TopActivity);
                // Each screen is finished on the UI thread and 'screen' redraws, so the main
                // screen is back on top before the next item.
                Runner.OnUi(() => { Runner.TopActivity.Finish(); return 0; });
                Faz("screen");
                Assert.IsType<MainActivity>(Runner.TopActivity);
            }

            Faz("menu home", "click InnerMenu_SobreNos");
            Assert.IsType<SobreNosActivity>(Runner.TopActivity);
        }

        [Fact]
        public void Sair_pergunta_faz_o_backup_no_s3_e_encerra()
        {
            Assert.Contains("Deseja realmente sair do aplicativo?", Faz("back"));
            Assert.Contains("Deseja realizar backup?", Faz("dialog Sim"));
            var tela = Faz("dialog Sim");

            // The screen text serves as the failure message if the app has not ended.
            Assert.True(Runner.Ended, tela);
            using (var s3 = new TelvarenAmazonS3("sellevo.pdvmobile"))
            {
                // The backup lies under the CNPJ digits, as a zip named from LOJA and this
                // device's id.
                var arquivos = s3.ListFilesAsync("backup/release/11222333000181").Result;
                Assert.Contains("LOJA_" + Configuracoes.idDevice + ".zip", arquivos);
            }
        }

        [Fact]
        public void Restaurar_backup_traz_de_volta_o_banco_enviado_ao_sair()
        {
            // A CNPJ of its own, so its backup is the only one listed; the stores are then read from the phone.
            Runner.OnUi(() => { PreferenceUtils.PutCnpjCpf(Runner.TopActivity, "44.555.666/0001-77"); PreferenceUtils.PutModoOffLine(Runner.TopActivity, true); return 0; });
            // The store row that the backup carries. It is renamed only after leaving.
            using (var db = new ContextPdvMobile().db) db.Insert(new Empresa { codigo = 1, nome = "LOJA UM", token = "T1", sincronizar = true });
            Faz("back", "dialog Sim", "dialog Sim");
            using (var db = new ContextPdvMobile().db) db.Execute("UPDATE Empresa SET nome = ?", "LOJA RENOMEADA");

            // The old runner is disposed and a new one started. The restore must bring back the
            // name from before the rename.
            Runner.Dispose();
            using var proximo = new AppRunner(typeof(SplashActivity).Assembly);
            proximo.Start(typeof(CadastroConexaoActivity));
            proximo.Send("click btnRestaurarBackup");
            // The first backup listed, which is the only one for this CNPJ.
            var tela = proximo.Send("item simpleListView 0");
            Assert.Contains("Nome: LOJA UM", tela);
        }
    }
}
