/*
 * Drives the client and título screens of the app and checks their text. The data comes either
 * from rows put straight into the phone's SQLite database (offline) or from the same rows inserted
 * into the ERP database (online). Each theory runs once per source, so both paths must give the
 * same rows and totals. Visit days are offsets from today's day of the month. The ERP also gets
 * one paid título, so the online totals match the offline ones only if it is left out. Faz, from
 * the base class, sends commands to the started screen and returns the screen text the asserts
 * search.
 */
using ForcaDeVendas.Dominio;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Tests.Cloud;
using ForcaDeVendas.Tests.Erp;
using PDVMobile.Activitys;
using System;
using Xunit;

namespace ForcaDeVendas.Tests.App
{
    /// <summary>Clients, visit-day clients and títulos, offline (phone database) and online (ERP).</summary>
    public class ClientesTitulosTests : AppTeste
    {
        /// <summary>
        /// Read once, when the class is first used. The visit days below are offsets from it:
        /// client 101 visits at Hoje+2 and client 103 at Hoje, so both fall in the window
        /// Hoje..Hoje+7, while client 102 at Hoje+10 does not.
        /// </summary>
        static readonly int Hoje = DateTime.Today.Day;
        /// <summary>
        /// Set only by the online setups and by the no-connection test; it stays null in the
        /// offline ones, which Dispose allows for.
        /// </summary>
        ErpBanco erp;

        /// <summary>
        /// xUnit builds a new instance for each test, so the license with these CNPJ digits is set
        /// again before every test.
        /// </summary>
        public ClientesTitulosTests(CloudApiFixture cloud) : base(cloud) { Licenciado("11222333000181"); }

        /// <summary>Offline: three clients in the phone's database, MARIA owing two títulos and ANA one.</summary>
        void BancoDoCelular()
        {
            // Offline mode and store 1 with token T1 put the screens on the path the theories'
            // true case checks.
            Configuracoes.modoOffLine = true;
            Configuracoes.empresa = new Empresa { codigo = 1, nome = "LOJA UM", token = "T1" };
            var db = new ContextPdvMobile().db;
            // Client 101 owes títulos 5001 and 5002: 150.5 + 49.5 = 200.00, the total the título
            // screens show for it.
            db.Insert(new Cliente { codigo = 101, nome = "MARIA SOUZA", razao = "MARIA ME", cnpjCpf = "12345678909", cidade = "RECIFE", estado = "PE", endereco = "RUA A, 10", ativo = 1, diaParaVisita = Hoje + 2 });
            db.Insert(new Cliente { codigo = 102, nome = "JOSE LIMA", cidade = "OLINDA", ativo = 1, diaParaVisita = Hoje + 10 });
            // Client 103 is inactive yet still listed. Its one overdue título of 10 brings the
            // grand total to 210.00.
            db.Insert(new Cliente { codigo = 103, nome = "ANA PAULA", cidade = "RECIFE", ativo = 0, diaParaVisita = Hoje });
            db.Insert(new Titulo { codigo = 5001, codigoCliente = 101, nomeCliente = "MARIA SOUZA", codigoLoja = 1, totalDebito = 150.5, emissao = DateTime.Today, vencimento = DateTime.Today.AddDays(10), observacao = "PARCELA 1" });
            db.Insert(new Titulo { codigo = 5002, codigoCliente = 101, nomeCliente = "MARIA SOUZA", codigoLoja = 1, totalDebito = 49.5, emissao = DateTime.Today, vencimento = DateTime.Today.AddDays(40), observacao = "PARCELA 2" });
            db.Insert(new Titulo { codigo = 5003, codigoCliente = 103, nomeCliente = "ANA PAULA", codigoLoja = 1, totalDebito = 10, emissao = DateTime.Today, vencimento = DateTime.Today.AddDays(-1) });
            db.Close();
        }

