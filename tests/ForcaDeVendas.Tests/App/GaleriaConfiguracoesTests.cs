/*
 * Tests a client's media gallery and the settings screen through the app runner. Each gallery test
 * first picks offline (phone database) or online (ERP database) with Modo. Grava then uploads a
 * small file with the app's own uploader and stores its record, so the gallery opens on data the
 * app could have made itself. S3 checks list keys straight from the service at the endpoint in the
 * PDV_S3_URL environment variable. The settings tests save values, dispose the runner and start a
 * new one, to see the next start read them back.
 */
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using AndroidStub.Host;
using Android.Content;
using ForcaDeVendas.Dominio.GenericDao;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Tests.Cloud;
using ForcaDeVendas.Tests.Erp;
using PDVMobile.Activitys;
using PDVMobile.AsyncTasks;
using PDVMobile.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace ForcaDeVendas.Tests.App
{
    /// <summary>A client's gallery (records and S3) and the settings kept for the next start.</summary>
    public class GaleriaConfiguracoesTests : AppTeste
    {
        /// <summary>
        /// The formatted CNPJ written to the app's preferences. Its digits form the key prefix in
        /// Pasta.
        /// </summary>
        const string Cnpj = "11.222.333/0001-81";
        /// <summary>
        /// Prefix of every media key for this CNPJ. Gallery URLs, record urls and S3 keys are all
        /// checked against it.
        /// </summary>
        const string Pasta = "ntsmedia/release/11222333000181/";

        public GaleriaConfiguracoesTests(CloudApiFixture cloud) : base(cloud) { }

        [Theory, InlineData(true), InlineData(false)]
        public void Galeria_lista_as_fotos_do_cliente_e_abre_uma(bool offline)
        {
            // A using declaration accepts the null that Modo returns offline.
            using var erp = Modo(offline);
            // Started only so Grava has an activity to use as its context.
            Runner.Start(typeof(CadastroLicencaActivity));
            Grava(7, "fachada.jpg");
            Grava(8, "outro.jpg");

            // Client 7's gallery: the record made for client 8 must not show.
            var tela = Runner.Start(typeof(GalleryActivity), Galeria(7));
            Assert.Contains("1 rows", tela);
            // The listed URL carries a query string after the file name.
            Assert.Contains(Pasta + "fachada.jpg?", tela);
            Assert.DoesNotContain("outro.jpg", tela);
            Assert.DoesNotContain("ProgressBar", tela);

            // Opening the item shows the image from an http URL. No progress bar is left on either
            // screen.
            tela = Faz("click linearLayoutContainerViewGallery");
            Assert.Contains("== ViewImageVideoActivity", tela);
            Assert.Contains("ImageView #image_view image=http", tela);
            Assert.DoesNotContain("ProgressBar", tela);
        }

        [Fact]
        public void Video_abre_uma_vez_e_toca_ao_voltar_a_galeria()
        {
            using var erp = Modo(true);
            Runner.Start(typeof(CadastroLicencaActivity));
            Grava(7, "visita.mp4");
            Runner.Start(typeof(GalleryActivity), Galeria(7));

            // Opens the video, goes back and confirms the dialog. The next open must then play it.
            Faz("click linearLayoutContainerViewGallery", "back", "dialog Sim");
            Assert.Contains(" playing", Faz("click linearLayoutContainerViewGallery"));
        }

        [Theory, InlineData(true), InlineData(false)]
        public void Adicionar_foto_envia_ao_s3_e_grava_o_registro(bool offline)
        {
            using var erp = Modo(offline);
            Runner.Start(typeof(GalleryActivity), Galeria(7));
            // The CNPJ is written on the gallery's own activity before the upload, whose key must
            // start with Pasta.
            Runner.OnUi(() => { PreferenceUtils.PutCnpjCpf(Runner.TopActivity, Cnpj); return 0; });
            // A four-byte .jpg in the device's DCIM folder, the only file the gallery option can
            // pick.
            File.WriteAllBytes(Path.Combine(Directory.CreateDirectory(Path.Combine(Device, "sdcard", "DCIM")).FullName, "praia.jpg"), new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });

            Assert.Contains("Usar galeria", Faz("menu itAdicionarFoto"));
            var tela = Faz("dialog Usar galeria");
            Assert.Contains("toast: Sucesso: Arquivo enviado.", tela);
            Assert.Contains("1 rows", tela);

            // The record's url is the S3 key itself: it starts with Pasta, ends in .jpg and is
            // among the listed keys. Its pathDevice names a file that exists.
            var midia = new SolnonexMediaDao(offline).GetListTabela("Cliente", 7).Result.Single();
            Assert.StartsWith(Pasta, midia.url);
            Assert.EndsWith(".jpg", midia.url);
            Assert.True(File.Exists(midia.pathDevice));
            Assert.Contains(midia.url, ObjetosS3());
        }

        [Fact]
        public void Sem_foto_no_aparelho_nada_e_enviado_nem_gravado()
        {
            using var erp = Modo(true);
            Runner.Start(typeof(GalleryActivity), Galeria(7));
            // Object count before the attempt, compared afterwards to show nothing was uploaded.
            var antes = ObjetosS3().Count;

            var tela = Faz("menu itAdicionarFoto", "dialog Usar galeria");
            Assert.Contains("Nenhuma foto ou vídeo.", tela);
            Assert.Empty(new SolnonexMediaDao(true).GetListTabela("Cliente", 7).Result);
            Assert.Equal(antes, ObjetosS3().Count);
        }

        [Fact]
        public void Excluir_foto_apaga_o_registro_e_o_objeto_no_s3()
        {
            using var erp = Modo(true);
            Runner.Start(typeof(CadastroLicencaActivity));
            var foto = Grava(7, "fachada.jpg");
            Runner.Start(typeof(GalleryActivity), Galeria(7));

            // The row menu's delete, once confirmed, removes the row, the record and the S3
            // object.
            var tela = Faz("click imageviewMenu", "menu delete", "dialog Ok");
            Assert.Contains("0 rows", tela);
            Assert.Empty(new SolnonexMediaDao(true).GetListTabela("Cliente", 7).Result);
            Assert.DoesNotContain(foto.url, ObjetosS3());
        }

        [Fact]
        public void Configuracoes_salvas_sao_lidas_no_proximo_inicio()
        {
            Runner.Start(typeof(ConfiguracoesActivity));
            // Turns offline mode and QR code printing on, picks print model 1 and sets a minimum
            // search size of 5.
            var tela = Faz("click swModoOffLine", "click swPrinterQrcode", "item spModeloImpressao 1", "type txtPesquisaSize 5", "click btnSalvarConfiguracoes");
            Assert.Contains("toast: Sucesso: Configurações salvas", tela);

            // The runner is closed and the static flag reset, so only the saved preference can
            // make it true on the next start.
            Runner.Dispose();
            Configuracoes.modoOffLine = false;
            using var proximo = new AppRunner(typeof(SplashActivity).Assembly);
            proximo.Start();
            Assert.True(Configuracoes.modoOffLine);
            Assert.False(Configuracoes.modoHomologacao);
            // After the splash wait, the app moves to the license screen.
            Assert.Contains("CadastroLicencaActivity", proximo.Send("wait 4500"));

            tela = proximo.Start(typeof(ConfiguracoesActivity));
            Assert.Contains("[x] \"Modo off-line\"", tela);
            Assert.Contains("[x] \"Imprimir QR Code\"", tela);
            // The CCD switch was not touched and stays off.
            Assert.Contains("[ ] \"CCD\"", tela);
            // Model and search size are read from the preferences on the UI thread, through the
            // new runner's top activity.
            Assert.Equal((1, 5), proximo.OnUi(() => (PreferenceUtils.modeloImpressao(proximo.TopActivity), PreferenceUtils.sizePesquisa(proximo.TopActivity))));
        }

        [Fact]
        public void Tamanho_de_pesquisa_invalido_nao_salva_nada()
        {
            Runner.Start(typeof(ConfiguracoesActivity));
            // Size 0 is below the minimum, so the save is refused.
            var tela = Faz("click swModoOffLine", "type txtPesquisaSize 0", "click btnSalvarConfiguracoes");
            Assert.Contains("toast: Erro: Informe o mínimo de caracteres", tela);
            Assert.IsType<ConfiguracoesActivity>(Runner.TopActivity);
            // Nothing was written: the size stays at 3 and offline mode stays off, although its
            // switch was clicked.
            Assert.Equal((3, false), Runner.OnUi(() => (PreferenceUtils.sizePesquisa(Runner.TopActivity), PreferenceUtils.enableModoOffLine(Runner.TopActivity))));
        }

        /// <summary>Offline: the phone's database; online: the ERP stand-in (made after the runner; the phone database moves there). Store 1 either way.</summary>
        ErpBanco Modo(bool offline)
        {
            if (!offline)
            {
                var erp = new ErpBanco();
                // The ERP numbers a store's media from its last code: the store has one already.
                erp.Exec("INSERT INTO FORCA_VENDA_SOLNONEX_MEDIA (CODIGO, CODLOJA, IDGUID, NOME) VALUES (1, 1, 'M-1', 'ANTIGA')");
                return erp;
            }
            // Offline: the phone database and store 1 with token T1. There is no ERP object to
            // dispose.
            Configuracoes.modoOffLine = true;
            Configuracoes.empresa = new Empresa { codigo = 1, token = "T1" };
            return null;
        }

        static Intent Galeria(int codigoCliente)
        {
            var intent = new Intent();
            // The gallery takes the client code and the table name from these two extras.
            intent.PutExtra("codigoTabela", codigoCliente);
            intent.PutExtra("tabelaNome", "Cliente");
            return intent;
        }

        /// <summary>A client's photo sent to S3 by the app's uploader and recorded, as the gallery leaves it.</summary>
        SolnonexMedia Grava(int codigoCliente, string nome)
        {
            var contexto = Runner.TopActivity;
            // The CNPJ must be in the preferences before the upload, which files the object under
            // Pasta.
            Runner.OnUi(() => { PreferenceUtils.PutCnpjCpf(contexto, Cnpj); return 0; });
            var arquivo = Path.Combine(Device, nome);
            File.WriteAllBytes(arquivo, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            var midia = new SolnonexMedia { codigoLoja = 1, codigoTabela = codigoCliente, tabela = "Cliente", nome = nome, pathDevice = arquivo, ativo = true };
            // Blocks until the upload ends, then inserts or updates the record through the DAO for
            // the current mode and returns what that call gives back.
            new AwsFileSync(contexto).Start(midia).Wait();
            return new SolnonexMediaDao(Configuracoes.modoOffLine).InsertOrUpdateAsync(midia).Result;
        }

        /// <summary>Every object key in the S3 stand-in, of every bucket.</summary>
        static List<string> ObjetosS3()
        {
            // Path-style addressing and fixed test credentials, on the endpoint read from
            // PDV_S3_URL.
            using var s3 = new AmazonS3Client(new BasicAWSCredentials("test", "test"),
                new AmazonS3Config { ServiceURL = Environment.GetEnvironmentVariable("PDV_S3_URL"), ForcePathStyle = true, AuthenticationRegion = "us-east-1" });
            // One ListObjectsV2 call per bucket, so only the first page of each bucket's keys is
            // read. A null bucket list or object list counts as empty.
            return s3.ListBucketsAsync().Result.Buckets?.SelectMany(b => s3.ListObjectsV2Async(new ListObjectsV2Request { BucketName = b.BucketName }).Result.S3Objects ?? new List<S3Object>())
                .Select(o => o.Key).ToList() ?? new List<string>();
        }
    }
}
