using ForcaDeVendas.Dominio.Models;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ForcaDeVendas.Dominio.Helpers
{
    /// <summary>
    /// The session and settings of the running app: the logged store, user and order, the lists
    /// loaded at login and where the databases are.
    /// </summary>
    public static class Configuracoes
    {
        public enum eTipoColor
        {
            /// <summary>Product colours are flags of the PARAMETROS table (tipoTabela 1).</summary>
            Produto = 1
        }

        public static Pedido pedido;
        public static Empresa empresa;
        public static UsuarioErp usuario;
        public static GrupoEmpresa grupoEmpresa;
        public static Licenca licenca;
        public static Cliente cliente;
        public static List<Parametro> listParametro = new List<Parametro>();
        public static List<ConfiguracaoErp> listConfiguracoes = new List<ConfiguracaoErp>();
        public static List<Funcionario> listFuncionario = new List<Funcionario>();
        public static List<ProdutoPromocaoItem> promocaoItems = new List<ProdutoPromocaoItem>();

        public static bool modoOffLine;
        public static bool modoHomologacao;
        public static bool impressora;
        public static bool usuarioLogado;
        /// <summary>true sends ERP SQL through ExecutaSQLOrmLite, false through Dapper.</summary>
        public static bool RuntimePlatformIos;

        public static int casasDecimais = 2;
        /// <summary>Seconds to wait for a remote release.</summary>
        public static int tempoRemoto = 60;
        public static DateTime dataDeHojeBanco = DateTime.Now;
        public static string idDevice;
        public static string oneSignaltTokenApp;
        /// <summary>Folder of the downloaded database below the app's external files, where ContextPdvMobile(string) opens it; ends with a separator.</summary>
        public static string DiretoryPath = "Sellevo/PdvErpMobile/";
        /// <summary>Folder of the phone's SQLite file; null uses the user's documents folder.</summary>
        public static string EnderecoAplicacao;

        public static string NomeBancoSqlite()
        {
            return "DBERP.db3";
        }

        /// <summary>
        /// 1 for a retail store, 2 when the store sells wholesale (TAB_ATACADO switched on).
        /// </summary>
        public static int lojaVarejo()
        {
            var atacado = listParametro?.FirstOrDefault(r => r.flags == "TAB_ATACADO" && r.tipoTabela == 1);
            return atacado != null && atacado.status ? 2 : 1;
        }

        /// <summary>
        /// The parameter of the flag, from the table the flag's value names; a flag that is not
        /// there reads as switched off.
        /// </summary>
        public static Parametro obterParametroPorFlagTipo(TipoFlags flag)
        {
            return listParametro?.FirstOrDefault(r => r.flags == flag.ToString() && r.tipoTabela == (int)flag)
                ?? new Parametro { flags = flag.ToString(), tipoTabela = (int)flag, status = false };
        }

        /// <summary>
        /// The ERP connection stored on the phone (Conexao 1), or null when none is stored.
        /// </summary>
        public static Conexao ReturnConexao()
        {
            using (var dao = new ConexaoDao())
            {
                return dao.GetAsync(1).Result;
            }
        }

        /// <summary>
        /// The SQL Server connection string built from the stored connection; empty when there is none.
        /// </summary>
        public static string ReturnConexaoString()
        {
            var conexao = ReturnConexao();
            if (conexao == null || string.IsNullOrEmpty(conexao.source))
                return string.Empty;
            return string.Format("Data Source={0};Initial Catalog={1};User ID={2};Password={3};",
                conexao.source, conexao.catalog, conexao.userId, conexao.password);
        }

        public static string ReturnConexaoStringOrmLiteConnectionFactory()
        {
            return ReturnConexaoString();
        }
    }
}
