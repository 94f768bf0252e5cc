using ForcaDeVendas.Dominio.Helpers;
using System;
using System.IO;

namespace ForcaDeVendas.Tests.Dominio
{
    /// <summary>
    /// Points the phone's SQLite database at a fresh folder for one test.
    /// </summary>
    public class BancoTemporario : IDisposable
    {
        public string Pasta { get; } = Path.Combine(Path.GetTempPath(), "pdv-tests", Guid.NewGuid().ToString("N"));

        public BancoTemporario()
        {
            Directory.CreateDirectory(Pasta);
            Configuracoes.EnderecoAplicacao = Pasta;
            Configuracoes.modoOffLine = true;
        }

        public void Dispose()
        {
            Configuracoes.EnderecoAplicacao = null;
        }
    }
}
