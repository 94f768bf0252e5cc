/*
 * Opens the local SQLite database for the mobile sales app and makes sure every model table exists
 * before the connection is used. Both constructors pick a file path, open a SQLiteConnection into
 * the public db field, and then call ModelCreating. Callers reach the tables through db. Table
 * creation errors are logged and swallowed, but a failure to open the file is logged and rethrown
 * to the caller.
 */
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Newtonsoft.Json;
using SQLite;
using System;
using System.IO;
using Cidade = ForcaDeVendas.Dominio.PDVMobile.Models.Cidade;
using Conexao = ForcaDeVendas.Dominio.PDVMobile.Models.Conexao;
using CidadeIbge = ForcaDeVendas.Dominio.PDVMobile.Models.CidadeIbge;
using Nfce = ForcaDeVendas.Dominio.PDVMobile.Models.Nfce;

namespace ForcaDeVendas.Dominio
{
    public class ContextPdvMobile
    {
        /// <summary>
        /// The open connection, set by either constructor. ModelCreating needs it to be non-null,
        /// which is why it runs only after the assignment.
        /// </summary>
        public SQLiteConnection db;

        /// <summary>
        /// Opens the SQLite file under Configuracoes.EnderecoAplicacao, or DBERP.db3 in the user's
        /// documents folder when that is null. Any failure is written to the console and then
        /// rethrown.
        /// </summary>
        public ContextPdvMobile()
        {
            try
            {
                string databasePath = string.Empty;

                // The configured application folder has priority, and the database name comes from
                // NomeBancoSqlite. Only a null folder falls back to the fixed DBERP.db3 in My
                // Documents.
                if (Configuracoes.EnderecoAplicacao != null)
                {
                    databasePath = Path.Combine(Configuracoes.EnderecoAplicacao, Configuracoes.NomeBancoSqlite());
                }
                else
                {
                    databasePath = System.IO.Path.Combine(
                       System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "DBERP.db3");
                }

                db = new SQLiteConnection(databasePath);
                // Runs after the connection is opened, so a new empty file gets its schema right
                // away.
                ModelCreating();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // A bare throw rethrows the original exception after logging, so the caller sees
                // the open failure and no half-built context is returned.
                throw;
            }
        }

        /// <summary>
        /// A path to an existing file is opened directly. Any other path is treated as a folder,
        /// and the database is opened at Sellevo/PdvErpMobile/DBERP.db3 inside it.
        /// </summary>
        public ContextPdvMobile(string databasePathExterno)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(databasePathExterno);

                // For example, "/data/app/DBERP.db3" that exists is opened as is. A folder such as
                // "/data/app" is combined with the fixed relative path, and SQLite creates that
                // file if it is missing.
                if (fileInfo.Exists)
                {
                    db = new SQLiteConnection(databasePathExterno);
                }
                else
                {
                    db = new SQLiteConnection(Path.Combine(databasePathExterno, "Sellevo/PdvErpMobile/DBERP.db3"));
                }
                ModelCreating();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Calls CreateTable once per model type, in the listed order. Tables that already exist
        /// are left in place, so this can run on every construction.
        /// </summary>
        public void ModelCreating()
        {
            try
            {
                db.CreateTable<Conexao>();
                db.CreateTable<Pedido>();
                db.CreateTable<ItensPedido>();
                db.CreateTable<FormaPagamento>();
                db.CreateTable<PlanoPagamento>();
                db.CreateTable<PrazosItem>();
                db.CreateTable<PrecoProduto>();
                db.CreateTable<Produto>();
                db.CreateTable<Cliente>();
                db.CreateTable<ClienteFormaPagamento>();
                db.CreateTable<ClientesVendedor>();
                db.CreateTable<UsuarioErp>();
                db.CreateTable<Empresa>();
                db.CreateTable<Funcionario>();
                db.CreateTable<FuncionarioChat>();
                db.CreateTable<ParcelamentoPedido>();
                db.CreateTable<PedidoEndereco>();
                db.CreateTable<Titulo>();
                db.CreateTable<Licenca>();
                db.CreateTable<ClienteApi>();
                db.CreateTable<Messaging>();
                db.CreateTable<ConfiguracaoErp>();
                db.CreateTable<InforSincronizacaoDb>();
                db.CreateTable<Parametro>();
                db.CreateTable<Cidade>();
                db.CreateTable<MobileDispositivo>();
                db.CreateTable<PontoReferencia>();
                db.CreateTable<GrupoEmpresa>();
                db.CreateTable<ProdutoPromocao>();
                db.CreateTable<ProdutoPromocaoItem>();
                db.CreateTable<SolnonexValidador>();
                db.CreateTable<ProdutoMix>();
                db.CreateTable<TabelaPreco>();
                db.CreateTable<PedidoInforPisos>();
                db.CreateTable<Cliente>();
                db.CreateTable<Prospect>();
                db.CreateTable<ProspectEstagio>();
                db.CreateTable<SolnonexMedia>();
                db.CreateTable<CidadeIbge>();
                db.CreateTable<Nfce>();

            }
            catch (Exception ex)
            {
                // The exception is only logged. The constructor still succeeds, and any table
                // after the one that failed in the list is not created on this run.
                Console.WriteLine(ex.Message);
            }
        }

    }
}
