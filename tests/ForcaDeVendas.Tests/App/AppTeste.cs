using AndroidStub.Host;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Tests.Cloud;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace ForcaDeVendas.Tests.App
{
    /// <summary>
    /// Runs the app in the host's runner, as a user would, on a device folder of its own, with the
    /// cloud API stand-in of the "Cloud" collection and S3 (moto) on this machine.
    /// </summary>
    [Collection("Cloud")]
    public abstract class AppTeste : IDisposable
    {
        protected readonly CloudApiFixture Cloud;
        protected readonly AppRunner Runner;
        protected readonly string Device = Directory.CreateTempSubdirectory("pdv-device-").FullName;

        protected AppTeste(CloudApiFixture cloud)
        {
            Cloud = cloud;
            Moto.Inicia();
            Environment.SetEnvironmentVariable("PDV_DEVICE_DIR", Device);
            Configuracoes.EnderecoAplicacao = null;
            Configuracoes.modoOffLine = false;
            Configuracoes.modoHomologacao = false;
            Configuracoes.licenca = null;
            Configuracoes.empresa = null;
            Configuracoes.usuario = null;
            Configuracoes.grupoEmpresa = null;
            Configuracoes.pedido = null;
            Configuracoes.listParametro = new List<Parametro>();
            Runner = new AppRunner(typeof(PDVMobile.Activitys.SplashActivity).Assembly);
        }

        /// <summary>Behind the licence: a licence the test holds itself, valid for a year.</summary>
        protected static Licenca Licenciado(string cnpjCpf)
        {
            return Configuracoes.licenca = new Licenca { cnpjCpfCliente = cnpjCpf, status = true, chave = "TESTE", dataVencimento = DateTime.Now.AddYears(1) };
        }

        /// <summary>Sends each command and returns the screen after the last.</summary>
        protected string Faz(params string[] comandos)
        {
            string tela = null;
            foreach (var c in comandos) tela = Runner.Send(c);
            return tela;
        }

        public virtual void Dispose()
        {
            Runner.Dispose();
            Configuracoes.licenca = null;
            try { Directory.Delete(Device, true); } catch (IOException) { }
        }
    }

    /// <summary>S3 for the tests: moto_server on a free port of 127.0.0.1, once per run.</summary>
    public static class Moto
    {
        static Process servidor;

        public static void Inicia()
        {
            if (servidor != null) return;
            var porta = new TcpListener(IPAddress.Loopback, 0);
            porta.Start();
            var numero = ((IPEndPoint)porta.LocalEndpoint).Port;
            porta.Stop();
            servidor = Process.Start(new ProcessStartInfo("moto_server", $"-H 127.0.0.1 -p {numero}")
                { RedirectStandardOutput = true, RedirectStandardError = true });
            servidor.OutputDataReceived += (s, e) => { };
            servidor.ErrorDataReceived += (s, e) => { };
            servidor.BeginOutputReadLine();
            servidor.BeginErrorReadLine();
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { servidor.Kill(); } catch (Exception) { } };
            Environment.SetEnvironmentVariable("PDV_S3_URL", $"http://127.0.0.1:{numero}");
            for (int i = 0; i < 100; i++)
            {
                try { using (var c = new TcpClient("127.0.0.1", numero)) return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            throw new InvalidOperationException("moto_server did not start");
        }
    }
}
