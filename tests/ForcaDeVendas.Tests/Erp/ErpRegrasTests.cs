/*
 * Runs the ERP DAOs against ErpBanco, a SQL Server database that each test opens in a using block
 * and fills with INSERTs through Exec. Each test then checks what the DAO queries return. The
 * cases cover row limits, searches, ordering, date filters and how SqlExceptionMessage reports
 * server errors.
 */
using ForcaDeVendas.Dominio.GenericDao;
using ForcaDeVendas.Dominio.Helpers;
using System;
using System.Data.SqlClient;
using System.Linq;
using Xunit;
using ErpDao = ForcaDeVendas.Dominio.PDVErp.Dao;

namespace ForcaDeVendas.Tests.Erp
{
    /// <summary>The T-SQL that the ERP DAOs send runs as written.</summary>
    public class ErpRegrasTests
    {
        /// <summary>
        /// Inserts three clients in store 1 with visit days 3, 20 and 30, used by the first two
        /// tests.
        /// </summary>
        static void Clientes(ErpBanco erp) =>
            erp.Exec("INSERT INTO CLIENTES (CODIGO, CODLOJA, NOME, CIDADE, ATVINAT, DIA_PARA_VISITA) VALUES (101, 1, 'MARIA', 'RECIFE', 'S', 3), (102, 1, 'JOSE', 'OLINDA', 'S', 20), (103, 1, 'ANA', 'RECIFE', 'S', 30)");

        [Fact]
        public void Top_n_limita_as_linhas_lidas()
        {
            using (var erp = new ErpBanco())
            {
                Clientes(erp);
                erp.Exec("INSERT INTO FORCA_VENDA_PROSPECT (CODIGO, CODLOJA, IDGUID, NOME) VALUES (1, 1, 'A', 'P1'), (2, 1, 'B', 'P2'), (3, 1, 'C', 'P3')");

                // Starting from code 102 with a limit of 5, only two rows come back. With 0 and a
                // limit of 2, the limit drops the third row and the order is fixed.
                Assert.Equal(2, new ClientesDao(false).GetListMaxAsync(102, 5).Result.Count);
                Assert.Equal(new[] { "JOSE", "MARIA" }, new ClientesDao(false).GetListMaxAsync(0, 2).Result.Select(c => c.nome));
                // The prospect DAO applies the same limit to its three rows.
                using (var dao = new ErpDao.ProspectDao())
                    Assert.Equal(2, dao.GetListMaxAsync(0, 2).Result.Count);
            }
        }

        [Fact]
        public void Busca_por_dia_de_visita_acha_tambem_pelo_nome()
        {
            using (var erp = new ErpBanco())
            {
                Clientes(erp);
                // The search returns clients chosen by visit day together with those whose name
                // matches, in the order asserted.
                var achados = new ClientesDao(false).GetListSearchDiaVisitaAsync("ANA", 1).Result;
                Assert.Equal(new[] { "MARIA", "ANA" }, achados.Select(c => c.nome));
            }
        }

        [Fact]
        public void Cliente_por_documento_repetido_e_o_de_codigo_mais_alto()
        {
            using (var erp = new ErpBanco())
            {
                erp.Exec("INSERT INTO CLIENTES (CODIGO, CODLOJA, NOME, ATVINAT, CGC_CPF) VALUES (101, 1, 'MARIA', 'S', '12345678909'), (104, 1, 'MARIA FILIAL', 'S', '12345678909')");
                // Two clients share one document, and the lookup returns the higher code, 104.
                Assert.Equal(104, new ClientesDao(false).GetCnpjCpfAsync("12345678909").Result.codigo);
            }
        }

