using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Tests.Cloud;
using ForcaDeVendas.Tests.Erp;
using PDVMobile.Activitys;
using PDVMobile.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;
using GDao = ForcaDeVendas.Dominio.GenericDao;
using MDao = ForcaDeVendas.Dominio.PDVMobile.Dao;

namespace ForcaDeVendas.Tests.App
{
    /// <summary>
    /// Products, promotions and prospects, offline (the
    /// phone's database) and online (the ERP stand-in).
    /// </summary>
    public class ProdutosPromocoesProspectsTests : AppTeste
    {
        const string Bucket = "sellevo.pdvmobile";

        public ProdutosPromocoesProspectsTests(CloudApiFixture cloud) : base(cloud) { }

        void Offline()
        {
            Licenciado("11222333000181");
            Configuracoes.modoOffLine = true;
            Configuracoes.empresa = new Empresa { codigo = 1, token = "T1", codigoRamo = 1 };
            Configuracoes.promocaoItems = null;
        }

        ErpBanco Online()
        {
            Licenciado("11222333000181");
            Configuracoes.promocaoItems = null;
            var erp = new ErpBanco();
            erp.Exec("INSERT INTO MARCAS VALUES (1, 'ACME'); INSERT INTO CATEGPRODUTOS VALUES (1)");
            erp.Exec("INSERT INTO PRODUTOS (CODIGO, NOME, MARCA, CODCATEGORIA, ATIVO, UNIDADE, TIPOPRODUTO) VALUES (500, 'CIMENTO CP2', 1, 1, 'S', 'SC', 0), (501, 'CAL', 1, 1, 'S', 'SC', 0)");
            erp.Exec("INSERT INTO PRODLOJAS (CODIGO, CODLOJA, PCO_VENDA, PCO_REMAR, EST_ATUAL, VEND_EXT, VPER_DPE, DIFERIDO) VALUES (500, 1, 32.5, 32.5, 40, 'S', 0, 'N'), (501, 1, 9, 9, 3, 'S', 0, 'N')");
            return erp;
        }

        void ProdutosNoCelular()
        {
            using (var dao = new MDao.ProdutosDao())
            {
                dao.UpdateAsync(new Produto { codigo = 500, codigoLoja = 1, codigoRamo = 1, nome = "CIMENTO CP2", unidade = "SC", ativo = "S" }).Wait();
                dao.UpdateAsync(new Produto { codigo = 501, codigoLoja = 1, codigoRamo = 1, nome = "CAL", unidade = "SC", ativo = "S" }).Wait();
            }
            using (var dao = new MDao.PrecoProdutoDao())
                dao.InsertAsync(new List<PrecoProduto> {
                    new PrecoProduto { produtoCodigo = 500, codigoLoja = 1, codigoRamo = 1, tokenLoja = "T1", precoRemarcacao = 32.5, estoque_atual = 40, estoque_loja = 40, diferido = "N" },
                    new PrecoProduto { produtoCodigo = 501, codigoLoja = 1, codigoRamo = 1, tokenLoja = "T1", precoRemarcacao = 9, estoque_atual = 3, estoque_loja = 3, diferido = "N" } }).Wait();
        }

        /// <summary>All products, a search that narrows them, one that finds nothing, and a product's details.</summary>
        void ListaPesquisaEDetalhes()
        {
            var tela = Runner.Start(typeof(ProdutosActivity));
            Assert.Contains("2 rows", tela);
            Assert.Contains("\"CAL\"", tela);
            tela = Faz("type searchProdutos CIM");
            Assert.Contains("1 rows", tela);
            Assert.DoesNotContain("\"CAL\"", tela);
            tela = Faz("click imageView_menu:0", "menu action_details");
            Assert.Contains("AlertDialog \"CIMENTO CP2\"", tela);
            Assert.Contains("\"32.50\"", tela);
            Assert.Contains("\"Estoque Loja 1 :\"", tela);
            tela = Faz("dialog positive", "type searchProdutos NADA");
            Assert.Contains("ListView #listViewProdutos 0 rows", tela);
            Assert.DoesNotContain("error:", tela);
        }

        [Fact]
        public void Produtos_offline()
        {
            Offline();
            ProdutosNoCelular();
            ListaPesquisaEDetalhes();
        }

        [Fact]
        public void Produtos_online()
        {
            using (Online()) ListaPesquisaEDetalhes();
        }

