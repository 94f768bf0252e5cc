/*
 * UI tests drive the order screens through Runner and Faz, then check what is left in the phone's
 * SQLite database, in the cloud read back through Cloud.Le, or in files under Device. The
 * constructor fills the static Configuracoes with a licensed company, a user and a cloud group,
 * and stores a Conexao row, so every test starts offline with that store chosen. Grava and
 * GravaCliente put orders and a client straight into the database before a screen starts, and Le
 * reads an order back afterwards. Planilha and Texto build the xlsx files that the importer tests
 * open.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using ForcaDeVendas.Dominio;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Tests.Cloud;
using PDVMobile.Activitys;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ForcaDeVendas.Tests.App
{
    /// <summary>The order list, its row menu, details and sharing, import, new client.</summary>
    public class PedidosTests : AppTeste
    {
        /// <summary>
        /// One document number is used for the licence, the company record and the cloud group, so
        /// all three agree.
        /// </summary>
        const string Cnpj = "11.222.333/0001-81";

        public PedidosTests(CloudApiFixture cloud) : base(cloud)
        {
            // Licensing runs first, before the Configuracoes fields that the screens read are
            // filled.
            Licenciado(Cnpj);
            Configuracoes.empresa = new Empresa { codigo = 1, nome = "LOJA UM", token = "T1", cnpjCpf = Cnpj, fone = "8133330000", endereco = "RUA DA LOJA" };
            // The access string is 400 '1' characters, so any position a screen reads holds '1'.
            Configuracoes.usuario = new UsuarioErp { codigo = 9, nome = "ANA", codigoFuncionario = 7, acesso = new string('1', 400) };
            Configuracoes.grupoEmpresa = Cloud.NovoGrupo(Cnpj, "LOJA_TESTE");
            // Offline mode is the default here. The ERP sync test turns it off for its own run.
            Configuracoes.modoOffLine = true;
            Configuracoes.listConfiguracoes = new List<ConfiguracaoErp>();
            using (var dao = new ConexaoDao()) dao.InsertAsync(new Conexao { source = "erp", catalog = "LOJA_TESTE" }).Wait(); // as the store choice left it
        }

        /// <summary>An order of MARIA with two items, an address and one parcel, stored on the phone.</summary>
        static Pedido Grava(int codigo, string cliente = "MARIA SOUZA", bool sincronizado = false, string qrCode = null, int status = 10)
        {
            // codigoPedidoErp is 4821 only when sincronizado is true, so the list test can find
            // it. The NFC-e number 77 and series 1 are set only when a QR code is given, and they
            // match the Nfce row inserted below.
            var pedido = new Pedido
            {
                codigo = codigo, codigoLoja = 1, codigoEmpresa = 1, codigoCliente = 101, nomeCliente = cliente, cnpjCpf = "12345678909",
                codigoVendedor = 7, codigoPlano = 10, status = status, cancelado = "N", dataCadastro = new DateTime(2024, 3, 5, 14, 30, 0),
                emissao = new DateTime(2024, 3, 5), hora = "14:30", valorTotalProduto = 98, valorTotalVenda = 98, sincronizadoErp = sincronizado,
                codigoPedidoErp = sincronizado ? 4821 : 0, qrCodeNfce = qrCode, nomeUsuario = "ANA",
                numeroNfce = qrCode == null ? 0 : 77, serieNfce = qrCode == null ? 0 : 1
            };
            var db = new ContextPdvMobile().db;
            db.Insert(pedido);
            // The two items total 2 × 32.5 = 65 and 5 × 6.6 = 33. Together they make the 98 used
            // for valorTotalProduto, valorTotalVenda and the single parcel.
            db.Insert(new ItensPedido { pedidoCodigo = codigo, item = 1, codigoProduto = 500, produtoNome = "CIMENTO CP2", unidade = "SC", quantidade = 2, valorUnitario = 32.5, valorUnitarioLiquido = 32.5, valorTotal = 65 });
            db.Insert(new ItensPedido { pedidoCodigo = codigo, item = 2, codigoProduto = 501, produtoNome = "CAL HIDRATADA", unidade = "SC", quantidade = 5, valorUnitario = 6.6, valorUnitarioLiquido = 6.6, valorTotal = 33 });
            if (qrCode != null) db.Insert(new Nfce { codigoLoja = 1, NumeroNfce = 77, SerieNfce = 1, TipoAmbienteNfce = 1, ChaveNfce = "26240311222333000181650010000000771000000770", CnpjCpfCliente = "12345678909", QrCodeNfce = qrCode });
            db.Insert(new PedidoEndereco { pedidoCodigo = codigo, nome = cliente, endereco = "RUA A", cidade = "RECIFE", estado = "PE" });
            db.Insert(new ParcelamentoPedido { pedidoCodigo = codigo, parcela = 1, codigoFormaPagamento = 4, valorTotal = 98, valorBruto = 98, emissao = new DateTime(2024, 3, 5), vencimento = new DateTime(2024, 4, 4), formaPagamentoNome = "CARTAO" });
            // Every order uses codigoPlano 10, but the plan is inserted only with order 1, so
            // calling Grava for both 1 and 2 does not store it twice.
            if (codigo == 1) db.Insert(new PlanoPagamento { codigo = 10, codigoPrazo = 10, codigoLoja = 1, nome = "30 DIAS", quantidadeParcela = 1 });
            // The connection is closed before the test starts a screen, which opens its own.
            db.Close();
            return pedido;
        }

        public override void Dispose()
        {
            // Clears the bonded-printer list that the print test sets, so it does not carry over
            // to other tests through the process environment.
            Environment.SetEnvironmentVariable("PDV_BT_BONDED", null);
            base.Dispose();
        }

        /// <summary>
        /// Client code 101 and store 1 match the orders Grava writes. Only the document and the
        /// credit limit change from test to test.
        /// </summary>
        static void GravaCliente(double limiteCredito = 0, string cnpjCpf = "12345678909")
        {
            using (var dao = new ClientesDao()) dao.InsertAsync(new Cliente { codigo = 101, codigoloja = 1, nome = "MARIA SOUZA", cnpjCpf = cnpjCpf, pessoa_fj = "F", limiteCredito = limiteCredito }).Wait();
        }

        /// <summary>
        /// Returns null when no order has that code, which the removal tests rely on.
        /// </summary>
        static Pedido Le(int codigo) { using (var dao = new PedidoDao()) return dao.GetAsync(codigo).Result; }

        /// <summary>A workbook as a spreadsheet program writes it (texts in the shared string table).</summary>
        static void Planilha(string arquivo, string aba, params object[][] linhas)
        {
            // Disposing the document at the end of the using block writes the file to disk.
            using (var doc = SpreadsheetDocument.Create(arquivo, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                var wb = doc.AddWorkbookPart();
                wb.Workbook = new Workbook();
                var textos = wb.AddNewPart<SharedStringTablePart>();
                textos.SharedStringTable = new SharedStringTable();
                var folha = wb.AddNewPart<WorksheetPart>();
                var dados = new SheetData();
                folha.Worksheet = new Worksheet(dados);
                // Row l of linhas becomes spreadsheet row l + 1, and value c goes in column letter
                // 'A' + c, so at most 26 columns can be written. Strings are stored in the shared
                // string table and the cell keeps their index. Other values are written as numbers
                // in invariant culture, so 32.5 stays "32.5" under any locale.
                for (int l = 0; l < linhas.Length; l++)
                    dados.Append(new Row(linhas[l].Select((v, c) => new Cell
                    {
                        CellReference = (char)('A' + c) + (l + 1).ToString(),
                        DataType = v is string ? CellValues.SharedString : CellValues.Number,
                        CellValue = new CellValue(v is string t ? Texto(textos.SharedStringTable, t) : Convert.ToString(v, CultureInfo.InvariantCulture))
                    })));
                // The single sheet is named aba and is linked to the worksheet part by its
                // relationship id.
                wb.Workbook.AppendChild(new Sheets(new Sheet { Name = aba, SheetId = 1, Id = wb.GetIdOfPart(folha) }));
            }
        }

        static string Texto(SharedStringTable tabela, string texto)
        {
            tabela.AppendChild(new SharedStringItem(new Text(texto)));
            // Returns the index of the item just appended: the first text gives "0", the second
            // gives "1". A repeated text gets a new entry.
            return (tabela.ChildElements.Count - 1).ToString();
        }

        [Fact]
        public void Lista_mostra_os_pedidos_com_o_estado_e_abre_os_detalhes()
        {
            // Order 1 is not synced and order 2 is, so only the second row shows the ERP code 4821
            // and the "S" flag.
            Grava(1); Grava(2, "JOSE LIMA", sincronizado: true);
            var tela = Runner.Start(typeof(PedidoActivity));
            Assert.Contains("MARIA SOUZA", tela);
            Assert.Contains("4821", tela);
            // [\s\S]* lets the match run across line breaks in the screen dump.
            Assert.Matches("JOSE LIMA[\\s\\S]*\"S\"", tela);

            // Tapping the first row opens PedidoInformacoes, which lists the items.
            tela = Faz("item listView 0");
            Assert.IsType<PedidoInformacoes>(Runner.TopActivity);
            Assert.Contains("CIMENTO CP2", tela);
        }

        [Fact]
        public void Detalhes_do_pedido_sem_endereco_abrem_e_fecham()
        {
            Grava(1);
            // Removes every stored address, so the details screen has to open with none.
            new ContextPdvMobile().db.DeleteAll<PedidoEndereco>();
            Runner.Start(typeof(PedidoActivity));
            Assert.Contains("CIMENTO CP2", Faz("item listView 0"));
            Faz("back");
            Assert.IsType<PedidoActivity>(Runner.TopActivity);
        }

        [Fact]
        public void Pressionar_o_pedido_pergunta_e_apaga_o_que_so_o_telefone_tem()
        {
            Grava(1); Grava(2, "JOSE LIMA");
            Runner.Start(typeof(PedidoActivity));
            // A long press on the first name asks before removing. Answering Sim deletes the
            // order, which only the phone held, and the list refreshes.
            Assert.Contains("Deseja remover o pedido código 1", Faz("longclick txtNome:0"));
            Faz("dialog Sim");
            Assert.Null(Le(1));
            Assert.DoesNotContain("MARIA SOUZA", Runner.Screen());
        }

        [Fact]
        public void Enviar_de_novo_leva_os_itens_editados_no_telefone()
        {
            Grava(1);
            Runner.Start(typeof(PedidoActivity));
            Faz("click imageViewMenu:0", "menu Enviar", "dialog Enviar");
            // The item is changed between the two sends. The second send must carry quantity 4 and
            // total 130 instead of 2 and 65.
            new ContextPdvMobile().db.Execute("UPDATE ItensPedidos SET quantidade = 4, valorTotal = 130 WHERE pedidoCodigo = 1 AND item = 1");
            Faz("click imageViewMenu:0", "menu Enviar", "dialog Enviar");
            // Cloud.Le returns the stored orders as a JSON array, and the first one holds the
            // items that were sent.
            var itens = (JArray)JArray.Parse(Cloud.Le(Configuracoes.grupoEmpresa.token, "pedido"))[0]["itensPedido"];
            Assert.Contains(itens, i => (double)i["quantidade"] == 4);
        }

        [Fact]
        public void Pedido_apagado_com_a_lista_filtrada_nao_volta_ao_limpar_o_filtro()
        {
            Grava(1); Grava(2, "JOSE LIMA");
            Runner.Start(typeof(PedidoActivity));
            // The filter leaves only the second order as row 0, so the long press removes that
            // order.
            Faz("type searchView JOSE", "longclick txtNome:0", "dialog Sim");
            Assert.Null(Le(2));
            // Typing an empty text clears the filter. The removed order must not come back in the
            // unfiltered list.
            var tela = Faz("type searchView ");
            Assert.Contains("MARIA SOUZA", tela);
            Assert.DoesNotContain("JOSE LIMA", tela);
        }

        [Fact]
        public void Enviar_offline_devolve_o_codigo_da_api()
        {
            Grava(1);
            Runner.Start(typeof(PedidoActivity));
            Faz("click imageViewMenu:0", "menu Enviar", "dialog Enviar");
            // Sending offline stores the code returned by the cloud in codigoPedidoApi.
            Assert.True(Le(1).codigoPedidoApi > 0);
        }

        [Fact]
        public void Sincronizar_online_grava_no_erp_e_devolve_o_codigo_do_erp()
        {
            using (var erp = new Erp.ErpBanco())
            {
                // Connected to the ERP only: the client stands in the ERP, not on the phone.
                Configuracoes.modoOffLine = false;
                // The ERP needs payment form 4 (the code on the parcel Grava stores), a row in the
                // sale sequence table and client 101.
                erp.Exec("INSERT INTO PAGTO (CODIGO, CODLOJA, NOME) VALUES (4, 1, 'CARTAO'); INSERT INTO SEQ_NVENDA2 VALUES (1, 1); INSERT INTO CLIENTES (CODIGO, CODLOJA, NOME, CGC_CPF) VALUES (101, 1, 'MARIA SOUZA', '12345678909')");
                Grava(1);
                Runner.Start(typeof(PedidoActivity));
                Assert.Contains("Pedido sincronizado com sucesso", Faz("click imageViewMenu:0", "menu Sincronizar"));
                var pedido = Le(1);
                Assert.True(pedido.sincronizadoErp && pedido.codigoPedidoErp > 0);
                // The ERP code written back to the phone must lead to the NVENDA2 row that holds
                // the client name.
                Assert.Equal("MARIA SOUZA", erp.Scalar("SELECT NOMECLI FROM NVENDA2 WHERE CODIGOVENDA = " + pedido.codigoPedidoErp));
            }
        }

        [Fact]
        public void Duplicar_imprime_o_recibo_com_o_qrcode_da_nfce_na_impressora_bluetooth()
        {
            // The variable lists paired devices as address=name, and the chooser shows that name.
            Environment.SetEnvironmentVariable("PDV_BT_BONDED", "AA:BB:CC:DD:EE:01=IMPRESSORA");
            Grava(1, qrCode: "https://nfce.exemplo/qr?p=123");
            // This preference turns on printing of the NFC-e QR code.
            Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(null).Edit().PutBoolean("enable_printer_qrcode", true).Commit();
            Runner.Start(typeof(PedidoActivity));
            // The first Duplicar lists the paired printers. Choosing row 0 and asking again prints
            // to that printer.
            Assert.Contains("IMPRESSORA", Faz("click imageViewMenu:0", "menu Duplicar"));
            Faz("item simpleListView 0", "click imageViewMenu:0", "menu Duplicar");
            // The printer stand-in keeps what a printer receives in bluetooth/<address, ':' as '_'>.bin.
            var recibo = File.ReadAllText(Path.Combine(Device, "bluetooth", "AA_BB_CC_DD_EE_01.bin"), System.Text.Encoding.Latin1);
            // The item names print in order, and the net value prints as 98 with two decimals.
            Assert.Matches("CIMENTO CP2[\\s\\S]*CAL HIDRATADA[\\s\\S]*Valor Liq. R\\$ +98.00", recibo);
            Assert.Matches("SEGUNDA VIA DA NFCE[\\s\\S]*\x1Dv0", recibo); // the QR code, as a raster image
        }

        [Fact]
        public void Compartilha_como_imagem_pdf_e_planilha()
        {
            Grava(1);
            Runner.Start(typeof(PedidoActivity));
            Faz("item listView 0");
            // The three share menu entries run one after another on the details screen, and their
            // screens are joined so one pattern can match all three.
            var telas = string.Concat(new[] { "Imagem", "PDF", "Excel" }.Select(menu => Faz("menu " + menu)));
            // Shared URIs are percent-encoded, so the space in the PDF name shows as %20 and º
            // shows as %C2%BA.
            Assert.Matches("intent leaving the app: .*SEND.*PdvErpMobile/1\\.png[\\s\\S]*SEND.*Pedido%20N%C2%BA%201\\.pdf[\\s\\S]*SEND.*Pedido_Numero_1\\.xlsx", telas);
            // The export folder is searched for anywhere under Device and must exist exactly once.
            var pasta = Directory.GetDirectories(Device, "PdvErpMobile", SearchOption.AllDirectories).Single();
            Assert.True(new FileInfo(Path.Combine(pasta, "1.png")).Length > 0);
            Assert.Contains("CIMENTO CP2", File.ReadAllText(Path.Combine(pasta, "Pedido Nº 1.pdf"), System.Text.Encoding.Latin1));
            using (var xlsx = ZipFile.OpenRead(Path.Combine(pasta, "Pedido_Numero_1.xlsx")))
                Assert.Contains("CAL HIDRATADA", new StreamReader(xlsx.GetEntry("xl/worksheets/sheet1.xml")?.Open() ?? xlsx.Entries.First(e => e.FullName.Contains("worksheets/")).Open()).ReadToEnd());
        }

        [Fact]
        public void Importa_o_pedido_de_uma_planilha()
        {
            GravaCliente();
            var db = new ContextPdvMobile().db;
            // Each product gets an active record and a store price.
            foreach (var (codigo, nome, preco) in new[] { (500, "CIMENTO CP2", 32.5), (501, "CAL HIDRATADA", 6.6) })
            {
                db.Insert(new Produto { codigo = codigo, codigoLoja = 1, nome = nome, ativo = "S" });
                db.Insert(new PrecoProduto { codigoLoja = 1, produtoCodigo = codigo, precoRemarcacao = preco });
            }
            // The file goes to sdcard/Download under Device, where the btnArquivo button finds it.
            // The sheet name and header row are left exactly as the importer reads them.
            Planilha(Path.Combine(Directory.CreateDirectory(Path.Combine(Device, "sdcard", "Download")).FullName, "pedido.xlsx"), "V1&0&0&101&1",
                new object[] { "Código", "Descrição do produto", "Valor R$", "Quantidade" }, new object[] { 500, "CIMENTO CP2", 32.5, 3 }, new object[] { 501, "CAL HIDRATADA", 6.6, 10 });
            Runner.Start(typeof(ImportadorActivity));
            Assert.Matches("MARIA SOUZA[\\s\\S]*CIMENTO CP2[\\s\\S]*CAL HIDRATADA", Faz("click btnArquivo"));
            Faz("click btnImportar");
            var pedido = Le(1);
            // The total is 3 × 32.5 + 10 × 6.6 = 97.5 + 66 = 163.5, and the emission date is
            // today.
            Assert.Equal(("MARIA SOUZA", 163.5, DateTime.Today), (pedido.nomeCliente, pedido.valorTotalVenda ?? 0, pedido.emissao));
            using (var dao = new ItensPedidoDao()) Assert.Equal(new[] { 3.0, 10.0 }, dao.GetIdPedidoAsync(1).Result.Select(i => (double)i.quantidade));
        }

        [Fact]
        public void Importa_quantidade_fracionada_e_deixa_de_fora_o_produto_sem_preco_na_loja()
        {
            GravaCliente();
            var db = new ContextPdvMobile().db;
            db.Insert(new Produto { codigo = 500, codigoLoja = 1, nome = "CIMENTO CP2", ativo = "S" });
            db.Insert(new PrecoProduto { codigoLoja = 1, produtoCodigo = 500, precoRemarcacao = 32.5 });
            // Product 502 is active but has no PrecoProduto row.
            db.Insert(new Produto { codigo = 502, codigoLoja = 1, nome = "AREIA", ativo = "S" });
            Planilha(Path.Combine(Directory.CreateDirectory(Path.Combine(Device, "sdcard", "Download")).FullName, "pedido.xlsx"), "V1&0&0&101&1",
                new object[] { "Código", "Descrição do produto", "Valor R$", "Quantidade" }, new object[] { 500, "CIMENTO CP2", 32.5, 2.5 }, new object[] { 502, "AREIA", 5, 1 });
            Runner.Start(typeof(ImportadorActivity));
            Faz("click btnArquivo", "click btnImportar");
            // Only the first line is kept: 2.5 × 32.5 = 81.25, which also shows that a fractional
            // quantity is kept as is.
            Assert.Equal(81.25, Le(1).valorTotalVenda ?? 0);
            using (var dao = new ItensPedidoDao()) Assert.Equal(500, dao.GetIdPedidoAsync(1).Result.Single().codigoProduto);
        }

        [Fact]
        public void Novo_orcamento_de_um_pedido_existente()
        {
            Grava(1);
            Runner.Start(typeof(PedidoActivity));
            // The menu entry is addressed by its id. It opens the importer already filled with the
            // order's items.
            Assert.Contains("CAL HIDRATADA", Faz("click imageViewMenu:0", "menu menu_add_orcamento"));
            Faz("click btnImportar");
            // The copy becomes order 2. It is not synced and has the same client and the 98 total.
            var novo = Le(2);
            Assert.Equal(("MARIA SOUZA", false, 98.0), (novo.nomeCliente, novo.sincronizadoErp, novo.valorTotalVenda ?? 0));
            using (var dao = new ItensPedidoDao()) Assert.Equal(2, dao.GetIdPedidoAsync(2).Result.Count);
        }

        [Fact]
        public void Cliente_novo_recusa_cpf_invalido_e_guarda_e_envia_o_valido()
        {
            Runner.Start(typeof(CadastroClienteActivity));
            // The check digits of the first document are wrong, so an error shows and the client
            // is not saved.
            Assert.Contains("CPF/CNPJ inválido.", Faz("type txtNome Joao Neto", "type txtCnpjCpf 111.444.777-00", "click btnSalvar"));
            Faz("type txtCnpjCpf 111.444.777-35", "click btnSalvar");
            // The valid document saves the client with the cloud's code in codigoClienteApi. The
            // cloud receives the name in upper case.
            using (var dao = new ClientesDao()) Assert.True(dao.GetForCnpjCpfAsync("111.444.777-35").Result.codigoClienteApi > 0);
            Assert.Equal("JOAO NETO", (string)JArray.Parse(Cloud.Le(Configuracoes.grupoEmpresa.token, "cliente"))[0]["nome"]);
        }

        // Rules and error paths

        [Fact]
        public void Sincronizar_recusa_o_pedido_alem_do_limite_de_credito()
        {
            Grava(1); GravaCliente(limiteCredito: 50);
            // The credit check is turned on only by this parameter, which carries the same token
            // T1 as the company.
            Configuracoes.listParametro = new List<Parametro> { new Parametro { flags = "VALIDA_LIMITE_CREDITO", tipoTabela = (int)ForcaDeVendas.Dominio.Models.TipoFlags.VALIDA_LIMITE_CREDITO, status = true, tokenLoja = "T1" } };
            Runner.Start(typeof(PedidoActivity));
            // The order's 98 is over the limit of 50, so the sync stops before the order gets an
            // API code.
            Assert.Contains("Limite de crédito do cliente excedido", Faz("click imageViewMenu:0", "menu Sincronizar"));
            Assert.Equal(0, Le(1).codigoPedidoApi);
        }

        [Fact]
        public void Remover_o_pedido_que_a_api_ja_tem_o_cancela_la()
        {
            Grava(1); GravaCliente();
            Runner.Start(typeof(PedidoActivity));
            // Sending first gives the order a cloud copy, so the removal cancels the order instead
            // of deleting it.
            Faz("click imageViewMenu:0", "menu Enviar", "dialog Enviar");
            Assert.Contains("Deseja remover o pedido", Faz("longclick txtNome:0"));
            Faz("dialog Sim");
            // The phone keeps the order marked as cancelled, and the cloud copy is marked too.
            Assert.Equal("S", Le(1).cancelado);
            Assert.Equal("S", (string)JArray.Parse(Cloud.Le(Configuracoes.grupoEmpresa.token, "pedido"))[0]["cancelado"]);
        }

        [Fact]
        public void Pedido_faturado_nao_e_enviado_de_novo()
        {
            // Status 12, instead of Grava's default 10, makes the order count as invoiced.
            Grava(1, status: 12);
            Runner.Start(typeof(PedidoActivity));
            Assert.Contains("Pedido já foi faturado", Faz("click imageViewMenu:0", "menu Enviar"));
            Assert.Equal(0, Le(1).codigoPedidoApi);
        }

        [Fact]
        public void Cliente_ja_guardado_nao_e_cadastrado_de_novo()
        {
            // A client with the same document is already stored on the phone.
            GravaCliente(cnpjCpf: "111.444.777-35");
            Runner.Start(typeof(CadastroClienteActivity));
            Assert.Contains("Cliente já existente na base de dados.", Faz("type txtNome Joao Neto", "type txtCnpjCpf 111.444.777-35", "click btnSalvar"));
            // The registration screen stays open after the refusal.
            Assert.IsType<CadastroClienteActivity>(Runner.TopActivity);
        }
    }
}
