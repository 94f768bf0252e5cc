using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ForcaDeVendas.Dominio.BackupDb;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Dominio.SincronizaErp;
using Newtonsoft.Json.Linq;
using RestSharp;
using Xunit;

namespace ForcaDeVendas.Tests.Cloud
{
    [Collection("Cloud")]
    public class CloudApiTests : CloudTeste
    {
        public CloudApiTests(CloudApiFixture cloud) : base(cloud) { }

        private static DateTime D(int ano, int mes, int dia) => new DateTime(ano, mes, dia, 8, 0, 0);

        private void Sincronizacao(GrupoEmpresa g, DateTime data) =>
            cloud.Grava(g.token, "informacaoSinc", new InforSincronizacaoDb { codigo = 1, finalizado = true, dataInicioSincronizacao = data });

        [Fact]
        public void InitBackUpApiSinc_traz_o_que_mudou_desde_a_ultima_sincronizacao()
        {
            var g = cloud.NovoGrupo();
            using (var dao = new InforSincronizacaoDao())
                dao.InsertAsync(new InforSincronizacaoDb { codigo = 1, dataInicioSincronizacao = D(2024, 1, 1) }).Wait();
            Sincronizacao(g, D(2024, 2, 1));
            cloud.Grava(g.token, "produto", new[] {
                new Produto { codigo = 10, codigoLoja = 1, nome = "ARROZ", dataAlteracao = D(2024, 1, 15) },
                new Produto { codigo = 11, codigoLoja = 1, nome = "ANTIGO", dataAlteracao = D(2023, 12, 1) } });
            cloud.Grava(g.token, "precoProduto", new[] { new PrecoProduto { codigoLoja = 1, produtoCodigo = 10, precoVenda = 25.9, dataAlteracao = D(2024, 1, 15) } });
            cloud.Grava(g.token, "cliente", new[] { new Cliente { codigo = 5, nome = "MARIA", dataAlteracao = null, dataCadastro = D(2024, 1, 20) } });
            cloud.Grava(g.token, "cidade", new[] { new Cidade { codigo = 3, nome = "CAMPINAS", estado = "SP", dataAlteracao = D(2024, 1, 10) } });
            cloud.Grava(g.token, "prospect", new[] { new Prospect { codigo = 8, codigoLoja = 1, nome = "PADARIA", listSolnonexMedia = new List<SolnonexMedia>(), dataAlteracao = D(2024, 1, 10) } });
            cloud.Grava(g.token, "formaPagamento", new[] { new FormaPagamento { codigo = 1, codigoloja = 1, nome = "DINHEIRO" } });

            Assert.True(new InitBackUpApiSinc().Inicia(g));

            Assert.Equal(new[] { "ARROZ" }, new ProdutosDao().GetListAsync().Result.Select(p => p.nome));
            Assert.Equal(25.9, new PrecoProdutoDao().GetAsync(1, 10).Result.precoVenda);
            Assert.Equal("MARIA", new ClientesDao().GetListAsync().Result.Single().nome);
            Assert.Equal("CAMPINAS", new CidadeDao().GetListAsync().Result.Single().nome);
            Assert.Equal("PADARIA", new ProspectDao().GetListAsync().Result.Single().nome);
            Assert.Equal("DINHEIRO", new FormaPagamentoDao().GetListAsync(1).Result.Single().nome);
            Assert.Equal(D(2024, 2, 1), new InforSincronizacaoDao().GetAsync(1).Result.dataInicioSincronizacao);

            // Second run: only what changed after 1 Feb comes; ARROZ's older edit does not.
            Sincronizacao(g, D(2024, 3, 1));
            cloud.Grava(g.token, "produto", new[] {
                new Produto { codigo = 10, codigoLoja = 1, nome = "ARROZ 5KG", dataAlteracao = D(2024, 1, 15) },
                new Produto { codigo = 12, codigoLoja = 1, nome = "FEIJAO", dataAlteracao = D(2024, 2, 10) } });
            Assert.True(new InitBackUpApiSinc().Inicia(g));
            Assert.Equal(new[] { "ARROZ", "FEIJAO" }, new ProdutosDao().GetListAsync().Result.Select(p => p.nome).OrderBy(n => n));
            Assert.Equal(D(2024, 3, 1), new InforSincronizacaoDao().GetAsync(1).Result.dataInicioSincronizacao);
        }