        /// <summary>A product with active promotion items in two stores is still listed.</summary>
        [Fact]
        public void Produto_em_promocao_em_duas_lojas_aparece_na_lista()
        {
            Offline();
            ProdutosNoCelular();
            Configuracoes.promocaoItems = new List<ProdutoPromocaoItem> { new ProdutoPromocaoItem { codigoLoja = 1, codigoProduto = 500, ativo = "S" },
                new ProdutoPromocaoItem { codigoLoja = 2, codigoProduto = 500, ativo = "S" } };
            var tela = Runner.Start(typeof(ProdutosActivity));
            Assert.Contains("\"CIMENTO CP2\"", tela);
            Assert.DoesNotContain("error:", tela);
        }

        /// <summary>Emptying the search box after a search that found nothing shows every product again.</summary>
        [Fact]
        public void Pesquisa_esvaziada_mostra_todos_os_produtos()
        {
            Offline();
            ProdutosNoCelular();
            Runner.Start(typeof(ProdutosActivity));
            Assert.Contains("0 rows", Faz("type searchProdutos NADA"));
            Assert.Contains("2 rows", Faz("type searchProdutos "));
        }

        /// <summary>The store's active promotions, and a promotion's items with both prices.</summary>
        void PromocaoEItens()
        {
            var tela = Runner.Start(typeof(PromocaoListAcitivity));
            Assert.Contains("1 rows", tela);
            Assert.Contains("\"SEMANA DO CIMENTO\"", tela);
            tela = Faz("item listViewPromocoes 0");
            Assert.Contains("AlertDialog \"SEMANA\"", tela);
            Assert.Contains("TextView #txtNomeProduto \"CIMENTO CP2\"", tela);
            Assert.Contains("TextView #txtPrecoVenda \"32.50\"", tela);
            Assert.Contains("TextView #txtPrecoPromocional \"29.90\"", tela);
            tela = Faz("dialog positive", "type searchPromocoes NATAL");
            Assert.Contains("listViewPromocoes 0 rows", tela);
            Assert.DoesNotContain("error:", tela);
        }

        [Fact]
        public void Promocoes_offline()
        {
            Offline();
            using (var dao = new MDao.ProdutoPromocaoDao())
            {
                dao.InsertAsync(new ProdutoPromocao { codigo = 1, codigoLoja = 1, nome = "SEMANA", descricao = "SEMANA DO CIMENTO", ativo = "S", dataInicio = new DateTime(2024, 3, 1), dataFim = new DateTime(2024, 3, 8) }).Wait();
                dao.InsertAsync(new ProdutoPromocao { codigo = 2, codigoLoja = 1, nome = "ANTIGA", ativo = "N" }).Wait();
            }
            using (var dao = new MDao.ProdutoPromocaoItemDao())
                dao.InsertAsync(new ProdutoPromocaoItem { codigo = 1, codigoLoja = 1, codigoPromocao = 1, codigoProduto = 500, nomeProduto = "CIMENTO CP2", quantidadePromocional = 10, precoRemar = 32.5, precoPromocional = 29.9, ativo = "S" }).Wait();
            PromocaoEItens();
        }

        [Fact]
        public void Promocoes_online()
        {
            using (var erp = Online())
            {
                erp.Exec("INSERT INTO PROMO_TIPO VALUES (1, 'QTD', 'Por quantidade')");
                erp.Exec("INSERT INTO PROMO_PROMOCAO (CODIGO, CODLOJA, CODIGO_TIPO, NOME, DESCRICAO, ATIVA) VALUES (1, 1, 1, 'SEMANA', 'SEMANA DO CIMENTO', 'S'), (2, 1, 1, 'ANTIGA', 'ANTIGA', 'N')");
                erp.Exec("INSERT INTO PROMO_PROMOCAO_ITEM (CODIGO, CODLOJA, CODIGO_PROMOCAO, CODIGO_PRODUTO, QUANTIDADE_PROMOCIONAL, PCO_REMAR, PRECO_PROMOCIONAL) VALUES (1, 1, 1, 500, 10, 32.5, 29.9)");
                PromocaoEItens();
            }
        }

