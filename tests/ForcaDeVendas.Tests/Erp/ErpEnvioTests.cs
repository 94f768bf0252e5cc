/*
 * Integration tests that drive the domain's sync classes and DAOs in online mode against a fresh
 * ERP database from ErpBanco. Each test seeds rows with Exec, runs one sync or DAO write, then
 * reads the result back through the DAOs or Scalar. They cover orders, new clients, remote release
 * requests, prospects with stages and media, and the error raised when no connection is stored.
 */
using ForcaDeVendas.Dominio.GenericDao;
using ForcaDeVendas.Dominio.PDVErp.Models;
using LiberacaoRemotaDao = ForcaDeVendas.Dominio.PDVErp.Dao.LiberacaoRemotaDao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Dominio.SincronizaErp;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace ForcaDeVendas.Tests.Erp
{
    public class ErpEnvioTests
    {
        /// <summary>
        /// Totals agree: items 65 + 33 = 100 less desconto 2 gives valorTotalVenda 98, paid as two
        /// 49 installments with payment code 4. The spaced cnpjCpf tests that digits are kept on
        /// the way into the ERP.
        /// </summary>
        static Pedido NovoPedido(int codigoCliente) => new Pedido
        {
            codigoLoja = 1, codigoCliente = codigoCliente, codigoVendedor = 7, codigoPlano = 10, emissao = new DateTime(2024, 3, 5, 14, 30, 0),
            hora = "14:30", nomeCliente = "MARIA SOUZA", cnpjCpf = "123 456 789 09", nomeUsuario = "ANA", status = 10, cancelado = "N",
            desconto = 2, valorTotalProduto = 100, valorTotalVenda = 98,
            itensPedido = new List<ItensPedido>
            {
                new ItensPedido { codigoProduto = 500, item = 1, quantidade = 2, valorUnitario = 32.5, valorUnitarioLiquido = 32.5, valorTotal = 65, produtoNome = "CIMENTO CP2", unidade = "SC", codigoCliente = codigoCliente, codigoVendedor = 7, data = new DateTime(2024, 3, 5) },
                new ItensPedido { codigoProduto = 501, item = 2, quantidade = 5, valorUnitario = 7, valorUnitarioLiquido = 6.6, valorTotal = 33, desconto = 5.7, produtoNome = "CAL", unidade = "SC", codigoCliente = codigoCliente, codigoVendedor = 7, data = new DateTime(2024, 3, 5) }
            },
            parcelamentoPedidoList = new List<ParcelamentoPedido>
            {
                new ParcelamentoPedido { parcela = 1, codigoFormaPagamento = 4, valorTotal = 49, emissao = new DateTime(2024, 3, 5), vencimento = new DateTime(2024, 4, 4) },
                new ParcelamentoPedido { parcela = 2, codigoFormaPagamento = 4, valorTotal = 49, emissao = new DateTime(2024, 3, 5), vencimento = new DateTime(2024, 5, 4) }
            },
            pedidoEndereco = new PedidoEndereco { nome = "MARIA ENTREGA", endereco = "RUA A", numeroEndereco = "10", bairro = "CENTRO", cidade = "RECIFE", estado = "PE", codigoCidade = 1 }
        };

        /// <summary>Orders are written straight into the ERP, numbered from SEQ_NVENDA2.</summary>
        [Fact]
        public void Envia_pedidos_ao_erp_com_os_numeros_da_sequencia()
        {
            using (var erp = new ErpBanco())
            {
                // SEQ_NVENDA2 starts at (1, 1), so the first order takes sequencia 2 and the
                // second takes 3.
                erp.Exec("INSERT INTO PAGTO (CODIGO, CODLOJA, NOME) VALUES (4, 1, 'CARTAO'); INSERT INTO SEQ_NVENDA2 VALUES (1, 1)");
                // Registering machine 3 makes each sent order add a REPLICACAO row for it, counted
                // as 2 at the end.
                erp.Exec("INSERT INTO REPLICACAO_MAQUINA (CODIGOMAQUINA, CODLOJA, NOME, DATA_STATUS) VALUES (3, 1, 'CAIXA', '2024-01-01')");

                // Two separate VendaSincroniza runs, each with a one-order list, advance the
                // sequence once each.
                var primeiro = new VendaSincroniza(new GrupoEmpresa(), new List<Pedido> { NovoPedido(101) }, false).salva().Single();
                var segundo = new VendaSincroniza(new GrupoEmpresa(), new List<Pedido> { NovoPedido(102) }, false).salva().Single();

                Assert.True(primeiro.sincronizadoErp);
                Assert.Equal((2, 12), (primeiro.sequencia, primeiro.codigoPedidoErp));
                Assert.Equal((3, 13), (segundo.sequencia, segundo.codigoPedidoErp));
                var lido = new PedidoDao(false).GetErpAsync(primeiro).Result;
                // The read-back nomeCliente is the delivery address's nome rather than the
                // order's, and cnpjCpf comes back as digits only.
                Assert.Equal(("MARIA ENTREGA", "12345678909", 98.0), (lido.nomeCliente, lido.cnpjCpf, lido.valorTotalVenda));
                Assert.Equal(new[] { 500, 501 }, lido.itensPedido.Select(i => i.codigoProduto));
                // formaPagamentoNome is filled from the PAGTO row with code 4 seeded above.
                Assert.Equal(new[] { "CARTAO", "CARTAO" }, lido.parcelamentoPedidoList.Select(p => p.formaPagamentoNome));
                Assert.Equal("RUA A", lido.pedidoEndereco.endereco);
                Assert.Equal(2, Convert.ToInt32(erp.Scalar("SELECT COUNT(*) FROM REPLICACAO WHERE OBJETO = 'NVENDA2' AND CODIGOMAQUINA = 3")));
            }
        }

        /// <summary>A new client goes into CLIENTES with the next code and is found by search.</summary>
        [Fact]
        public void Envia_cliente_novo_ao_erp_e_o_acha_na_busca()
        {
            using (var erp = new ErpBanco())
            {
                // An existing client with code 14 makes the next code 15.
                erp.Exec("INSERT INTO CLIENTES (CODIGO, CODLOJA, SEQUENCIA, NOME) VALUES (14, 1, 4, 'ANTIGO')");
                // The client's mixed-case city "Recife" must resolve to this CIDADE row, code 3;
                // bairro and sexo are asserted upper-cased on read-back.
                erp.Exec("INSERT INTO CIDADE (CODIGO, CODLOJA, NOME, ESTADO) VALUES (3, 1, 'RECIFE', 'PE')");
                var novo = new Cliente { codigoloja = 1, nome = "Joao Neto", razao = "Joao Neto", endereco = "Rua B", cidade = "Recife", estado = "PE", observacao = "", bairro = "Boa Vista", email = "j@x.com", sexo = "m", cnpjCpf = "11144477735", codigoVendedor = 7 };

                // With the payment restriction, PAGTO is read inside the insert's open transaction.
                var enviado = new ClienteSincroniza(new GrupoEmpresa(), novo, true, false).salva();

                Assert.True(enviado.sincronizadoErp);
                Assert.Equal(15, enviado.codigo);
                // The search term is upper case while the name was sent as "Joao Neto", so a match
                // shows the stored name is upper-cased.
                var achado = new ClientesDao(false).GetListSearchAsync("JOAO").Result.Single();
                Assert.Equal((15, 3, "BOA VISTA", "M"), (achado.codigo, achado.codigoCidade, achado.bairro, achado.sexo));
                Assert.Equal("11144477735", new ClientesDao(false).GetCnpjCpfAsync("11144477735").Result.cnpjCpf);
            }
        }

        /// <summary>A remote release request is written to REMOTO and its answer read once given.</summary>
        [Fact]
        public void Liberacao_remota_grava_o_pedido_e_le_a_resposta_do_supervisor()
        {
            using (var erp = new ErpBanco())
            {
                // The existing REMOTO row has CODIGO 17 and SEQUENCIA 7, so the new request gets
                // 18 and 8.
                erp.Exec("INSERT INTO REMOTO (CODIGO, CODLOJA, SEQUENCIA, DATASOLI, RESPONDIDO) VALUES (17, 1, 7, '2024-01-01', 'SIM')");
                // Of the three sales for client 101, the one with O_V '1' is not counted, so
                // PRIMCOMPRA is the earlier of the two O_V '2' emissions.
                erp.Exec("INSERT INTO NVENDA2 (CODIGOVENDA, CODLOJA, CODCLIENTE, O_V, EMISSAO) VALUES (90, 1, 101, '2', '2023-06-01'), (91, 1, 101, '2', '2023-02-01'), (92, 1, 101, '1', '2022-01-01')");
                var pedido = new REMOTO { CODLOJA = 1, CODIGOCLI = 101, USUARIOPDV = "ANA", PDV = "MOBILE", FLAG = "DESCONTO", RESPONDIDO = "NAO", DATASOLI = DateTime.Now.Date, HORASOLI = "10:00:00" };

                REMOTO gravado;
                using (var dao = new LiberacaoRemotaDao()) gravado = dao.InsertAsync(pedido).Result;
                Assert.Equal((8.0, 18.0), (gravado.SEQUENCIA, gravado.CODIGO));
                // Until the request is answered, GetAsync returns null.
                using (var dao = new LiberacaoRemotaDao()) Assert.Null(dao.GetAsync(gravado).Result);

                // Plays the supervisor's answer directly on the ERP row, after which GetAsync
                // returns it.
                erp.Exec("UPDATE REMOTO SET RESPONDIDO = 'SIM', LIBERADO = 'SIM', HORARESP = '10:01:00' WHERE CODIGO = 18");
                REMOTO resposta;
                using (var dao = new LiberacaoRemotaDao()) resposta = dao.GetAsync(gravado).Result;
                Assert.Equal(("SIM", "10:01:00"), (resposta.LIBERADO, resposta.HORARESP));
                Assert.Equal(new DateTime(2023, 2, 1), gravado.PRIMCOMPRA);
            }
        }

        /// <summary>Prospects, their stages and media records are written to the ERP and read back.</summary>
        [Fact]
        public void Prospect_estagio_e_midia_sao_gravados_e_lidos_no_erp()
        {
            using (var erp = new ErpBanco())
            {
                // Each of the three tables is seeded with CODIGO 11, so each insert below gets 12.
                erp.Exec("INSERT INTO FORCA_VENDA_PROSPECT (CODIGO, CODLOJA, IDGUID, NOME) VALUES (11, 1, 'P-ANTIGO', 'ANTIGO')");
                erp.Exec("INSERT INTO FORCA_VENDA_PROSPECT_ESTAGIO (CODIGO, CODLOJA, IDGUID, NOME, ESTAGIO) VALUES (11, 1, 'E-ANTIGO', 'CONTATO', 1)");
                erp.Exec("INSERT INTO FORCA_VENDA_SOLNONEX_MEDIA (CODIGO, CODLOJA, IDGUID, NOME) VALUES (11, 1, 'M-ANTIGO', 'ANTIGA')");

                // The stage is inserted first because the prospect stores its codigo in
                // prospectEstagioId.
                var estagio = new ProspectEstagioDao(false).InsertOrUpdateAsync(new ProspectEstagio { codigoLoja = 1, nome = "PROPOSTA", estagio = 2 }).Result;
                var prospect = new ProspectDao(false).InsertOrUpdateAsync(new Prospect { codigoLoja = 1, nome = "OBRA NOVA", cnpjCpf = "11222333000181", prospectEstagioId = estagio.codigo, ativo = true }).Result;
                // The media row points at the prospect by both table name with codigo and idGuid;
                // the later read finds it by idGuid.
                var midia = new SolnonexMediaDao(false).InsertOrUpdateAsync(new SolnonexMedia { codigoLoja = 1, nome = "fachada.jpg", tabela = "PROSPECT", codigoTabela = prospect.codigo, idGuidTabela = prospect.idGuid }).Result;

                Assert.Equal((12, 12, 12), (estagio.codigo, prospect.codigo, midia.codigo));
                Assert.Equal("PROPOSTA", new ProspectEstagioDao(false).GetAsync(12, 1).Result.nome);
                var lido = new ProspectDao(false).GetAsync(prospect.idGuid).Result;
                Assert.Equal(("OBRA NOVA", 12, true), (lido.nome, lido.prospectEstagioId, lido.ativo));
                Assert.Equal("fachada.jpg", new SolnonexMediaDao(false).GetListIdGuidTabela(prospect.idGuid).Result.Single().nome);

                // The prospect now has a codigo, so InsertOrUpdateAsync updates row 12 instead of
                // inserting, and the read by codigo sees the new name.
                prospect.nome = "OBRA NOVA 2";
                new ProspectDao(false).InsertOrUpdateAsync(prospect).Wait();
                Assert.Equal("OBRA NOVA 2", new ProspectDao(false).GetAsync(12).Result.nome);
            }
        }

        /// <summary>With no stored connection the ERP DAOs stop with DbRecord's own message.</summary>
        [Fact]
        public void Sem_conexao_guardada_a_string_vazia_da_a_mensagem_do_DbRecord()
        {
            using (new ErpBanco(conexao: false))
            {
                // .Result wraps the failure in an AggregateException, so the loop below unwraps to
                // the innermost exception before its message is compared.
                var erro = Assert.ThrowsAny<Exception>(() => new EmpresaDao(false).GetListAsync().Result);
                while (erro.InnerException != null) erro = erro.InnerException;
                Assert.Equal("String de conexão vazia.", erro.Message);
            }
        }
    }
}