        [Fact]
        public void InitBackUpApiSinc_nao_roda_sem_mudanca_nem_com_a_sincronizacao_da_nuvem_em_andamento()
        {
            var g = cloud.NovoGrupo();
            using (var dao = new InforSincronizacaoDao())
                dao.InsertAsync(new InforSincronizacaoDb { codigo = 1, dataInicioSincronizacao = D(2024, 2, 1) }).Wait();
            Sincronizacao(g, D(2024, 2, 1));
            Assert.False(new InitBackUpApiSinc().Inicia(g));
            cloud.Grava(g.token, "informacaoSinc", new InforSincronizacaoDb { finalizado = false, dataInicioSincronizacao = D(2024, 3, 1) });
            Assert.False(new InitBackUpApiSinc().Inicia(g));
            Assert.Equal(D(2024, 2, 1), new InforSincronizacaoDao().GetAsync(1).Result.dataInicioSincronizacao);
        }

        [Fact]
        public void VendaSincroniza_envia_os_pedidos_pela_api()
        {
            var g = cloud.NovoGrupo();
            var pedidos = new List<Pedido> {
                new Pedido { codigo = 1, nomeCliente = "MARIA", valorTotalVenda = 100 },
                new Pedido { codigo = 2, nomeCliente = "JOSE", valorTotalVenda = 50 } };

            var enviados = new VendaSincroniza(g, pedidos, true).salva();

            Assert.All(enviados, p => Assert.True(p.sincronizadoErp));
            Assert.All(enviados, p => Assert.Equal(g.id, p.grupoEmpresaId));
            Assert.Equal(new[] { 1, 2 }, enviados.Select(p => p.codigoPedidoApi));
            Assert.Equal(new[] { 1, 2 }, enviados.Select(p => p.codigoPedidoErp));
            var lido = new CloudApiData { tokenGrupo = g.token }
                .RetornaCloudApiFind<Pedido>(null, CloudApiData.ROTA_FORCA_VENDA, "api/pedido/2", Method.GET);
            Assert.Equal("JOSE", lido.nomeCliente);
            Assert.Equal(50, lido.valorTotalVenda);
        }

        [Fact]
        public void Pedido_reenviado_com_codigoPedidoApi_substitui_o_guardado_sem_novo_numero()
        {
            var g = cloud.NovoGrupo();
            var pedido = new VendaSincroniza(g, new List<Pedido> { new Pedido { codigo = 7, status = 0 } }, true).salva().Single();
            var api = new CloudApiData { tokenGrupo = g.token };
            pedido.status = 11; // as SincVendaListTask claims an order for editing
            var devolvido = api.RetornaCloudApiFind<Pedido>(pedido, CloudApiData.ROTA_FORCA_VENDA, "api/pedido", Method.POST);
            Assert.Equal(pedido.codigoPedidoApi, devolvido.codigoPedidoApi);
            Assert.Equal(pedido.codigoPedidoErp, devolvido.codigoPedidoErp);
            Assert.Equal(11, api.RetornaCloudApiFind<Pedido>(null, CloudApiData.ROTA_FORCA_VENDA, $"api/pedido/{pedido.codigoPedidoApi}", Method.GET).status);
            Assert.Single(JArray.Parse(cloud.Le(g.token, "pedido")));
            var erro = Assert.Throws<Exception>(() => api.RetornaCloudApiFind<Pedido>(null, CloudApiData.ROTA_FORCA_VENDA, "api/pedido/99", Method.GET));
            Assert.Equal("Pedido 99 não encontrado.", erro.Message);
        }

        [Fact]
        public void Cliente_novo_e_chat_vao_pela_api_e_ficam_no_telefone()
        {
            var g = cloud.NovoGrupo();
            var cliente = new ClienteSincroniza(g, new Cliente { nome = "ANA", cnpjCpf = "123.456.789-09" }, false, true).salva();
            Assert.Equal(1, cliente.codigoClienteApi);
            Assert.Equal("ANA", (string)JArray.Parse(cloud.Le(g.token, "cliente"))[0]["nome"]);
            Assert.Equal(1, new ClientesDao().GetListAsync().Result.Single(c => c.nome == "ANA").codigoClienteApi);

            var chat = new FuncionarioChatSincroniza(g, new FuncionarioChat { codigoFuncionarioDe = 1, codigoFuncionarioPara = 2, body = "Bom dia" }, true).salva();
            Assert.Equal(1, chat.idApi);
            Assert.Equal("Bom dia", (string)JArray.Parse(cloud.Le(g.token, "funcionarioChat"))[0]["body"]);
            Assert.Equal("Bom dia", new FuncionarioChatDao().GetListAsync().Result.Single().body);
        }

