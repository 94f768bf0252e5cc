/*
 * Copies stored records from the DAOs built without a path into the database at
 * databasePathExterno, one entity type per method. Pedido, ParcelamentoPedido, PontoReferencia,
 * PedidoEndereco, ItensPedido, PedidoInforPisos, Licenca and ClienteApi load every row, empty the
 * target table, then insert the whole list, blocking on each task through Result. ProspectAsync
 * and SolnonexMediaAsync upsert row by row instead, and return failures as text rather than
 * throwing. ClientesNovosPost reads a flag from the target's parameters and rewrites new clients
 * on the source side; the remaining methods only return a message. The path is the only shared
 * state, and nothing here ties one method's result to another's.
 */
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Dominio.SincronizaErp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.BackupDb
{
    /// <summary>
    /// Each method opens and disposes its own DAOs, so an instance holds no connection between
    /// calls and can be wrapped in a using block without cost.
    /// </summary>
    public class InitBackUpDb : IDisposable
    {
        /// <summary>
        /// Passed to every target-side DAO constructor; it is not checked here, so whatever the DAO
        /// does with a null or bad path decides the outcome.
        /// </summary>
        private string databasePathExterno;
        public InitBackUpDb(string databasePathExterno)
        {
            this.databasePathExterno = databasePathExterno;
        }

        public string InforSincronizacaoDb()
        {
            try
            {
                return "InforSincronizacaoDb gravados com sucesso";
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// The source list is fully loaded and its DAO disposed before the target DAO opens, so the
        /// two are never open together. Result blocks the calling thread, and a faulted task throws
        /// an AggregateException that the catch passes on. Worked case: with 5 source rows and 8
        /// target rows, the 8 are deleted before the 5 are inserted; an empty source leaves the
        /// target table empty.
        /// </summary>
        public string Pedido()
        {
            try
            {
                List<Pedido> dataSet = new List<Pedido>();
                using (PedidoDao daoDbIntetno = new PedidoDao())
                {
                    dataSet = daoDbIntetno.GetListAsync().Result;
                }
                using (PedidoDao daoDbExterno = new PedidoDao(databasePathExterno))
                {
                    // The delete runs before the insert, so if the insert then fails the table is
                    // already emptied when the exception reaches the caller.
                    var deleteTable = daoDbExterno.DeleteAllAsync().Result;
                    var saveTable = daoDbExterno.InsertAsync(dataSet).Result;
                }
                return "Pedidos gravados com sucesso";

            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Same load, delete and insert sequence as Pedido, applied to ParcelamentoPedido rows.
        /// </summary>
        public string ParcelamentoPedido()
        {
            try
            {
                List<ParcelamentoPedido> dataSet = new List<ParcelamentoPedido>();
                using (ParcelamentoPedidoDao daoDbIntetno = new ParcelamentoPedidoDao())
                {
                    dataSet = daoDbIntetno.GetListAsync().Result;
                }
                using (ParcelamentoPedidoDao daoDbExterno = new ParcelamentoPedidoDao(databasePathExterno))
                {
                    var deleteTable = daoDbExterno.DeleteAllAsync().Result;
                    var saveTable = daoDbExterno.InsertAsync(dataSet).Result;
                }
                return "ParcelamentoPedidos gravados com sucesso";

            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Replaces the target's PontoReferencia table with the source rows in the same way.
        /// </summary>
        public string PontoReferencia()
        {
            try
            {
                List<PontoReferencia> dataSet = new List<PontoReferencia>();
                using (PontoReferenciaDao daoDbIntetno = new PontoReferenciaDao())
                {
                    dataSet = daoDbIntetno.GetListAsync().Result;
                }
                using (PontoReferenciaDao daoDbExterno = new PontoReferenciaDao(databasePathExterno))
                {
                    var deleteTable = daoDbExterno.DeleteAllAsync().Result;
                    var saveTable = daoDbExterno.InsertAsync(dataSet).Result;
                }
                return "ParcelamentoPedidos gravados com sucesso";

            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Replaces the target's PedidoEndereco table with the source rows; a failure in either
        /// step propagates.
        /// </summary>
        public string PedidoEndereco()
        {
            try
            {
                List<PedidoEndereco> dataSet = new List<PedidoEndereco>();
                using (PedidoEnderecoDao daoDbIntetno = new PedidoEnderecoDao())
                {
                    dataSet = daoDbIntetno.GetListAsync().Result;
                }
                using (PedidoEnderecoDao daoDbExterno = new PedidoEnderecoDao(databasePathExterno))
                {
                    var deleteTable = daoDbExterno.DeleteAllAsync().Result;
                    var saveTable = daoDbExterno.InsertAsync(dataSet).Result;
                }
                return "PedidoEnderecos gravados com sucesso";

            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Replaces the target's ItensPedido table; the delete-then-insert order holds here too.
        /// </summary>
        public string ItensPedido()
        {
            try
            {
                List<ItensPedido> dataSet = new List<ItensPedido>();
                using (ItensPedidoDao daoDbIntetno = new ItensPedidoDao())
                {
                    dataSet = daoDbIntetno.GetListAsync().Result;
                }
                using (ItensPedidoDao daoDbExterno = new ItensPedidoDao(databasePathExterno))
                {
                    var deleteTable = daoDbExterno.DeleteAllAsync().Result;
                    var saveTable = daoDbExterno.InsertAsync(dataSet).Result;
                }
                return "ItensPedido gravados com sucesso";

            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Replaces the target's PedidoInforPisos table with the full source list.
        /// </summary>
        public string PedidoInforPisos()
        {
            try
            {
                List<PedidoInforPisos> dataSet = new List<PedidoInforPisos>();
                using (PedidoInforPisosDao daoDbIntetno = new PedidoInforPisosDao())
                {
                    dataSet = daoDbIntetno.GetListAsync().Result;
                }
                using (PedidoInforPisosDao daoDbExterno = new PedidoInforPisosDao(databasePathExterno))
                {
                    var deleteTable = daoDbExterno.DeleteAllAsync().Result;
                    var saveTable = daoDbExterno.InsertAsync(dataSet).Result;
                }
                return "PedidoInforPisos gravados com sucesso";

            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Replaces the target's Licenca table with the source rows.
        /// </summary>
        public string Licenca()
        {
            try
            {
                List<Licenca> dataSet = new List<Licenca>();
                using (LicencaDao daoDbIntetno = new LicencaDao())
                {
                    dataSet = daoDbIntetno.GetListAsync().Result;
                }
                using (LicencaDao daoDbExterno = new LicencaDao(databasePathExterno))
                {
                    var deleteTable = daoDbExterno.DeleteAllAsync().Result;
                    var saveTable = daoDbExterno.InsertAsync(dataSet).Result;
                }
                return "Licenca gravados com sucesso";

            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Replaces the target's ClienteApi table with the source rows.
        /// </summary>
        public string ClienteApi()
        {
            try
            {
                List<ClienteApi> dataSet = new List<ClienteApi>();
                using (ClienteApiDao daoDbIntetno = new ClienteApiDao())
                {
                    dataSet = daoDbIntetno.GetListAsync().Result;
                }
                using (ClienteApiDao daoDbExterno = new ClienteApiDao(databasePathExterno))
                {
                    var deleteTable = daoDbExterno.DeleteAllAsync().Result;
                    var saveTable = daoDbExterno.InsertAsync(dataSet).Result;
                }
                return "Licenca gravados com sucesso";

            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Unlike the table-replacing methods, nothing is deleted: each source Prospect is
        /// upserted, so target rows absent from the source stay. If the third of five rows fails,
        /// the first two remain written, the rest are skipped, and the exception message is
        /// returned instead of thrown, so callers must inspect the text to tell success from
        /// failure.
        /// </summary>
        public async Task<string> ProspectAsync()
        {
            try
            {
                List<Prospect> dataSet = new List<Prospect>();
                using (ProspectDao daoDbIntetno = new ProspectDao())
                {
                    // This read still blocks through Result even though the method is async, so
                    // the caller's thread is held until the whole list is loaded.
                    dataSet = daoDbIntetno.GetListAsync().Result;
                }
                using (ProspectDao daoDbExterno = new ProspectDao(databasePathExterno))
                {
                    foreach (Prospect prospect in dataSet)
                    {
                        // Awaiting inside the loop keeps the writes sequential on the single
                        // target DAO.
                        var saveTable =await daoDbExterno.InsertOrUpdateAsync(prospect);
                    }
                }
                return "Prospect gravados com sucesso";

            }
            catch (Exception ex)
            {

                return ex.Message;
            }
        }

        /// <summary>
        /// Same upsert loop and error handling as ProspectAsync, applied to SolnonexMedia rows;
        /// target rows missing from the source are kept.
        /// </summary>
        public async Task<string> SolnonexMediaAsync()
        {
            try
            {
                var dataSet = new List<SolnonexMedia>();
                using (var daoDbIntetno = new SolnonexMediaDao())
                {
                    dataSet = daoDbIntetno.GetListAsync().Result;
                }
                using (var daoDbExterno = new SolnonexMediaDao(databasePathExterno))
                {
                    foreach (SolnonexMedia prospect in dataSet)
                    {
                        var saveTable = await daoDbExterno.InsertOrUpdateAsync(prospect);
                    }
                }
                return "SolnonexMedia gravados com sucesso";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
        public string Titulos()
        {
            try
            {
                return "Titulos gravados com sucesso";
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        public string Funcionario()
        {
            try
            {
                return "Funcionarios gravados com sucesso";
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        public string Usuario()
        {
            try
            {
                return "Usuários gravados com sucesso";
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        public string Parametros()
        {
            try
            {
                return "Parametros gravados com sucesso";
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        public string FormaPagamento()
        {
            try
            {
                return "FormaPagamento gravados com sucesso";
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        public string PrazosItem()
        {
            try
            {
                return "PrazosItem gravados com sucesso";
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        public string PlanoPagamento()
        {
            try
            {
                return "PlanoPagamento gravados com sucesso";
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        public string Configuracao()
        {
            try
            {
                return "Configuracão gravados com sucesso";

            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        public string Empresa()
        {
            try
            {
                return "Empresas gravados com sucesso";
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        public string Produtos()
        {
            try
            {
                return "Produtos gravados com sucesso";
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        public string PrecosProduto()
        {
            try
            {
                return "PrecosProduto gravados com sucesso";
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        public string Clientes()
        {
            try
            {
                return "Clientes gravados com sucesso";
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Parameters come from the database at databasePathExterno, while clients are read and
        /// updated through the ClientesDao built without a path, so this method writes to the
        /// source side. Each client from GetListNovoAsync becomes a ClienteSincroniza built from
        /// the company group, the flag and the sending mode, and whatever salva returns is passed
        /// to UpdateAsync. A failure on one client stops the loop, leaving earlier clients updated,
        /// and the exception propagates.
        /// </summary>
        public string ClientesNovosPost(GrupoEmpresa grupoEmpresa, bool modeloEnvioWebOrDbErp)
        {
            try
            {

                #region Preencher Owner Cliente
                bool incNovoCliVendDC = false;
                List<Parametro> parametros = new List<Parametro>();
                using (ParametrosDao parametroDao = new ParametrosDao(databasePathExterno))
                {
                    parametros = parametroDao.GetListAsync().Result;
                    // If no parameter has flag INC_CLI_VEND_DIN_CARTAO with tipoTabela 2,
                    // FirstOrDefault returns null and the flag is taken as false.
                    incNovoCliVendDC = parametros.FirstOrDefault(r => r.flags == "INC_CLI_VEND_DIN_CARTAO" && r.tipoTabela == 2)?.status ?? false;
                }

                List<Cliente> dataSetCliente = new List<Cliente>();
                using (ClientesDao daoDbIntetno = new ClientesDao())
                {
                    dataSetCliente = daoDbIntetno.GetListNovoAsync().Result;
                    if (dataSetCliente.Count > 0)
                    {
                        foreach (Cliente cliente in dataSetCliente)
                        {
                            var clienteSalvar = new ClienteSincroniza(grupoEmpresa, cliente, incNovoCliVendDC, modeloEnvioWebOrDbErp).salva();
                            // The value UpdateAsync returns is stored but never checked, so an
                            // unsuccessful update does not stop the loop.
                            var saveTable = daoDbIntetno.UpdateAsync(clienteSalvar).Result;
                        }
                    }
                }
                #endregion

                return "Clientes gravados com sucesso";
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public string DispositivosMobiles()
        {
            try
            {
                return "DispotivoMobilesLiberacao gravados com sucesso";
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        public string Cidades()
        {
            try
            {
                return "Clidades gravados com sucesso";
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Only suppresses finalization; the class has no disposable fields, since every DAO is
        /// disposed by its own using block.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