        /// <summary>Online: the same clients and títulos in the ERP, with a paid one left out.</summary>
        void BancoDoErp()
        {
            erp = new ErpBanco();
            // ATVINAT 'S'/'N' matches the offline ativo 1/0, and the visit days use the same
            // offsets as the phone rows.
            erp.Exec("INSERT INTO CLIENTES (CODIGO, CODLOJA, NOME, RAZAO, CIDADE, ATVINAT, CGC_CPF, DIA_PARA_VISITA) VALUES (101, 1, 'MARIA SOUZA', 'MARIA ME', 'RECIFE', 'S', '12345678909', @a), (102, 1, 'JOSE LIMA', '', 'OLINDA', 'S', '', @b), (103, 1, 'ANA PAULA', '', 'RECIFE', 'N', '', @c)",
                "@a", Hoje + 2, "@b", Hoje + 10, "@c", Hoje);
            // Título 5004 has a payment date. Client 101's total stays 200.00, as offline, only if
            // the screens leave it out.
            erp.Exec("INSERT INTO TITULOS (CODIGO, CODLOJA, CREDOR, EMISSAO, VENCIMENTO, PAGAMENTO, VALOR, OBSERVACAO) VALUES (5001, 1, 101, '2030-01-01', '2030-01-10', NULL, 150.5, 'PARCELA 1'), (5002, 1, 101, '2030-01-01', '2030-02-10', NULL, 49.5, 'PARCELA 2'), (5004, 1, 101, '2020-01-01', '2020-01-10', '2020-01-09', 80, 'PAGO'), (5003, 1, 103, '2020-01-01', '2020-01-10', NULL, 10, NULL)");
        }

        /// <summary>The list, a search that narrows it, a row's details, maps and títulos.</summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Lista_pesquisa_e_menu_da_linha_do_cliente(bool offline)
        {
            if (offline) BancoDoCelular(); else BancoDoErp();
            var tela = Runner.Start(typeof(ClientesListAcitivity));
            // All three clients are listed, the inactive one too.
            Assert.Contains("3 rows", tela);
            Assert.Contains("JOSE LIMA", tela);

            // The search ignores case: 'mar' leaves only client 101.
            tela = Faz("type searchView mar");
            Assert.Contains("1 rows", tela);
            Assert.DoesNotContain("JOSE LIMA", tela);

            // Row 0 is the only row the search left. Its menu opens the details dialog with the
            // name and the CPF.
            tela = Faz("click imageViewMenu:0", "menu item_detalhar");
            Assert.Contains("AlertDialog \"MARIA SOUZA\"", tela);
            Assert.Contains("\"12345678909\"", tela);
            // The dialog must be closed before the next menu. The maps item yields an Android geo
            // URI carrying a query.
            tela = Faz("dialog OK", "click imageViewMenu:0", "menu item_maps");
            Assert.Contains("geo:0,0?q=", tela);

            // The client's título screen lists 5001 and 5002: 2 rows, 200.00 in all.
            tela = Faz("click imageViewMenu:0", "menu item_titulos");
            Assert.Contains("TitulosDetalhesListAcitivity \"MARIA SOUZA\"", tela);
            Assert.Contains("Total: 200.00", tela);
            Assert.Contains("2 rows", tela);
        }

        /// <summary>Emptying the search box after a submitted search shows the whole list again.</summary>
        [Fact]
        public void Pesquisa_esvaziada_mostra_a_lista_toda()
        {
            BancoDoCelular();
            Runner.Start(typeof(ClientesListAcitivity));
            Assert.Contains("1 rows", Faz("type searchView maria"));
            // Typing an empty string clears the submitted search, and all 3 rows come back.
            Assert.Contains("3 rows", Faz("type searchView "));
        }

        /// <summary>Online, a new client goes to the ERP's CLIENTES and to the phone.</summary>
        [Fact]
        public void Cliente_novo_online_fica_no_erp_e_no_celular()
        {
            erp = new ErpBanco();
            // Store 1 already has client 14 with sequence 4, so the new client is not the first
            // row of its store.
            erp.Exec("INSERT INTO CLIENTES (CODIGO, CODLOJA, SEQUENCIA, NOME) VALUES (14, 1, 4, 'ANTIGO')");
            Runner.Start(typeof(CadastroClienteActivity));
            // Saving syncs to the ERP, which stores the typed name uppercased.
            Assert.Contains("Cliente sincronizado com sucesso", Faz("type txtNome Joao Neto", "type txtCnpjCpf 11.444.777/0001-61", "click btnSalvar"));
            Assert.Equal("JOAO NETO", erp.Scalar("SELECT NOME FROM CLIENTES WHERE CGC_CPF = '11.444.777/0001-61'"));
            // The phone copy is found by the CNPJ exactly as it was typed, with its punctuation.
            using (var dao = new ClientesDao()) Assert.NotNull(dao.GetForCnpjCpfAsync("11.444.777/0001-61").Result);
        }

