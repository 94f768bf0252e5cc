using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Newtonsoft.Json;
using Xunit;

namespace ForcaDeVendas.Tests.Cloud
{
    /// <summary>
    /// Starts the cloud API stand-in (stubs/CloudApi, copied beside the tests) in a temp data folder,
    /// on the address that CloudApiData reads from PDV_CLOUD_URL, and seeds its JSON files.
    /// </summary>
    public sealed class CloudApiFixture : IDisposable
    {
        public readonly string Raiz = Directory.CreateTempSubdirectory("pdv-cloud-").FullName;
        public string Dir => Path.Combine(Raiz, "cloud");
        private readonly Process servidor;
        private readonly List<GrupoEmpresa> grupos = new List<GrupoEmpresa>();

        public CloudApiFixture()
        {
            var porta = new TcpListener(IPAddress.Loopback, 0);
            porta.Start();
            Environment.SetEnvironmentVariable("PDV_CLOUD_URL", $"http://127.0.0.1:{((IPEndPoint)porta.LocalEndpoint).Port}/");
            porta.Stop();
            Environment.SetEnvironmentVariable("PDV_CLOUD_DIR", Dir);
            var psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "CloudApi.dll")) { RedirectStandardError = true };
            // CloudApiData keeps the address it read first; the server is bound to that one.
            psi.Environment["PDV_CLOUD_URL"] = CloudApiData.ROTA_FORCA_VENDA;
            psi.Environment["PDV_LICENCA_URL"] = CloudApiData.AMBIENTE_SERVICO;
            psi.Environment["PDV_CLOUD_DIR"] = Dir;
            servidor = Process.Start(psi);
            for (int i = 0; ; i++)
            {
                try { new CloudApiData().RetornaCloudApiFind<DateTime>(null, CloudApiData.ROTA_FORCA_VENDA, "api/configuracaoErp/dataAtual"); break; }
                catch (Exception) when (i < 150 && !servidor.HasExited) { Thread.Sleep(100); }
                catch (Exception e) { throw new InvalidOperationException("CloudApi did not start: " + (servidor.HasExited ? servidor.StandardError.ReadToEnd() : e.Message)); }
            }
        }

        /// <summary>A group of its own for a test: its folder and its line in grupos.json.</summary>
        public GrupoEmpresa NovoGrupo(string cnpjCpf = "12.345.678/0001-90", string catalog = "LOJA")
        {
            lock (grupos)
            {
                var grupo = new GrupoEmpresa { id = grupos.Count + 1, cnpjCpf = cnpjCpf, catalog = catalog, token = Guid.NewGuid().ToString("N"), descricao = "Grupo " + catalog };
                grupos.Add(grupo);
                Directory.CreateDirectory(Path.Combine(Dir, grupo.token));
                File.WriteAllText(Path.Combine(Dir, "grupos.json"), JsonConvert.SerializeObject(grupos));
                return grupo;
            }
        }

        /// <summary>Writes a collection (or object) as the cloud keeps it; token null = shared file.</summary>
        public void Grava(string token, string colecao, object dados) =>
            File.WriteAllText(Path.Combine(Dir, token ?? "", colecao + ".json"), JsonConvert.SerializeObject(dados));

        public string Le(string token, string colecao) => File.ReadAllText(Path.Combine(Dir, token ?? "", colecao + ".json"));

        public void Dispose()
        {
            if (!servidor.HasExited) servidor.Kill();
            servidor.WaitForExit();
            try { Directory.Delete(Raiz, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition("Cloud")]
    public class CloudCollection : ICollectionFixture<CloudApiFixture> { }

    /// <summary>Each test gets the phone's SQLite in a folder of its own, in offline mode.</summary>
    public abstract class CloudTeste
    {
        protected readonly CloudApiFixture cloud;

        protected CloudTeste(CloudApiFixture cloud)
        {
            this.cloud = cloud;
            Configuracoes.EnderecoAplicacao = Directory.CreateDirectory(Path.Combine(cloud.Raiz, "phone-" + Guid.NewGuid().ToString("N"))).FullName;
            Configuracoes.modoOffLine = true;
            Configuracoes.grupoEmpresa = null;
            Configuracoes.licenca = null;
            // The ERP connection the user registers before any download; offline, only its catalog is used.
            using (var dao = new ConexaoDao())
                dao.InsertAsync(new Conexao { codigo = 1, source = "127.0.0.1", catalog = "LOJA", userId = "pdv", password = "pdv" }).Wait();
        }
    }
}