        /// <summary>
        /// Two prospects, the first with a photo whose object is in S3 under its media record's url;
        /// in the ERP (erp given) or in the phone's database.
        /// </summary>
        Prospect ProspectComFoto(ErpBanco erp = null)
        {
            var prospect = new Prospect { codigo = 12, codigoLoja = 1, nome = "OBRA NOVA", razao = "OBRA NOVA LTDA", cidade = "RECIFE", ativo = true };
            var outro = new Prospect { codigo = 13, codigoLoja = 1, nome = "LOJA VIZINHA", cidade = "OLINDA", ativo = true };
            var foto = new SolnonexMedia { codigo = 1, codigoLoja = 1, nome = "fachada.jpg", url = "PROSPECT/" + prospect.idGuid + "/fachada.jpg", tabela = "PROSPECT", codigoTabela = 12, idGuidTabela = prospect.idGuid };
            if (erp == null)
            {
                using (var dao = new MDao.ProspectDao()) dao.InsertAsync(new List<Prospect> { prospect, outro }).Wait();
                using (var dao = new MDao.SolnonexMediaDao()) dao.InsertAsync(foto).Wait();
            }
            else
            {
                foreach (var p in new[] { prospect, outro })
                    erp.Exec("INSERT INTO FORCA_VENDA_PROSPECT (CODIGO, CODLOJA, IDGUID, NOME, RAZAO, CIDADE, ATIVO) VALUES (@c, 1, @g, @n, @r, @ci, 1)",
                        "@c", p.codigo, "@g", p.idGuid, "@n", p.nome, "@r", (object)p.razao ?? DBNull.Value, "@ci", p.cidade);
                erp.Exec("INSERT INTO FORCA_VENDA_SOLNONEX_MEDIA (CODIGO, CODLOJA, IDGUID, NOME, URL, TABELA, CODIGOTABELA, IDGUIDTABELA) VALUES (1, 1, @g, @n, @u, 'PROSPECT', 12, @t)",
                    "@g", foto.idGuid, "@n", foto.nome, "@u", foto.url, "@t", foto.idGuidTabela);
            }
            var arquivo = Path.Combine(Device, "fachada.jpg");
            File.WriteAllBytes(arquivo, new byte[] { 0xFF, 0xD8, 1, 2, 3 });
            using (var s3 = new TelvarenAmazonS3(Bucket)) s3.Upload(arquivo, "PROSPECT/" + prospect.idGuid);
            return prospect;
        }

        /// <summary>The prospects listed; deleting one removes it, its media record and its S3 object.</summary>
        void ExcluiProspect(ErpBanco erp = null)
        {
            bool offline = erp == null;
            var prospect = ProspectComFoto(erp);
            var tela = Runner.Start(typeof(ProspectListAcitivity));
            Assert.Contains("2 rows", tela);
            var linha = tela.IndexOf("\"OBRA NOVA\"") < tela.IndexOf("\"LOJA VIZINHA\"") ? 0 : 1;
            tela = Faz($"click imageViewMenu:{linha}", "menu removeProspect");
            Assert.Contains("AlertDialog \"Confirme\"", tela);
            tela = Faz("dialog positive");
            Assert.Contains("Removido com sucesso", tela);
            tela = Faz("dialog positive");
            Assert.Contains("1 rows", tela);
            Assert.DoesNotContain("\"OBRA NOVA\"", tela);
            Assert.DoesNotContain("error:", tela);
            Assert.Null(new GDao.ProspectDao(offline).GetAsync(prospect.idGuid).Result);
            Assert.Empty(new GDao.SolnonexMediaDao(offline).GetListIdGuidTabela(prospect.idGuid).Result);
            using (var s3 = new TelvarenAmazonS3(Bucket))
                Assert.Empty(s3.ListFilesAsync("PROSPECT/" + prospect.idGuid).Result);
        }

        [Fact]
        public void Prospects_offline()
        {
            Offline();
            ExcluiProspect();
        }

        [Fact]
        public void Prospects_online()
        {
            using (var erp = Online()) ExcluiProspect(erp);
        }

        [Fact]
        public void Prospect_nao_e_excluido_quando_o_vendedor_cancela()
        {
            Offline();
            var prospect = ProspectComFoto();
            Runner.Start(typeof(ProspectListAcitivity));
            var tela = Faz("type searchProspects OBRA", "click imageViewMenu:0", "menu removeProspect", "dialog negative");
            Assert.Contains("\"OBRA NOVA\"", tela);
            Assert.NotNull(new MDao.ProspectDao().GetAsync(prospect.idGuid).Result);
            using (var s3 = new TelvarenAmazonS3(Bucket))
                Assert.Single(s3.ListFilesAsync("PROSPECT/" + prospect.idGuid).Result);
        }

        [Fact]
        public void Sem_conexao_com_o_erp_os_produtos_mostram_o_erro_e_fecham()
        {
            Licenciado("11222333000181");
            Configuracoes.promocaoItems = new List<ProdutoPromocaoItem>();
            using (new ErpBanco(conexao: false))
            {
                Configuracoes.empresa = new Empresa { codigo = 1, token = "T1", codigoRamo = 1 };
                var tela = Runner.Start(typeof(ProdutosActivity));
                Assert.Contains("toast: Erro: String de conexão vazia.", tela);
                Assert.Null(Runner.TopActivity);
            }
        }
    }
}