        /// <summary>Offline, a new client is sent to the cloud and stored on the phone once.</summary>
        [Fact]
        public void Cliente_novo_offline_e_listado_uma_vez()
        {
            BancoDoCelular();
            Configuracoes.grupoEmpresa = Cloud.NovoGrupo("11222333000181");
            using (var dao = new ConexaoDao()) dao.InsertAsync(new Conexao { source = "erp", catalog = "LOJA" }).Wait(); // as the store choice left it
            Runner.Start(typeof(CadastroClienteActivity));
            Faz("type txtNome Joao Neto", "type txtCnpjCpf 111.444.777-35", "click btnSalvar");
            // 3 seeded clients plus the new one. A second copy of the new client would make 5.
            Assert.Contains("4 rows", Runner.Start(typeof(ClientesListAcitivity)));
        }

        /// <summary>Clients to visit from today to a week later; the menu opens their títulos.</summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Clientes_do_dia_de_visita(bool offline)
        {
            if (offline) BancoDoCelular(); else BancoDoErp();
            var tela = Runner.Start(typeof(ClientesDiaVisitaAcitivity));
            // The title gives the window from today's day to seven days later.
            Assert.Contains($"Visitas dos dias {Hoje} a {Hoje + 7}", tela);
            Assert.Contains("2 rows", tela);
            Assert.Contains("MARIA SOUZA", tela);
            Assert.Contains("ANA PAULA", tela);
            Assert.DoesNotContain("JOSE LIMA", tela);

            // Row order is not fixed. The menu index comes from where client 103's name appears in
            // the screen text: 0 if it comes before client 101's, 1 otherwise.
            tela = Faz($"click imageViewMenu:{(tela.IndexOf("ANA PAULA") < tela.IndexOf("MARIA") ? 0 : 1)}", "menu titulos");
            Assert.Contains("TitulosDetalhesListAcitivity \"ANA PAULA\"", tela);
            Assert.Contains("Total: 10.00", tela);
        }

        /// <summary>Every client's títulos with its total and the grand total; a search; one client's títulos.</summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Titulos_de_todos_e_de_um_cliente_com_totais(bool offline)
        {
            if (offline) BancoDoCelular(); else BancoDoErp();
            var tela = Runner.Start(typeof(TitulosListAcitivity));
            // One row per client with títulos: 200.00 for 101 and 10.00 for 103, 210.00 together.
            Assert.Contains("Total: 210.00", tela);
            Assert.Contains("2 rows", tela);
            Assert.Contains("\"200.00\"", tela);

            tela = Faz("type searchView ANA");
            Assert.Contains("Total: 10.00", tela);
            Assert.DoesNotContain("MARIA", tela);

            // Clearing the search brings both rows back. Row 1 is client 101's, and opening it
            // lists its títulos with their notes.
            tela = Faz("type searchView ", "item listView 1");
            Assert.Contains("TitulosDetalhesListAcitivity \"MARIA SOUZA\"", tela);
            Assert.Contains("\"PARCELA 1\"", tela);
            Assert.Contains("Total: 200.00", tela);
        }

        /// <summary>A search on the visit-day screen adds the clients it finds to those of the week.</summary>
        [Fact]
        public void Pesquisa_no_dia_de_visita_acrescenta_os_achados()
        {
            BancoDoCelular();
            Runner.Start(typeof(ClientesDiaVisitaAcitivity));
            var tela = Faz("type searchView JOSE");
            // The two clients of the week, plus client 102 found by the search.
            Assert.Contains("3 rows", tela);
            Assert.Contains("JOSE LIMA", tela);
        }

        /// <summary>Without the ERP connection the list stays empty and the error is shown.</summary>
        [Fact]
        public void Sem_conexao_com_o_erp_mostra_o_erro_e_lista_vazia()
        {
            // An ERP object with no connection string. The screen reports the empty string, and
            // after the dialog it shows no rows and a zero total.
            erp = new ErpBanco(conexao: false);
            var tela = Runner.Start(typeof(TitulosListAcitivity));
            Assert.Contains("String de conexão vazia.", tela);
            tela = Faz("dialog Ok");
            Assert.Contains("0 rows", tela);
            Assert.Contains("Total: 0.00", tela);
        }

        public override void Dispose()
        {
            // The base first, then the ERP object, which is null in the offline tests.
            base.Dispose();
            erp?.Dispose();
        }
    }
}