        [Fact]
        public void As_rotas_de_licenca_recusam()
        {
            // The calls and payload of RegistraAparelhoValidadaLicencaTask.RunInBackground.
            var licenca = new Licenca { idDispositivo = "A1B2C3", cnpjCpfCliente = "12345678000190", modelo = "X - Y", tokenAplicacao = "YOUR_APP_TOKEN", sistemaOperacional = "Android", codigoItemLicenciamento = 26 };
            var api = new CloudApiData();

            var homologa = api.RetornaCloudApiFind<ResultController<Licenca>>(licenca, CloudApiData.ROTA_FORCA_VENDA, "api/v2/dispositivoLicenciadoPortal", Method.POST);
            Assert.False(homologa.status);
            Assert.Null(homologa.data);
            foreach (var rota in new[] { "licenciamentoSoftware/gravaDispositivo", "licenciamentoSoftware/getLicenca" })
            {
                var result = api.RetornaCloudApiFind<ResultApi>(licenca, CloudApiData.AMBIENTE_SERVICO, rota, Method.POST);
                Assert.False(result.status);
                Assert.Null(result.data);
                Assert.Contains("A1B2C3", result.msg);
            }
            var erro = Assert.Throws<Exception>(() => api.RetornaCloudApiFind<ClienteApi>(licenca, CloudApiData.AMBIENTE_SERVICO, "licenciamentoSoftware/getInforCliente", Method.POST));
            Assert.Contains("não licenciado", erro.Message);
            Assert.Null(Configuracoes.licenca);
        }

        [Fact]
        public void Token_errado_chega_como_excecao_com_a_mensagem_do_servidor()
        {
            var pedido = new Pedido { codigo = 1 };
            var erro = Assert.Throws<Exception>(() => new VendaSincroniza(new GrupoEmpresa { token = "naoexiste" }, new List<Pedido> { pedido }, true).salva());
            Assert.Equal("Token do grupo inválido: naoexiste", erro.Message);
            Assert.False(pedido.sincronizadoErp);
            Assert.Equal(0, pedido.codigoPedidoApi);
        }

        [Fact]
        public void Grupo_e_achado_por_documento_e_banco_e_um_desconhecido_recebe_erro()
        {
            var g = cloud.NovoGrupo("98.765.432/0001-10", "MATRIZ");
            var api = new CloudApiData();
            var achado = api.RetornaCloudApiFind<GrupoEmpresa>(new GrupoEmpresa { cnpjCpf = "98765432000110", catalog = "matriz" }, CloudApiData.ROTA_FORCA_VENDA, "api/grupo/cnpjCpfAndDatabaseName", Method.POST);
            Assert.Equal(g.token, achado.token);
            var erro = Assert.Throws<Exception>(() => api.RetornaCloudApiFind<GrupoEmpresa>(new GrupoEmpresa { cnpjCpf = "98765432000110", catalog = "FILIAL" }, CloudApiData.ROTA_FORCA_VENDA, "api/grupo/cnpjCpfAndDatabaseName", Method.POST));
            Assert.Contains("Grupo não encontrado", erro.Message);
        }

        [Fact]
        public void Pedido_de_liberacao_le_a_resposta_que_o_supervisor_gravou()
        {
            var api = new CloudApiData();
            var m = api.RetornaCloudApiFind<Messaging>(new Messaging { titulo = "Liberar cliente", nomeConsumidor = "MARIA", aguardarResposta = true }, CloudApiData.ROTA_FORCA_VENDA, "api/messaging", Method.POST);
            Assert.True(m.id > 0);
            var arquivo = JArray.Parse(cloud.Le(null, "messaging"));
            var gravado = arquivo.Single(r => (int)r["id"] == m.id);
            gravado["respondido"] = true;
            gravado["resposta"] = 2;
            cloud.Grava(null, "messaging", arquivo);
            var lido = api.RetornaCloudApiFind<Messaging>(null, CloudApiData.ROTA_FORCA_VENDA, "api/messaging/" + m.id, Method.GET);
            Assert.True(lido.respondido);
            Assert.Equal(2, lido.resposta);
        }
    }
}
