/*
 * Fills a test ERP database with one store's data and reads each piece back through the
 * data-access classes, checking the values that come out. The data covers users, staff,
 * parameters, settings, payment terms, customers, debts, cities, products, promotions and price
 * tables. Every DAO is built with false, and every async call is waited on through .Result. All
 * inserts run before any read, and everything happens inside one ErpBanco scope.
 */
using ForcaDeVendas.Dominio.GenericDao;
using ForcaDeVendas.Dominio.Helpers;
using System;
using System.Linq;
using Xunit;

namespace ForcaDeVendas.Tests.Erp
{
    public class ErpLeituraTests
    {
        /// <summary>Every read that the app makes in online mode returns the seeded ERP rows.</summary>
        [Fact]
        public void Le_os_dados_da_loja_direto_do_erp()
        {
            // ErpBanco is disposed when the using block ends, so every insert and every read must
            // stay inside this block.
            using (var erp = new ErpBanco())
            {
                // Passwords are stored through Erp.Senha, so a login with "123" matches ANA's row
                // and "errada" does not. ANA's EFISCAL is a lowercase 's', yet efiscal is expected
                // true, so the flag check must accept that case.
                erp.Exec("INSERT INTO USUARIONEW (CODIGO, CODFUNC, CODLOJA, NOME, SENHA, EFISCAL) VALUES (1, 7, 1, 'ANA', @a, 's'), (2, 8, 1, 'CHEFE', @b, 'N')",
                    "@a", ForcaDeVendas.Dominio.Helpers.Erp.Senha("123"), "@b", ForcaDeVendas.Dominio.Helpers.Erp.Senha("999"));
                // Employee 9 has a DEMISSAO date and is left out of the expected list. The
                // full-list read therefore drops dismissed staff.
                erp.Exec("INSERT INTO FUNCIONARIO (CODIGO, CODLOJA, NOME, APELIDO, DEMISSAO) VALUES (7, 1, 'ANA SILVA', 'ANA', NULL), (8, 1, 'CARLOS', 'CHEFE', NULL), (9, 1, 'SAIU', 'EX', '2020-01-01')");
                // This row is read back with tipoTabela 2, and its 'SIM' value becomes status
                // true.
                erp.Exec("INSERT INTO PARAMETROS2 VALUES (1, 1, 'Orçamento sem cadastro', 'SIM', 'EMIT_ORC_SEM_CAD_CLI')");
                // The CONFIGDECIMAISORC value '3' is expected under the CASAS_DECIMAIS flag.
                // COR_FUNDO passes through with its value unchanged.
                erp.Exec("INSERT INTO CONFIG_TEMPO_LIB_REMOTA VALUES (1, ''); INSERT INTO CONFIGDECIMAISORC VALUES (1, '3'); INSERT INTO CONFIGURACOES VALUES (1, 1, 'COR_FUNDO', '#FF0000', 'CARACTER')");
                erp.Exec("INSERT INTO PAGTO (CODIGO, CODLOJA, NOME) VALUES (1, 1, 'DINHEIRO'), (4, 1, 'CARTAO')");
                erp.Exec("INSERT INTO PRAZOS (CODIGO, CODLOJA, NOME, QTEPARCELAS, DIASFIXOS_PRAZO, ENTRADA) VALUES (10, 1, '30/60', 2, 'N', 'Nao')");
                // Plan 10 gets two items for payment form 4, at 30 and 60 days. They are expected
                // to come back in that order.
                erp.Exec("INSERT INTO PRAZOSITEM VALUES (10, 4, 1, 30, 1), (10, 4, 1, 60, 2)");
                erp.Exec("INSERT INTO CLIENTES (CODIGO, CODLOJA, NOME, RAZAO, CIDADE, CODVENDEDOR, ATVINAT, CGC_CPF) VALUES (101, 1, 'MARIA SOUZA', 'MARIA ME', 'RECIFE', 7, 'S', '12345678909'), (102, 1, 'JOSE LIMA', 'JOSE', 'OLINDA', 8, 'N', '98765432100')");
                erp.Exec("INSERT INTO CLPROGPG VALUES (101, 4, 'CARTAO'); INSERT INTO CLIENTES_VENDEXT VALUES (1, 101, 7)");
                // Title 5001 is unpaid and title 5002 has a PAGAMENTO date. Only 150.5 is expected
                // as debt, so paid titles are not counted.
                erp.Exec("INSERT INTO TITULOS (CODIGO, CODLOJA, CREDOR, VENCIMENTO, PAGAMENTO, VALOR) VALUES (5001, 1, 101, '2030-01-10', NULL, 150.5), (5002, 1, 101, '2020-01-10', '2020-01-09', 80)");
                erp.Exec("INSERT INTO CIDADE (CODIGO, CODLOJA, NOME, ESTADO) VALUES (1, 1, 'RECIFE', 'PE'), (2, 1, 'OLINDA', 'PE')");
                erp.Exec("INSERT INTO MARCAS VALUES (1, 'ACME'); INSERT INTO CATEGPRODUTOS VALUES (1)");
                // Product 501 is inactive and has negative stock. It also does not match the "CIM"
                // search, so that search returns only product 500.
                erp.Exec("INSERT INTO PRODUTOS (CODIGO, NOME, MARCA, CODCATEGORIA, ATIVO, UNIDADE, TIPOPRODUTO) VALUES (500, 'CIMENTO CP2', 1, 1, 'S', 'SC', 0), (501, 'CAL', 1, 1, 'N', 'SC', 0)");
                // VPER_DPE is 0, yet product 500's descontoMaximo is expected as 10. That is the
                // same value the DESCMAXIMO parameter is expected to hold.
                erp.Exec("INSERT INTO PRODLOJAS (CODIGO, CODLOJA, PCO_VENDA, EST_ATUAL, VEND_EXT, VPER_DPE) VALUES (500, 1, 32.5, 40, 'S', 0), (501, 1, 9, -2, 'S', 0)");
                erp.Exec("INSERT INTO PROMO_TIPO VALUES (1, 'QTD', 'Por quantidade'); INSERT INTO PROMO_PROMOCAO (CODIGO, CODLOJA, CODIGO_TIPO, NOME, ATIVA) VALUES (1, 1, 1, 'SEMANA', 'S')");
                erp.Exec("INSERT INTO PROMO_PROMOCAO_ITEM (CODIGO, CODLOJA, CODIGO_PROMOCAO, CODIGO_PRODUTO, QUANTIDADE_PROMOCIONAL, PRECO_PROMOCIONAL) VALUES (1, 1, 1, 500, 10, 29.9)");
                erp.Exec("INSERT INTO TABPRECO VALUES (1, 'ATACADO', 'PCO_02', '2024-01-01')");

                // The store name and DESCMAXIMO are not inserted in this test. They come from what
                // ErpBanco creates.
                Assert.Equal("LOJA UM", new EmpresaDao(false).GetAsync(ErpBanco.Token).Result.nome);
                Assert.Single(new EmpresaDao(false).GetListAsync().Result);
                var usuario = new UsuariosDao(false).GetAsync(ErpBanco.Token, "ANA", "123").Result;
                Assert.Equal(7, usuario.codigoFuncionario);
                Assert.True(usuario.efiscal);
                Assert.Null(new UsuariosDao(false).GetAsync(ErpBanco.Token, "ANA", "errada").Result);
                Assert.Equal(8, new UsuariosDao(false).GetSupervisorAsync(ErpBanco.Token, "CHEFE", "999").Result.codigoFuncionario);
                Assert.Equal(new[] { "ANA SILVA", "CARLOS" }, new FuncionarioDao(false).GetListAll().Result.Select(f => f.nome));

                var parametros = new ParametrosDao(false).GetLisParametrosAllAsyn().Result;
                Assert.Equal("10", parametros.Single(p => p.flags == "DESCMAXIMO" && p.tipoTabela == 1).valor);
                Assert.True(parametros.Single(p => p.flags == "EMIT_ORC_SEM_CAD_CLI" && p.tipoTabela == 2).status);
                var configuracoes = new ConfiguracaoDao(false).GetConfiguracaoAll().Result;
                Assert.Equal("60", configuracoes.Single(c => c.flags == "TEMPO_VENPDV").valor);
                Assert.Equal("3", configuracoes.Single(c => c.flags == "CASAS_DECIMAIS").valor);
                Assert.Equal("#FF0000", configuracoes.Single(c => c.flags == "COR_FUNDO").valor);
                // The server date must lie within one minute either side of the local clock.
                Assert.InRange(new ConfiguracaoDao(false).GetDateTime().Result, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));

                Assert.Equal(2, new FormaPagamentoDao(false).GetListAsync().Result.Count);
                Assert.Equal("30/60", new PlanoPagamentoDao(false).GetListAllAsync().Result.Single().nome);
                // Customer 101's allowed plan comes from its CLPROGPG row, so the expected codigo
                // is 4 rather than the PRAZOS code 10.
                Assert.Equal(4, new PlanoPagamentoDao(false).GetForClienteAsync(1, 101).Result.Single().codigo);
                Assert.Equal(new[] { 30, 60 }, new PrazosItemDao(false).GetListAsync().Result.Select(p => p.dias));

                var clientes = new ClientesDao(false).GetListSearchAsync("MARIA").Result;
                Assert.Equal(101, clientes.Single().codigo);
                Assert.Equal(150.5, clientes.Single().listTitulos.Single().totalDebito);
                // The CLIENTES_VENDEXT row links seller 7 to customer 101 in store 1.
                Assert.Equal(101, new ClientesVendedorDao(false).GetForVendedorAsync(1, 7).Result.Single().codigoCliente);
                Assert.Equal(150.5, new TitulosDao(false).GetTituloPorClienteAsync(101).Result.Single().totalDebito);
                // The lowercase fragment "olin" finds OLINDA but not RECIFE, so the city search
                // ignores case.
                Assert.Equal("OLINDA", new CidadeDao(false).GetNomeAsync("olin").Result.Single().nome);

                var produto = new ProdutosDao(false).GetListSearchAsync("CIM", 1, 1).Result.Single();
                Assert.Equal("ACME", produto.nomeMarca);
                Assert.Equal(32.5, produto.listPrecoLojas.Single().precoVenda);
                Assert.Equal(40, produto.listPrecoLojas.Single().estoque_atual);
                Assert.Equal(10, produto.listPrecoLojas.Single().descontoMaximo);
                Assert.Equal("SEMANA", new ProdutoPromocaoDao(false).GetListAllAsync(1).Result.Single().nome);
                Assert.Equal(29.9, new ProdutoPromocaoItemDao(false).GetListAllAsync(1).Result.Single().precoPromocional);
                // TABPRECO's third column, 'PCO_02', is the value read back as descricaoSistema.
                Assert.Equal("PCO_02", new TabelaPrecoDao(false).GetListAsync().Result.Single().descricaoSistema);
            }
        }
    }
}
