/*
 * Sets up online mode for one test by pointing the phone database at one subfolder, pointing the
 * ERP database at another through the PDV_ERP_DIR environment variable, and switching
 * Configuracoes out of offline mode. Unless conexao is false, it stores a connection record
 * through ConexaoDao and seeds EMPRESA and PARAMETROS for store 1. Exec and Scalar each open a new
 * SqlConnection from Configuracoes.ReturnConexaoString. Configuracoes is static state shared
 * across tests, so Dispose must reset it before the next instance is created.
 */
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Data.SqlClient;
using System.IO;

namespace ForcaDeVendas.Tests.Erp
{
    /// <summary>
    /// Online mode for one test: a fresh phone database holding the ERP connection, and a fresh
    /// ERP database (the SQL Server stand-in's folder) seeded with store 1.
    /// </summary>
    public class ErpBanco : IDisposable
    {
        /// <summary>
        /// Written both to Configuracoes.empresa and to EMPRESA.TOKEN_API_MOBILE, so the phone side
        /// and the ERP row carry the same token.
        /// </summary>
        public const string Token = "TOKEN-LOJA-1";
        public string Pasta { get; } = Path.Combine(Path.GetTempPath(), "pdv-tests", "erp-" + Guid.NewGuid().ToString("N"));

        public ErpBanco(bool conexao = true)
        {
            Directory.CreateDirectory(Path.Combine(Pasta, "phone"));
            Environment.SetEnvironmentVariable("PDV_ERP_DIR", Path.Combine(Pasta, "erp"));
            Configuracoes.EnderecoAplicacao = Path.Combine(Pasta, "phone");
            Configuracoes.modoOffLine = false;
            Configuracoes.RuntimePlatformIos = false;
            // With conexao false, no Conexao row is stored and empresa stays null, which is the
            // case the empty-connection-string test needs.
            if (!conexao) return;
            // The connection record must be stored before the first Exec, because Exec builds its
            // connection from it; without it the string is empty.
            using (var dao = new ConexaoDao())
                dao.InsertAsync(new Conexao { source = "127.0.0.1\\ERP", catalog = "LOJA", userId = "sa", password = "x" }).Wait();
            Configuracoes.empresa = new Empresa { codigo = 1, token = Token, codigoRamo = 1 };
            Exec(@"INSERT INTO EMPRESA (CODIGO, NOME, RAZAO, NOMEABREVIADO, TOKEN_API_MOBILE, CGC, CIDADE, ESTADO, CODIGORAMO, MOBILE_SINCRONIZAR) VALUES (1, 'LOJA UM', 'LOJA UM LTDA', 'L1', @t, '11222333000181', 'RECIFE', 'PE', 1, 1)", "@t", Token);
            Exec("INSERT INTO PARAMETROS (CODLOJA, DESCMAXIMO, ACREMAXIMO, PARAM13, TAB_ATACADO) VALUES (1, 10, 5, 1, 'N')");
        }

        /// <summary>Runs SQL on the ERP database through the stand-in's SqlClient; pairs of name and value follow.</summary>
        public int Exec(string sql, params object[] parametros)
        {
            using (var c = new SqlConnection(Configuracoes.ReturnConexaoString()))
            {
                c.Open();
                using (var cmd = new SqlCommand(sql, c))
                {
                    // Even indexes are parameter names and odd indexes their values, so ("@t",
                    // Token) binds @t; an odd count reads past the array's end.
                    for (int i = 0; i < parametros.Length; i += 2) cmd.Parameters.AddWithValue((string)parametros[i], parametros[i + 1]);
                    return cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns the first column of the first row, for example a COUNT(*) that callers convert
        /// with Convert.ToInt32.
        /// </summary>
        public object Scalar(string sql)
        {
            using (var c = new SqlConnection(Configuracoes.ReturnConexaoString()))
            {
                c.Open();
                return new SqlCommand(sql, c).ExecuteScalar();
            }
        }

        public void Dispose()
        {
            Configuracoes.EnderecoAplicacao = null;
            Configuracoes.modoOffLine = true;
            Configuracoes.empresa = null;
            Environment.SetEnvironmentVariable("PDV_ERP_DIR", null);
            // An IOException from a file still in use is ignored, so cleanup never fails a test,
            // though the folder may then remain.
            try { Directory.Delete(Pasta, true); } catch (IOException) { }
        }
    }
}
