/*
 * Drives the order editor in offline mode, with the phone database seeded by Banco. It checks the
 * screen text and the rows the DAOs read back for the current order, whose code is held in
 * Configuracoes.pedido. The editor's tabs are 0 for the client, 1 for items and 2 for closing.
 * AdicionaProduto starts the editor, picks client 5 and types a product search, leaving the
 * add-item dialog open for the test. Parameters, promotions and the user live in static
 * Configuracoes fields, so the constructor resets them and tests set listParametro before opening.
 * Release tests answer from another thread through Responde while the app waits.
 */
using Android.Content;
using ForcaDeVendas.Dominio;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Tests.Cloud;
using ForcaDeVendas.Tests.Erp;
using PDVMobile.Activitys;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace ForcaDeVendas.Tests.App
{
    /// <summary>The order editor (client, items, releases, discount on the order, closing).</summary>
    public class OrcamentoTests : AppTeste
    {
        public OrcamentoTests(CloudApiFixture cloud) : base(cloud)
        {
            // The license is given here with the CNPJ in its formatted form.
            Licenciado("11.222.333/0001-81");
            Configuracoes.modoOffLine = true;
            Configuracoes.empresa = new Empresa { codigo = 1, token = "T1", codigoRamo = 1, cnpjCpf = "11222333000181" };
            Configuracoes.usuario = new UsuarioErp { codigoFuncionario = 4, nome = "ANA", acesso = new string('1', 300) };
            Configuracoes.grupoEmpresa = new GrupoEmpresa { id = 1 };
            // Cleared because the field is static: a promotion left by another test would change
            // the prices here.
            Configuracoes.promocaoItems = null;
        }

        /// <summary>The phone database with the consumer (0), a client and a product with its store price.</summary>
        SQLite.SQLiteConnection Banco(double fatorCaixaMetros = 0, double qtdMinimaAtacado = 0, double preco02 = 0, double estoque = 100)
        {
            // Returns the open connection, so tests can add rows or run UPDATEs before opening the
            // editor. Nothing here closes it.
            var db = new ContextPdvMobile().db;
            // Client 0 is the consumer. Client 5 is the one the tests pick by searching for its
            // name.
            db.Insert(new Cliente { codigo = 0, nome = "CONSUMIDOR", pessoa_fj = "F", cnpjCpf = "000.000.000-00", ativo = 1 });
            db.Insert(new Cliente { codigo = 5, nome = "MARIA SILVA", pessoa_fj = "F", cnpjCpf = "529.982.247-25", endereco = "RUA A", cidade = "RECIFE", ativo = 0 });
            db.Insert(new Produto { codigo = 10, codigoLoja = 1, codigoRamo = 1, nome = "CIMENTO", unidade = "SC", ativo = "S", fatorCaixaMetros = fatorCaixaMetros });
            // Price 30 with at most 10% discount or surcharge, and stock 100 unless given.
            // qtd_minima_atacado and preco02 feed the wholesale test.
            db.Insert(new PrecoProduto { codigoLoja = 1, codigoRamo = 1, produtoCodigo = 10, produtoNome = "CIMENTO", precoVenda = 30, precoAvenda = 30, precoAremar = 30, precoRemarcacao = 30, diferido = "N", estoque_atual = estoque, estoque_loja = estoque, descontoMaximo = 10, acrescimoMaximo = 10, qtd_minima_atacado = qtdMinimaAtacado, preco02 = preco02 });
            db.Insert(new FormaPagamento { codigo = 1, codigoloja = 1, nome = "BOLETO", vendaExterna = "S" });
            // Plan 30/60 uses prazo 7: two boleto parcels, at 30 and 60 days.
            db.Insert(new PlanoPagamento { codigo = 1, codigoLoja = 1, codigoPrazo = 7, nome = "30/60", quantidadeParcela = 2, vendaExterna = "S" });
            db.Insert(new PrazosItem { codigPrazoItem = 7, parcela = 1, dias = 30, codigoFormaPagamento = 1, formaPagamentoNome = "BOLETO" });
            db.Insert(new PrazosItem { codigPrazoItem = 7, parcela = 2, dias = 60, codigoFormaPagamento = 1, formaPagamentoNome = "BOLETO" });
            return db;
        }

        string Abre(Intent intent = null) => Runner.Start(typeof(OrcamentoActivity), intent);

        static Pedido Gravado()
        {
            // Reads the current order by the code kept in Configuracoes.pedido.
            using (var dao = new PedidoDao()) return dao.GetAsync(Configuracoes.pedido.codigo).Result;
        }

        List<ItensPedido> Itens()
        {
            using (var dao = new ItensPedidoDao()) return dao.GetIdPedidoAsync(Configuracoes.pedido.codigo).Result;
        }

        /// <summary>A new order is stored at once; the chosen client goes on it.</summary>
        [Fact]
        public void Novo_pedido_escolhe_o_cliente_e_fica_gravado()
        {
            Banco();
            // The order is stored as soon as the editor opens.
            Assert.Contains("Pedido iniciado com sucesso.", Abre());
            var tela = Faz("type searchView MARIA", "click btnPesquisar", "item lv_clientes 0");
            Assert.Contains("#edtNome \"MARIA SILVA\"", tela);
            // Client 5 and the user's name are on the stored order before any closing.
            Assert.Equal(5, Gravado().codigoCliente);
            Assert.Equal("ANA", Gravado().nomeUsuario);
        }

        /// <summary>The client tab keeps its fields after a round trip through the closing tab.</summary>
        [Fact]
        public void Aba_do_cliente_guarda_os_campos_ao_voltar()
        {
            Banco();
            Abre();
            // Picks client 5, moves to the closing tab and then back to the client tab.
            Faz("type searchView MARIA", "click btnPesquisar", "item lv_clientes 0", "item tabs 2");
            var tela = Faz("item tabs 0");
            Assert.Contains("#edtNome \"MARIA SILVA\"", tela);
            Assert.Contains("#edtEndereco \"RUA A\"", tela);
        }

        /// <summary>An inactive client is not taken: it asks for a release, which opens the supervisor's login.</summary>
        [Fact]
        public void Cliente_inativo_pede_liberacao_pelo_login_do_supervisor()
        {
            var db = Banco();
            // Client 6 is stored with ativo = 1, the value the editor answers with 'Cliente
            // inativo'. Client 5, with ativo = 0, is taken.
            db.Insert(new Cliente { codigo = 6, nome = "JOAO INATIVO", pessoa_fj = "F", cnpjCpf = "111.444.777-35", ativo = 1 });
            Abre();
            var tela = Faz("type searchView JOAO", "click btnPesquisar", "item lv_clientes 0");
            Assert.Contains("Cliente inativo", tela);
            // The release dialog's password button opens the supervisor login.
            tela = Faz("dialog Solicitar liberação", "click btn_senha");
            Assert.Contains("#txt_login", tela);
            // Until a release is given, the order does not take client 6.
            Assert.NotEqual(6, Gravado().codigoCliente);
        }

        /// <summary>A client added from the editor is taken without a release, and its order is sent now.</summary>
        [Fact]
        public void Cliente_novo_e_vendido_sem_liberacao_e_o_pedido_enviado()
        {
            Banco();
            // A company group from the cloud, so the closed order can be sent there.
            Configuracoes.grupoEmpresa = Cloud.NovoGrupo("11222333000181");
            using (var dao = new ConexaoDao()) dao.InsertAsync(new Conexao { source = "erp", catalog = "LOJA" }).Wait(); // as the store choice left it
            Abre();
            // Adds a client from the editor's menu. Its name is stored uppercased.
            Faz("menu action_new", "type txtNome Pedro Novo", "type txtCnpjCpf 168.995.350-09", "click btnSalvar");
            var tela = Faz("type searchView PEDRO", "click btnPesquisar", "item lv_clientes 0");
            Assert.DoesNotContain("Cliente inativo", tela);
            Assert.Contains("#edtInserirCnpjCpf \"168.995.350-09\"", tela);
            // Adds 3 sacks at 30, then moves to the closing tab.
            Faz("item tabs 1", "type searchViewProduto CIM", "type txtAditionarProduto_Qtd 3", "dialog Adicionar", "item tabs 2");
            // Closing without choosing 'sync later' sends the order at once.
            Assert.Contains("Pedido sincronizado com sucesso", Faz("menu action_fecharVenda", "dialog Salvar"));
            // The first order in the cloud's pedido list carries the new client's uppercased name.
            Assert.Equal("PEDRO NOVO", (string)JArray.Parse(Cloud.Le(Configuracoes.grupoEmpresa.token, "pedido"))[0]["nomeCliente"]);
        }

        /// <summary>A product found by name goes in with its quantity; the sale closes in two parcels.</summary>
        [Fact]
        public void Item_com_quantidade_e_fechamento_em_duas_parcelas()
        {
            Banco();
            Abre();
            Faz("type searchView MARIA", "click btnPesquisar", "item lv_clientes 0", "item tabs 1");
            // With stock, searching by the start of the name opens the add-item dialog.
            var tela = Faz("type searchViewProduto CIM");
            Assert.Contains("Adicionar produto", tela);
            tela = Faz("type txtAditionarProduto_Qtd 3", "dialog Adicionar");
            var item = Assert.Single(Itens());
            Assert.Equal(3, (double)item.quantidade);
            // 3 × 30 = 90, also shown as the order total.
            Assert.Equal(90, (double)item.valorTotal, 2);
            Assert.Contains("#txtValorTotal \"90.00\"", tela);

            tela = Faz("item tabs 2");
            // Plan 30/60 gives 2 parcels.
            Assert.Contains("#listViewParcelas 2 rows", tela);
            // The code is kept before closing, and the parcels are read by it afterwards.
            var codigo = Configuracoes.pedido.codigo;
            Assert.Contains("Deseja realmente fechar esse pedido?", Faz("menu action_fecharVenda"));
            tela = Faz("click rButtonSincVendaDepois", "dialog Salvar");
            Assert.Contains("Pedido salvo com sucesso.", tela);
            // The parcels add back up to the order's 90.
            using (var dao = new ParcelamentoPedidoDao()) Assert.Equal(90, dao.GetListAsync(codigo).Result.Sum(p => p.valorTotal), 2);
        }

        /// <summary>Opens the add-item dialog for the product, on an order for MARIA.</summary>
        string AdicionaProduto(string busca = "CIM")
        {
            // Starts the editor on each call, picks client 5 and goes to the items tab. The search
            // then opens the add-item dialog for the product found.
            Abre();
            Faz("type searchView MARIA", "click btnPesquisar", "item lv_clientes 0", "item tabs 1");
            return Faz("type searchViewProduto " + busca);
        }

        /// <summary>A discount, then a surcharge in its place, change the item's total.</summary>
        [Fact]
        public void Desconto_e_acrescimo_no_item()
        {
            Banco();
            AdicionaProduto();
            // The second, fresh start shows the dialog's quantity at its default of 1.
            Assert.Contains("#txtAditionarProduto_Qtd \"1\"", AdicionaProduto());
            var tela = Faz("type txtAditionarProduto_Qtd 3", "type txtAditionarProduto_DescontoPercentual 5");
            // 3 × 30 = 90, less 5%, gives 85.50.
            Assert.Contains("#txtAditionarProduto_Total \"85.50\"", tela);
            // The surcharge takes the discount's place: 90 × 1.02 = 91.80, not 85.50 × 1.02 =
            // 87.21.
            tela = Faz("type txtAditionarProduto_AcrescimoPercentual 2", "dialog Adicionar");
            var item = Assert.Single(Itens());
            Assert.Equal(91.80, (double)item.valorTotal, 2);
        }

        /// <summary>Rule: a discount typed before the quantity changes goes on the new quantity's total.</summary>
        [Fact]
        public void Desconto_no_item_vale_para_a_nova_quantidade()
        {
            Banco();
            AdicionaProduto();
            var tela = Faz("type txtAditionarProduto_Qtd 3", "type txtAditionarProduto_DescontoPercentual 5", "type txtAditionarProduto_Qtd 4");
            // The 5% typed before the change applies to 4 units: 4 × 30 = 120, and 120 × 0.95 =
            // 114.00.
            Assert.Contains("#txtAditionarProduto_Total \"114.00\"", tela);
            Faz("dialog Adicionar");
            Assert.Equal(114, (double)Assert.Single(Itens()).valorTotal, 2);
        }

        /// <summary>Rule: a quantity above the stock leaves the item out of the order.</summary>
        [Fact]
        public void Quantidade_acima_do_estoque_nao_entra_no_pedido()
        {
            Banco(estoque: 5);
            AdicionaProduto();
            // 3 units are within the stock of 5. 6 exceed it and bring the warning.
            Assert.Contains("Estoque máximo de 5", Faz("type txtAditionarProduto_Qtd 3", "type txtAditionarProduto_Qtd 6"));
            Faz("dialog Adicionar");
            // Adicionar with the too-large quantity stores no item.
            Assert.Empty(Itens());
        }

        /// <summary>Rule: a product flagged for the deferred price keeps the retail price while the deferred price is not set up.</summary>
        [Fact]
        public void Sem_preco_diferido_configurado_vale_o_preco_de_varejo()
        {
            // Marks the product as deferred with price 40. The dialog still shows the retail
            // 30.00.
            Banco().Execute("UPDATE PrecosProduto SET diferido = 'S', precoDiferido = 40");
            Assert.Contains("#txtAditionarProduto_ValorUnitario \"30.00\"", AdicionaProduto());
        }

        /// <summary>Rule: a discount above the product's limit is cut to the limit, with one warning.</summary>
        [Fact]
        public void Desconto_acima_do_limite_fica_no_limite()
        {
            Banco();
            AdicionaProduto();
            var tela = Faz("type txtAditionarProduto_Qtd 3", "type txtAditionarProduto_DescontoPercentual 50");
            // descontoMaximo 10 cuts the 50% to 10.00: 90 × 0.90 = 81.00. The warning appears once
            // in the screen text.
            Assert.Contains("#txtAditionarProduto_DescontoPercentual \"10.00\"", tela);
            Assert.Contains("#txtAditionarProduto_Total \"81.00\"", tela);
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(tela, "Desconto máximo de 10%"));
        }

        /// <summary>
        /// An active parameter with its flags, table type and optional value, in the shape the
        /// editor reads from Configuracoes.listParametro.
        /// </summary>
        static Parametro Param(string flags, int tipo, string valor = null) => new Parametro { flags = flags, tipoTabela = tipo, status = true, valor = valor };

        /// <summary>Runs the answer on another thread while the app waits for it: retries until it reports done.</summary>
        static void Responde(Func<bool> resposta) => Task.Run(() =>
        {
            // Up to 300 tries, 100 ms apart, about 30 seconds. Task.Run returns at once, so the
            // caller goes on to the step the app waits on.
            for (int i = 0; i < 300; i++)
            {
                // A throw counts as not done yet. If the answer never reports done, the loop
                // simply ends.
                try { if (resposta()) return; } catch (Exception) { }
                Thread.Sleep(100);
            }
        });

        /// <summary>A promotion by quantity gives its price from its quantity on, and locks the discount.</summary>
        [Fact]
        public void Preco_da_promocao_por_quantidade()
        {
            Banco();
            // Quantity promotion: price 25 instead of 30 from 5 units on.
            Configuracoes.promocaoItems = new List<ProdutoPromocaoItem> { new ProdutoPromocaoItem { codigoProduto = 10, ativo = "S", precoRemar = 30, precoPromocional = 25, quantidadePromocional = 5,
                promocao = new ProdutoPromocao { codigoTipo = 13, tipoNome = "QUANTIDADE" } } };
            // At the dialog's 1 unit, 4 more reach the promotion's 5.
            Assert.Contains("adicione mais 4, para entrar na promoção", AdicionaProduto());
            var tela = Faz("type txtAditionarProduto_Qtd 5");
            Assert.Contains("#txtAditionarProduto_ValorUnitario \"25.00\"", tela);
            Assert.Contains("Produto entrou em promoção.", tela);
            // The discount field is disabled while the promotion price applies.
            Assert.Contains("the view is disabled", Faz("type txtAditionarProduto_DescontoPercentual 5"));
            Faz("dialog Adicionar");
            // 5 × 25 = 125.
            Assert.Equal(125, (double)Assert.Single(Itens()).valorTotal, 2);
        }

        /// <summary>From the wholesale minimum on, the wholesale table's price applies.</summary>
        [Fact]
        public void Preco_de_atacado_a_partir_da_quantidade_minima()
        {
            Banco(qtdMinimaAtacado: 10, preco02: 24);
            // Automatic price-table change, with PCO_02 as the wholesale table that supplies
            // preco02.
            Configuracoes.listParametro = new List<Parametro> { Param("MUDANCA_AUTOM_TABPRECO", 2), Param("TAB_ATACADO", 1, "PCO_02") };
            // 1 unit against a minimum of 10 leaves 9 to go.
            Assert.Contains("Produto atacarejo, adicione mais 9.", AdicionaProduto());
            var tela = Faz("type txtAditionarProduto_Qtd 10");
            Assert.Contains("#txtAditionarProduto_ValorUnitario \"24.00\"", tela);
            // 10 × 24 = 240.00.
            Assert.Contains("#txtAditionarProduto_Total \"240.00\"", tela);
            Faz("dialog Adicionar");
            Assert.Equal(240, (double)Assert.Single(Itens()).valorTotal, 2);
        }

        /// <summary>The floor-area calculator opens over the item and its boxes become the quantity.</summary>
        [Fact]
        public void Calculadora_de_piso_preenche_a_quantidade()
        {
            Banco(fatorCaixaMetros: 2.5);
            // With this parameter and a box factor, the product search opens the floor calculator
            // first.
            Configuracoes.listParametro = new List<Parametro> { Param("CALCULO_QTD_CAIXAPISO", 2) };
            Assert.Contains("Cálculo de caixa de piso", AdicionaProduto());
            var tela = Faz("type comprimento 4", "type largura 3");
            // 4 × 3 = 12 m². At 2.5 m² per box that is 4.8, rounded up to 5 boxes.
            Assert.Contains("#qtCaixaNecessaria \"5.00\"", tela);
            tela = Faz("dialog Adicionar");
            Assert.Contains("#txtAditionarProduto_Qtd \"5\"", tela);
            // 5 boxes × 30 = 150.00.
            Assert.Contains("#txtAditionarProduto_Total \"150.00\"", tela);
        }

        /// <summary>An item added after a floor item, without the calculator, stores no floor record.</summary>
        [Fact]
        public void So_o_item_da_calculadora_guarda_o_registro_de_piso()
        {
            var db = Banco(fatorCaixaMetros: 2.5);
            // Product 11 has no box factor, so it is added without the calculator.
            db.Insert(new Produto { codigo = 11, codigoLoja = 1, codigoRamo = 1, nome = "AREIA", unidade = "M3", ativo = "S" });
            db.Insert(new PrecoProduto { codigoLoja = 1, codigoRamo = 1, produtoCodigo = 11, produtoNome = "AREIA", precoVenda = 20, precoAvenda = 20, precoAremar = 20, precoRemarcacao = 20, diferido = "N", estoque_atual = 100, estoque_loja = 100 });
            Configuracoes.listParametro = new List<Parametro> { Param("CALCULO_QTD_CAIXAPISO", 2) };
            AdicionaProduto();
            // The first Adicionar closes the calculator and the second adds the floor item.
            // Product 11 is then searched and added.
            Faz("type comprimento 4", "type largura 3", "dialog Adicionar", "dialog Adicionar", "type searchViewProduto AREIA", "dialog Adicionar");
            Assert.Equal(2, Itens().Count);
            // Only product 10, the calculator's item, has a floor record.
            using (var dao = new PedidoInforPisosDao()) Assert.Equal(10, Assert.Single(dao.GetListAsync(Configuracoes.pedido.codigo).Result).codigoProduto);
        }

        /// <summary>An item's row menu edits its quantity and removes it.</summary>
        [Fact]
        public void Edita_e_remove_o_item()
        {
            Banco();
            AdicionaProduto();
            Faz("type txtAditionarProduto_Qtd 3", "dialog Adicionar");
            var tela = Faz("click imageViewMenu:0", "menu item_editar");
            // The edit dialog shows the stored quantity with three decimals.
            Assert.Contains("#txtAditionarProduto_Qtd \"3.000\"", tela);
            tela = Faz("type txtAditionarProduto_Qtd 4", "dialog Adicionar");
            // 4 × 30 = 120, also shown as the net total.
            Assert.Equal(120, (double)Assert.Single(Itens()).valorTotal, 2);
            Assert.Contains("Líquido R$ 120.00", tela);
            // The plus button raises the edited quantity from 4 to 5, and the edit is then
            // cancelled.
            Assert.Contains("#txtAditionarProduto_Qtd \"5\"", Faz("click imageViewMenu:0", "menu item_editar", "click btnAditionarProduto_QtdMais"));
            Faz("dialog Cancelar");
            tela = Faz("click imageViewMenu:0", "menu item_remover", "dialog Sim");
            Assert.Contains("Item removido com sucesso", tela);
            Assert.Empty(Itens());
        }

        /// <summary>Above the limit the discount asks for a release; the supervisor's login raises the limit to the fiscal one.</summary>
        [Fact]
        public void Desconto_liberado_pelo_login_do_supervisor()
        {
            var db = Banco();
            // User 9 is a cash supervisor of store token T1, with the password stored as Erp.Senha
            // of '123'.
            db.Insert(new UsuarioErp { codigo = 9, nome = "CARLOS", tokenLoja = "T1", senha = ForcaDeVendas.Dominio.Helpers.Erp.Senha("123"), efiscal = true });
            // Once released, the fiscal limit of 30% replaces the product's 10%.
            Configuracoes.listParametro = new List<Parametro> { Param("DESCMAXIMO_FISCAL", 1, "30") };
            AdicionaProduto();
            Faz("type txtAditionarProduto_Qtd 3", "click btnLiberarSenha", "click btn_senha_supervisor", "type txt_login CARLOS", "type txt_senha 999");
            // Password 999 does not match the stored one.
            Assert.Contains("Login ou senha incorreto.", Faz("click btn_logar"));
            var tela = Faz("type txt_senha 123", "click btn_logar");
            Assert.Contains("Cliente liberado com sucesso.", tela);
            tela = Faz("type txtAditionarProduto_DescontoPercentual 25");
            Assert.Contains("#txtAditionarProduto_DescontoPercentual \"25\"", tela);
            // 25% is within the fiscal 30%: 90 × 0.75 = 67.50.
            Assert.Contains("#txtAditionarProduto_Total \"67.50\"", tela);
        }

        /// <summary>Online: the release asked in the ERP's REMOTO table; the answer there takes the client.</summary>
        [Fact]
        public void Cliente_liberado_pela_tabela_REMOTO_do_erp()
        {
            // Online: the ERP object lives while the editor runs and is disposed at the end.
            using (var erp = new ErpBanco())
            {
                Configuracoes.empresa.cnpjCpf = "11222333000181";
                // Client 6 has ATVINAT 'S' and is the one reported inactive. Client 0 is the
                // consumer.
                erp.Exec("INSERT INTO CLIENTES (CODIGO, CODLOJA, NOME, RAZAO, CIDADE, ATVINAT, CGC_CPF) VALUES (0, 1, 'CONSUMIDOR', '', 'RECIFE', 'N', ''), (6, 1, 'JOAO INATIVO', '', 'RECIFE', 'S', '11144477735')");
                // An earlier answered request: the ERP numbers the next one from it.
                erp.Exec("INSERT INTO REMOTO (CODIGO, CODLOJA, SEQUENCIA, CODIGOCLI, USUARIOPDV, RESPONDIDO, LIBERADO, FLAG) VALUES (1001, 1, 100, 5, 'OUTRO', 'SIM', 'NAO', 'NAO')");
                Abre();
                Assert.Contains("Cliente inativo", Faz("type searchView JOAO", "click btnPesquisar", "item lv_clientes 0"));
                // Answers every unanswered request. The UPDATE changes a row only once the app has
                // written its own, so the retries wait for it.
                Responde(() => erp.Exec("UPDATE REMOTO SET RESPONDIDO = 'SIM', LIBERADO = 'SIM' WHERE RESPONDIDO = 'NAO'") > 0);
                // The supervisor button asks through REMOTO and waits for the answer.
                var tela = Faz("dialog Solicitar liberação", "click btn_supervisor");
                Assert.Contains("Cliente liberado com sucesso.", tela);
                Assert.Contains("#edtNome \"JOAO INATIVO\"", tela);
                // After the release, no request under the seller's name is left in REMOTO.
                Assert.Equal(0L, Convert.ToInt64(erp.Scalar("SELECT COUNT(*) FROM REMOTO WHERE USUARIOPDV = 'ANA'")));
            }
        }

        /// <summary>Offline: the release goes to a manager's device through the API's messaging; its answer takes the client.</summary>
        [Fact]
        public void Cliente_liberado_pela_mensagem_da_api()
        {
            var db = Banco();
            // Client 6 is stored with ativo = 1, the value the editor reports as inactive.
            db.Insert(new Cliente { codigo = 6, nome = "JOAO INATIVO", pessoa_fj = "F", cnpjCpf = "111.444.777-35", ativo = 1 });
            // A store 1 device; the request is addressed to its id.
            db.Insert(new MobileDispositivo { codigo = 1, nome = "GERENTE", idDispositivo = "DEV-GERENTE", codigoLoja = 1 });
            Abre();
            // The permission button asks through the API's messaging.
            Faz("type searchView JOAO", "click btnPesquisar", "item lv_clientes 0", "dialog Solicitar liberação", "click btn_permissao");
            Responde(() =>
            {
                var lista = JArray.Parse(Cloud.Le(null, "messaging"));
                // The unanswered request sent to that device. If there is none yet, the loop tries
                // again.
                var pedido = lista.FirstOrDefault(m => (string)m["tokenDevice"] == "DEV-GERENTE" && !(bool)m["respondido"]);
                if (pedido == null) return false;
                pedido["respondido"] = true;
                // Marked answered with resposta 2, and the whole list is written back.
                pedido["resposta"] = 2;
                Cloud.Grava(null, "messaging", lista);
                return true;
            });
            // Picks the first device in the list; the answer then takes client 6.
            var tela = Faz("item list 0");
            Assert.Contains("Cliente liberado com sucesso.", tela);
            Assert.Contains("#edtNome \"JOAO INATIVO\"", tela);
        }

        /// <summary>A discount on the whole order, within the seller's limit, goes to the order's total.</summary>
        [Fact]
        public void Desconto_no_total_do_pedido()
        {
            Banco();
            // Order discount of at most 10%, PARAM16 with value 0, and no ERP settings.
            Configuracoes.listParametro = new List<Parametro> { Param("PARAM16", 2, "0"), Param("DESCMAXIMO", 1, "10") };
            Configuracoes.listConfiguracoes = new List<ConfiguracaoErp>();
            AdicionaProduto();
            Faz("type txtAditionarProduto_Qtd 3", "dialog Adicionar", "item tabs 2");
            var tela = Faz("menu action_desconto", "type txtPercentual 20");
            // 20% is above the 10% limit.
            Assert.Contains("Desconto máximo de 10%", tela);
            tela = Faz("type txtPercentual 5");
            // 90 less 5% gives 85.50.
            Assert.Contains("#lbl_valor_liquido \"85.50\"", tela);
            tela = Faz("dialog Aplicar");
            Assert.Contains("Pedido atualizada com sucesso.", tela);
            // The stored order total follows the applied discount.
            Assert.Equal(85.50, (double)Gravado().valorTotalVenda, 2);
        }

        /// <summary>Rule: a discount typed on the whole order and then cleared is not applied.</summary>
        [Fact]
        public void Desconto_apagado_no_total_do_pedido_nao_se_aplica()
        {
            Banco();
            Configuracoes.listParametro = new List<Parametro> { Param("PARAM16", 2, "0"), Param("DESCMAXIMO", 1, "10") };
            Configuracoes.listConfiguracoes = new List<ConfiguracaoErp>();
            AdicionaProduto();
            Faz("type txtAditionarProduto_Qtd 3", "dialog Adicionar", "item tabs 2");
            // Typing 5 and then clearing the field leaves no discount to apply.
            Faz("menu action_desconto", "type txtPercentual 5", "type txtPercentual ", "dialog Aplicar");
            // The total stays 3 × 30 = 90.
            Assert.Equal(90, (double)Gravado().valorTotalVenda, 2);
        }

        /// <summary>A surcharge on the whole order raises each line by its quantity, a promotion item's too, as the dialog previews; a discount leaves that item out.</summary>
        [Fact]
        public void Acrescimo_no_total_do_pedido()
        {
            var db = Banco();
            db.Insert(new Produto { codigo = 12, codigoLoja = 1, codigoRamo = 1, nome = "ARGAMASSA", unidade = "SC", ativo = "S" });
            db.Insert(new PrecoProduto { codigoLoja = 1, codigoRamo = 1, produtoCodigo = 12, produtoNome = "ARGAMASSA", precoVenda = 20, precoAvenda = 20, precoAremar = 20, precoRemarcacao = 20, diferido = "N", estoque_atual = 100, estoque_loja = 100 });
            // Product 12 is on a period promotion at 17 instead of 20, until 30 days from today.
            Configuracoes.promocaoItems = new List<ProdutoPromocaoItem> { new ProdutoPromocaoItem { codigoProduto = 12, ativo = "S", precoRemar = 20, precoPromocional = 17,
                promocao = new ProdutoPromocao { codigoTipo = 11, tipoNome = "PERIODO", dataFim = DateTime.Today.AddDays(30), horaFim = "23:59" } } };
            Configuracoes.listParametro = new List<Parametro> { Param("PARAM16", 2, "0"), Param("DESCMAXIMO", 1, "10") };
            Configuracoes.listConfiguracoes = new List<ConfiguracaoErp>();
            AdicionaProduto();
            // Cement 3 × 30 = 90 and product 12 at 6 × 17 = 102: 192 before any change on the
            // order.
            Faz("type txtAditionarProduto_Qtd 3", "dialog Adicionar", "type searchViewProduto ARG", "type txtAditionarProduto_Qtd 6", "dialog Adicionar", "item tabs 2");
            // A 5% surcharge on every line: 90 × 1.05 = 94.50 plus 102 × 1.05 = 107.10, 201.60 in
            // all.
            Assert.Contains("#lbl_valor_liquido \"201.60\"", Faz("menu action_desconto", "click r_button_acrescimo", "type txtPercentual 5"));
            Faz("dialog Aplicar");
            Assert.Equal(201.60, (double)Gravado().valorTotalVenda, 2);
            // A discount in its place leaves the promotion item at its price.
            Faz("menu action_desconto", "type txtPercentual 8", "dialog Aplicar");
            // The 8% discount replaces the surcharge and touches the cement only: 90 × 0.92 =
            // 82.80, plus 102, gives 184.80.
            Assert.Equal(184.80, (double)Gravado().valorTotalVenda, 2);
        }

        /// <summary>An entry and a due date changed in the parcel's dialog are stored with the closed order.</summary>
        [Fact]
        public void Entrada_e_vencimento_editado_no_fechamento()
        {
            Banco();
            AdicionaProduto();
            Faz("type txtAditionarProduto_Qtd 3", "dialog Adicionar", "item tabs 2");
            // An entry of 30 out of the 90.
            Assert.Contains("#txt_valor_total \"30.00\"", Faz("type txtEntrada 30"));
            // Opens row 1 of the parcel list and confirms the date picker as shown, which is
            // today.
            var tela = Faz("item listViewParcelas 1", "click txt_vencimento", "dialog OK");
            Assert.Contains("#txt_vencimento \"" + DateTime.Today.ToString("dd/MM/yyyy") + "\"", tela);
            var codigo = Configuracoes.pedido.codigo;
            // Ok closes the parcel dialog. The order is then closed and saved to sync later.
            Faz("dialog Ok", "menu action_fecharVenda", "click rButtonSincVendaDepois", "dialog Salvar");
            using (var dao = new ParcelamentoPedidoDao())
            {
                var parcelas = dao.GetListAsync(codigo).Result;
                // The parcels still add up to 90, one of them holds the entry of 30, and parcel 2
                // falls due today.
                Assert.Equal(90, parcelas.Sum(p => p.valorTotal), 2);
                Assert.Contains(parcelas, p => p.entrada == 30);
                Assert.Equal(DateTime.Today, parcelas.Single(p => p.parcela == 2).vencimento.Date);
            }
        }

        /// <summary>Rule: a fixed due day that a month lacks falls on that month's last day.</summary>
        [Fact]
        public void Dia_fixo_de_vencimento_que_o_mes_nao_tem_cai_no_ultimo_dia()
        {
            var db = Banco();
            // Fixed due days with four parcels. Parcels 3 and 4, at 90 and 120 days, are added to
            // prazo 7.
            db.Execute("UPDATE PlanoPagamentos SET diasFixosPrazo = 1, quantidadeParcela = 4");
            db.Insert(new PrazosItem { codigPrazoItem = 7, parcela = 3, dias = 90, codigoFormaPagamento = 1, formaPagamentoNome = "BOLETO" });
            db.Insert(new PrazosItem { codigPrazoItem = 7, parcela = 4, dias = 120, codigoFormaPagamento = 1, formaPagamentoNome = "BOLETO" });
            AdicionaProduto();
            // With fixed days, the closing tab asks for the due day.
            Assert.Contains("Informe o dia de vencimento da parcela.", Faz("type txtAditionarProduto_Qtd 3", "dialog Adicionar", "item tabs 2"));
            var tela = Faz("type txtDias 31", "dialog OK");
            Assert.DoesNotContain("error", tela, StringComparison.OrdinalIgnoreCase);
            // The first entry of the list is skipped. The three after it carry the fixed day.
            var vencimentos = Configuracoes.pedido.parcelamentoPedidoList.Skip(1).Select(p => p.vencimento).ToList();
            Assert.Equal(3, vencimentos.Count);
            // Day 31, or the month's last day when the month is shorter: the 30th in a 30-day
            // month, the 28th or 29th in February.
            Assert.All(vencimentos, v => Assert.Equal(Math.Min(31, DateTime.DaysInMonth(v.Year, v.Month)), v.Day));
        }

        /// <summary>Rule: a user who is not a cash supervisor releases nothing; the product's limit stays.</summary>
        [Fact]
        public void Login_de_quem_nao_e_fiscal_nao_libera_o_desconto()
        {
            var db = Banco();
            // The same password as in the fiscal test, but with efiscal false.
            db.Insert(new UsuarioErp { codigo = 9, nome = "PEDRO", tokenLoja = "T1", senha = ForcaDeVendas.Dominio.Helpers.Erp.Senha("123"), efiscal = false });
            Configuracoes.listParametro = new List<Parametro> { Param("DESCMAXIMO_FISCAL", 1, "30") };
            AdicionaProduto();
            var tela = Faz("click btnLiberarSenha", "click btn_senha_supervisor", "type txt_login PEDRO", "type txt_senha 123", "click btn_logar");
            Assert.Contains("Usuário não é fiscal de caixa.", tela);
            // Both dialogs are cancelled. A typed 25% is still cut to the product's 10.00.
            Assert.Contains("#txtAditionarProduto_DescontoPercentual \"10.00\"", Faz("dialog Cancelar", "dialog Cancelar", "type txtAditionarProduto_DescontoPercentual 25"));
        }

        /// <summary>Rule: a product without stock does not open the item dialog while selling without stock is off.</summary>
        [Fact]
        public void Produto_sem_estoque_nao_entra_no_pedido()
        {
            // Stock 0: the product search reports no stock and opens no dialog.
            Banco(estoque: 0);
            var tela = AdicionaProduto();
            Assert.Contains("Produto sem estoque", tela);
            Assert.DoesNotContain("Adicionar produto", tela);
        }
    }
}