        [Fact]
        public void Mais_vendidos_do_cliente_vem_pelo_numero_de_vendas()
        {
            using (var erp = new ErpBanco())
            {
                erp.Exec("INSERT INTO MARCAS VALUES (1, 'ACME'); INSERT INTO CATEGPRODUTOS VALUES (1)");
                erp.Exec("INSERT INTO PRODUTOS (CODIGO, CODLOJACADASTRO, NOME, MARCA, CODCATEGORIA, ATIVO) VALUES (500, 1, 'AREIA', 1, 1, 'S'), (501, 1, 'BRITA', 1, 1, 'S')");
                erp.Exec("INSERT INTO PRODLOJAS (CODIGO, CODLOJA, PCO_VENDA) VALUES (500, 1, 5), (501, 1, 7)");
                erp.Exec("INSERT INTO NVENDI2 (NUMVENDA, CODPRODUTO, ITEM, QUANTIDADE, CODCLIENTE) VALUES (1, 500, 1, 1, 101), (2, 501, 1, 1, 101), (3, 501, 1, 1, 101)");
                // The second product appears in two sales and the first in one, so the second
                // product comes first.
                Assert.Equal(new[] { "BRITA", "AREIA" }, new ProdutosDao(false).GetListMaisVendidoPorClienteAsync(101, 1, 1).Result.Select(p => p.nome));
            }
        }

        [Fact]
        public void Datas_do_erp_comparam_com_as_datas_escritas_no_sql()
        {
            using (var erp = new ErpBanco())
            {
                // Exec takes parameter names and values in pairs after the SQL text.
                erp.Exec("INSERT INTO NVENDA2 (CODIGOVENDA, CODLOJA, O_V, ESPECIAL, EMISSAO, NOMECLI) VALUES (11, 1, '1', 'M', @a, 'ANTES'), (12, 1, '2', 'M', @b, 'DEPOIS'), (13, 1, '1', 'M', @c, 'NO DIA')",
                    "@a", new DateTime(2023, 12, 31, 23, 59, 0), "@b", new DateTime(2024, 2, 1, 8, 0, 0), "@c", new DateTime(2024, 1, 1));
                using (var dao = new ErpDao.PedidoDao())
                {
                    // Sales from the cut-off day onward come back. The sale a minute before
                    // midnight of the previous day is left out, and the one at midnight of the day
                    // itself is kept.
                    var pedidos = dao.GetListAsync(1, new DateTime(2024, 1, 1)).Result.OrderBy(p => p.codigoPedidoErp).ToList();
                    Assert.Equal(new[] { "DEPOIS", "NO DIA" }, pedidos.Select(p => p.nomeCliente).OrderBy(n => n));
                    Assert.Equal(new DateTime(2024, 2, 1, 8, 0, 0), pedidos.Single(p => p.codigoPedidoErp == 12).emissao);
                    // This sale's O_V value of '2' reads as a closed order.
                    Assert.True(pedidos.Single(p => p.codigoPedidoErp == 12).pedidoFechado);
                }
            }
        }

        [Fact]
        public void Erros_do_banco_trazem_o_numero_e_a_mensagem_do_sql_server()
        {
            using (var erp = new ErpBanco())
            {
                // The missing view raises error 208, and SqlExceptionMessage copies both the
                // number and the server's text.
                var semTabela = Assert.Throws<SqlException>(() => erp.Exec("SELECT CODIGO FROM VIEW_ESTPRODUTOLOJA WITH (NOLOCK)"));
                var erro = new SqlExceptionMessage().SqlException(semTabela);
                Assert.Equal((208, "Invalid object name 'VIEW_ESTPRODUTOLOJA'."), (erro.numberCode, erro.message));
                // A missing column raises error 207.
                var semColuna = Assert.Throws<SqlException>(() => erp.Exec("SELECT TOP 1 CNPJCPF FROM FORCA_VENDA_SOLNONEX_MEDIA"));
                Assert.Equal(207, new SqlExceptionMessage().SqlException(semColuna).numberCode);
                // Inserting an existing key into EMPRESA raises 2627, the primary or unique key
                // violation.
                var duplicado = Assert.Throws<SqlException>(() => erp.Exec("INSERT INTO EMPRESA (CODIGO, NOME) VALUES (1, 'DE NOVO')"));
                Assert.Equal(2627, duplicado.Number);
            }
        }
    }
}
