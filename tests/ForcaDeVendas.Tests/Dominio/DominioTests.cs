/*
 * Tests domain code that runs without screens: the phone database schema, order totals
 * recalculated by AtualizaPedido, instalment math in CalcHelper, lenient JSON reading of API
 * models, CPF/CNPJ validation, and string and number helpers. Tests that use the phone database
 * run inside a BancoTemporario scope. The others call the static helpers directly.
 */
using ForcaDeVendas.Dominio;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.HelpersValidacao;
using ForcaDeVendas.Dominio.PDVErp.Models;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace ForcaDeVendas.Tests.Dominio
{
    public class DominioTests
    {
        [Fact]
        public void Banco_do_telefone_cria_todas_as_tabelas()
        {
            using (new BancoTemporario())
            {
                var context = new ContextPdvMobile();
                // sqlite_master lists every table. ColumnInfo is reused here only to read the name
                // column.
                var tabelas = context.db.Query<SQLite.SQLiteConnection.ColumnInfo>("SELECT name FROM sqlite_master WHERE type='table'")
                    .Select(t => t.Name).ToList();
                context.db.Close();
                foreach (var tabela in new[] { "Conexao", "Pedido", "ItensPedidos", "Produtos", "ProdutosMix", "Nfce", "CidadeIbge", "SolnonexMedia" })
                    Assert.Contains(tabela, tabelas);
                // At least 38 tables must exist. If the check fails, the message lists the tables
                // found.
                Assert.True(tabelas.Count >= 38, string.Join(",", tabelas));
            }
        }

        [Fact]
        public void Pedido_com_itens_desconto_e_acrescimo_totaliza()
        {
            using (new BancoTemporario())
            {
                // Order 7 is stored with no totals, so Atualiza has to compute them from the
                // items.
                using (var dao = new PedidoDao())
                    dao.InsertAsync(new Pedido { codigo = 7, codigoCliente = 1 }).Wait();
                using (var itens = new ItensPedidoDao())
                {
                    // 10% off a 100.00 line and 5.00 more on a 50.00 line.
                    itens.InsertAsync(new ItensPedido { pedidoCodigo = 7, codigoProduto = 1, quantidade = 1, valorUnitario = 100, valorTotalOriginal = 100, valorTotal = 90, desconto = 10 }).Wait();
                    itens.InsertAsync(new ItensPedido { pedidoCodigo = 7, codigoProduto = 2, quantidade = 2, valorUnitario = 25, valorTotalOriginal = 50, valorTotal = 55, acrescimo = 10 }).Wait();
                }

                // Atualiza receives only the order code. It reads the items, numbers them 1 and 2,
                // and writes the totals to the stored order.
                AtualizaPedido.Atualiza(new Pedido { codigo = 7 });

                Pedido lido;
                List<ItensPedido> linhas;
                using (var dao = new PedidoDao()) lido = dao.GetAsync(7).Result;
                using (var itens = new ItensPedidoDao()) linhas = itens.GetIdPedidoAsync(7).Result;
                // The product total is the sum of the original line totals, 100 + 50 = 150. The
                // sale total is the sum of the final line totals, 90 + 55 = 145.
                Assert.Equal(150, lido.valorTotalProduto);
                Assert.Equal(145, lido.valorTotalVenda);
                // The order keeps only the net amount: a discount of 10 minus an addition of 5
                // leaves a discount of 5 and no addition.
                Assert.Equal(5, lido.desconto);
                Assert.Equal(0, lido.acrescimo);
                Assert.Equal(new[] { 1, 2 }, linhas.Select(l => l.item));
                // Each line keeps its own amount in money: 100 − 90 = 10 off the first line, and
                // 55 − 50 = 5 added to the second.
                Assert.Equal(10, linhas[0].valorDesconto);
                Assert.Equal(5, linhas[1].valorAcrescimo);
            }
        }

        [Fact]
        public void Acrescimo_maior_que_desconto_fica_so_no_acrescimo()
        {
            using (new BancoTemporario())
            {
                using (var dao = new PedidoDao())
                    dao.InsertAsync(new Pedido { codigo = 8 }).Wait();
                using (var itens = new ItensPedidoDao())
                    itens.InsertAsync(new ItensPedido { pedidoCodigo = 8, codigoProduto = 1, valorTotalOriginal = 100, valorTotal = 112.5 }).Wait();

                // Atualiza also returns the updated order, which is checked here without a new
                // query.
                var pedido = AtualizaPedido.Atualiza(new Pedido { codigo = 8 });

                // 112.5 − 100 = 12.5 goes to acrescimo, because no line has a discount.
                Assert.Equal(12.5, pedido.acrescimo);
                Assert.Equal(0, pedido.desconto);
            }
        }

        [Theory]
        // entrada 0: one of three parcels is the entry; 1 and 2: price table; 3: entry apart.
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void Parcelas_somam_o_total_em_cada_tipo_de_entrada(int tipo)
        {
            // 900 is paid as 90 down plus three instalments with no interest, so every entry type
            // must add back up to 900.
            double total = 900, entrada = 90;
            int parcelas = 3;
            double somaParcelas;
            switch (tipo)
            {
                case 0:
                    // When the entry counts as one of the three instalments, the other two split
                    // 900 − 90 = 810, giving 405 each.
                    var parcela = CalcHelper.RetornaParcelaCalculoTipoEntrada_0(total, entrada, 0, parcelas, 2, true);
                    var venda = CalcHelper.ValorTotalVenda(total, entrada, 0, parcelas, 2, true);
                    // The sum is the entry, one regular instalment and the last instalment, which
                    // ValorUltimaParcela computes from the sale total.
                    somaParcelas = entrada + parcela + CalcHelper.ValorUltimaParcela(venda, parcelas - 1);
                    Assert.Equal(405, parcela);
                    break;
                case 3:
                    var restante = CalcHelper.RetornaParcelaCalculoTipoEntrada_3(total, entrada, 0, parcelas, 2, true);
                    // With the entry kept apart, the test adds the entry to parcelas − 1 equal
                    // instalments.
                    somaParcelas = entrada + restante * (parcelas - 1);
                    break;
                default:
                    var valor = tipo == 1
                        ? CalcHelper.RetornaParcelaCalculoTipoEntrada_1(total, 0, parcelas, 2, true)
                        : CalcHelper.RetornaParcelaCalculoTipoEntrada_2(total, 0, parcelas, 2, true);
                    // Types 1 and 2 return one instalment. Multiplied by the count, it gives the
                    // total, which ValorParcela and ValorUltimaParcela then split again.
                    var totalParcelado = valor * parcelas;
                    somaParcelas = CalcHelper.ValorParcela(totalParcelado, parcelas) * (parcelas - 1)
                        + CalcHelper.ValorUltimaParcela(totalParcelado, parcelas);
                    break;
            }
            // The comparison is to two decimal places, since rounding can leave cents in the
            // parts.
            Assert.Equal(total, somaParcelas, 2);
        }

        [Fact]
        public void Ultima_parcela_absorve_o_arredondamento_e_juros_aumentam_o_total()
        {
            // 100 / 3 rounds to 33.33 for the regular instalments, and the last one takes 100 − 2
            // × 33.33 = 33.34.
            Assert.Equal(33.33, CalcHelper.ValorParcela(100, 3));
            Assert.Equal(33.34, CalcHelper.ValorUltimaParcela(100, 3));
            Assert.Equal(100, CalcHelper.ValorParcela(100, 1));
            // With 10 interest over two instalments, each instalment is 576.19.
            Assert.Equal(576.19, CalcHelper.RetornaParcelaCalculoTipoEntrada_2(1000, 10, 2, 2, true));
            Assert.Equal(1100, CalcHelper.ValorTotalVenda(1000, 0, 10, 2, 2, true));
            // A single instalment paid as the down payment leaves the rest with interest, not NaN.
            Assert.Equal(990, CalcHelper.ValorTotalVenda(1000, 100, 10, 1, 2, true));
        }

        [Fact]
        public void Json_da_api_le_numeros_em_texto_e_booleanos_em_varias_formas()
        {
            // The API sends numbers as text and flags as "S", 1 or "true". Each field must still
            // end up in the int and bool properties.
            var m = JsonConvert.DeserializeObject<Messaging>(
                "{\"id\":\"12\",\"resposta\":3,\"codigoLoja\":\"5\",\"respondido\":\"S\",\"removido\":\"nao\",\"gravouDevice\":1,\"aguardarResposta\":\"true\"}");
            Assert.Equal(12, m.id);
            Assert.Equal(3, m.resposta);
            Assert.Equal(5, m.codigoLoja);
            Assert.True(m.gravouDevice);
            Assert.True(m.aguardarResposta);
            // "nao" reads as false.
            Assert.False(m.removido);

            // The API's JSON names fill the CLIENTES column properties. codigoLoja arrives as 5.0,
            // a null type stays null, and the text "2" becomes 2.
            var cliente = JsonConvert.DeserializeObject<CLIENTES>("{\"codigoClienteErp\":\"512\",\"codigoLoja\":5.0,\"tipoCliente\":null}");
            Assert.Equal(512d, cliente.CODIGO);
            Assert.Equal(5d, cliente.CODLOJA);
            Assert.Null(cliente.TIPOCLI);
            Assert.Equal(2d, JsonConvert.DeserializeObject<CLIENTES>("{\"tipoCliente\":\"2\"}").TIPOCLI);
        }

        [Fact]
        public void Cpf_e_cnpj_validos_passam_invalidos_e_vazio_nao()
        {
            // Valid documents pass with their punctuation. A wrong check digit, all-equal digits,
            // empty text, or a letter in place of a digit all fail.
            Assert.True(CpfCnpjUtils.IsValid("529.982.247-25"));
            Assert.True(CpfCnpjUtils.IsValid("11.444.777/0001-61"));
            Assert.False(CpfCnpjUtils.IsValid("529.982.247-24"));
            Assert.False(CpfCnpjUtils.IsValid("11.444.777/0001-62"));
            Assert.False(CpfCnpjUtils.IsValid("111.111.111-11"));
            Assert.False(CpfCnpjUtils.IsValid(""));
            Assert.False(CpfCnpjUtils.IsValid("529.982.247-2A"));
            Assert.False(CpfCnpjUtils.IsValid("11.444.777/O001-61"));

            // The CAMPOCLIENTE value marks which client fields are required. With this value the
            // CNPJ/CPF field is required and the RG field is not.
            var parametros = new List<Parametro> { new Parametro { flags = "CAMPOCLIENTE", tipoTabela = 1, valor = "11111S00000" } };
            Assert.True(ValidaCampoCadCliente.Valida(parametros, ValidaCampoCadCliente.CNPj_CPF));
            Assert.False(ValidaCampoCadCliente.Valida(parametros, ValidaCampoCadCliente.Incricao_RG));
        }

        [Fact]
        public void Validadores_sao_buscados_pelo_usuario()
        {
            using (new BancoTemporario())
            using (var dao = new SolnonexValidadorDao())
            {
                dao.InsertAsync(new SolnonexValidador { usuario = "JOAO", senha = "1" }).Wait();
                dao.InsertAsync(new SolnonexValidador { usuario = "MARIA", senha = "2" }).Wait();
                // The lower-case prefix "jo" finds only the first user, so the search ignores case
                // and matches part of the name.
                Assert.Equal("JOAO", dao.GetNomeAsync("jo").Result.Single().usuario);
            }
        }

        [Fact]
        public void Promocoes_de_outro_banco_trazem_os_itens_desse_banco()
        {
            using (var banco = new BancoTemporario())
            {
                // A second database lives in another folder. Both the context and the DAO are
                // given that folder, so the promotions are read from it and not from the default
                // database.
                var externo = System.IO.Path.Combine(banco.Pasta, "externo");
                System.IO.Directory.CreateDirectory(System.IO.Path.Combine(externo, "Sellevo", "PdvErpMobile"));
                using (var db = new ContextPdvMobile(externo).db)
                {
                    db.Insert(new ProdutoPromocao { codigo = 1, nome = "SEMANA", ativo = "S" });
                    db.Insert(new ProdutoPromocaoItem { codigo = 1, codigoPromocao = 1, codigoProduto = 500, ativo = "S" });
                }
                using (var dao = new ProdutoPromocaoDao(externo))
                {
                    // The promotion's items come back with their promocao reference filled in.
                    var item = dao.GetListAsync().Result.Single().listItemsPromocao.Single();
                    Assert.Equal((500, "SEMANA"), (item.codigoProduto, item.promocao.nome));
                }
            }
        }

        [Fact]
        public void Conversoes_e_formatos_tolerantes()
        {
            // Empty or non-numeric text converts to 0 instead of throwing.
            Assert.Equal(0, Converters.ToDouble(""));
            Assert.Equal(0, Converters.ToInt32("abc"));
            Assert.Equal(12.5, "12.5".ToDouble());
            // "s" reads as true and null reads as false.
            Assert.True("s".TOBoolean());
            Assert.False(((object)null).TOBoolean());
            // The expected value is built with ToString("F2"), so it uses the current culture's
            // decimal sign.
            Assert.Equal(12.35.ToString("F2"), FormataString.CasasDecimais(12.345, 2));
            Assert.Equal("Joao Acucar", FormataString.RemoveAccents("João Açúcar"));
            // RemoverApartir keeps the first 3 characters.
            Assert.Equal("abc", FormataString.RemoverApartir("abcdef", 3));
            Assert.Equal("123456", FormataString.RemoveTodoEspaco(" 123 456 "));
            // Eleven digits are formatted as a CPF and fourteen as a CNPJ.
            Assert.Equal("529.982.247-25", FormataString.formataCnpjCpf("52998224725"));
            Assert.Equal("11.444.777/0001-61", FormataString.formataCnpjCpf("11444777000161"));
        }
    }
}
