/*
 * Refreshes a local store of sales-force data from a cloud API, but only when the cloud reports a
 * finished sync that is newer than the one recorded locally, or when a local flag forces it.
 * Inicia loads the local sync record, fetches the cloud's record and, if a refresh is due, runs
 * twenty private loaders in a fixed order before saving the new sync date. Each loader follows one
 * of three patterns: replace a whole table (delete all, then insert the cloud list), apply
 * date-filtered changes row by row, or re-read local orders from the cloud by their cloud code.
 * The loaders share two fields set by Inicia: the group, whose token authenticates every request,
 * and the local sync record, whose start date is the lower bound of every delta request. Every
 * loader rethrows its errors, so one failure stops the run and leaves the stored date unchanged.
 */
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
namespace ForcaDeVendas.Dominio.BackupDb
{
    /// <summary>
    /// Inicia must run first on an instance, because it assigns both fields before any loader reads
    /// them.
    /// </summary>
    public class InitBackUpApiSinc : IDisposable
    {
        /// <summary>
        /// Local sync record loaded in Inicia; its dataInicioSincronizacao is the lower bound for
        /// every dateMaiorQue request, and after a full run it is overwritten with the cloud's date
        /// and saved.
        /// </summary>
        private InforSincronizacaoDb inforSincronizacao;
        /// <summary>
        /// Group whose token is put on every CloudApiData instance and whose id selects the local
        /// orders in Pedido.
        /// </summary>
        private GrupoEmpresa grupoEmpresa;
        /// <summary>
        /// Returns true only when a refresh ran and UpdateAsync reported success for the local sync
        /// record. It returns false when the cloud record is missing or unfinished, when nothing is
        /// newer and the flag is off, or when any step threw.
        /// </summary>
        public bool Inicia(GrupoEmpresa grupoEmpresa)
        {
            // Stored before the try so that every loader called below can read the token and id.
            this.grupoEmpresa = grupoEmpresa;
            try
            {
                // This DAO stays open for the whole run because the same instance saves the
                // updated record at the end.
                using (InforSincronizacaoDao daoIntermoInfor = new InforSincronizacaoDao())
                {
                    //buscar dados para comcapara se piecisa aliterar o backup
                    inforSincronizacao = daoIntermoInfor.GetAsync(1).Result;

                    #region consulta verificador 
                    using (CloudApiData cloudGetVerificador = new CloudApiData())
                    {
                        // The token has to be on the client before the request, as with every
                        // CloudApiData below.
                        cloudGetVerificador.tokenGrupo = this.grupoEmpresa.token;
                        // GET with a null body returns the cloud's own sync record, whose
                        // finalizado flag and start date decide whether a refresh happens.
                        InforSincronizacaoDb CloudInforSincronizacao =
                            cloudGetVerificador.RetornaCloudApiFind<InforSincronizacaoDb>
                            (null, CloudApiData.ROTA_FORCA_VENDA, "api/informacaoSinc", RestSharp.Method.GET);

                        // Because this returns early, the atualizarAgora flag is never examined
                        // while the cloud record is missing or unfinished, so the flag cannot
                        // force a refresh during a cloud sync.
                        if (CloudInforSincronizacao == null || !CloudInforSincronizacao.finalizado)
                        {
                            //sinc cloud está em andamento vai parar aqui
                            return false;
                        }

                        Console.WriteLine(string.Format("Banco Web: {0}", CloudInforSincronizacao.dataInicioSincronizacao));
                        // If the local record came back null, reading its date here throws, and
                        // the catch below returns false.
                        Console.WriteLine(string.Format("Banco SQLITE: {0}", inforSincronizacao.dataInicioSincronizacao));

                        // && binds tighter than ||, so the refresh runs when the cloud date is
                        // strictly later than the local date, or whenever atualizarAgora is set.
                        // Example: cloud 10:00 and local 10:00 with the flag false skips the
                        // refresh and falls through to return false, while the same dates with the
                        // flag true refresh everything.
                        if (CloudInforSincronizacao != null
                            && CloudInforSincronizacao.finalizado
                            && CloudInforSincronizacao.dataInicioSincronizacao > inforSincronizacao.dataInicioSincronizacao || inforSincronizacao.atualizarAgora)
                        {

                            #region backup true

                            // Each loader rethrows, so a failure stops the sequence here. Tables
                            // already refreshed keep their new data, later ones are untouched, and
                            // the stored date is not advanced, so the next call retries the whole
                            // run.
                            Pedido();
                            Titulos();
                            Funcionario();
                            Usuario();
                            Parametros();
                            FormaPagamento();
                            PrazosItem();
                            PlanoPagamento();
                            Configuracao();
                            Empresa();
                            // The delta loaders (Produtos, PrecosProduto, Clientes, Cidades,
                            // FuncionarioChat, Prospect) read
                            // inforSincronizacao.dataInicioSincronizacao. It still holds the
                            // previous run's date here because it is only overwritten after the
                            // last loader.
                            Produtos();
                            PrecosProduto();
                            Clientes();
                            DispositivosMobiles();
                            Cidades();
                            ProdutoPromocao();
                            ProdutoPromocaoItem();
                            FuncionarioChat();
                            Prospect();
                            ProspectEstagio();

                            // Both local dates take the cloud's start date. The next run compares
                            // against it and sends it as the lower bound of its deltas.
                            inforSincronizacao.dataInicioSincronizacao = CloudInforSincronizacao.dataInicioSincronizacao;
                            inforSincronizacao.dataBanco = CloudInforSincronizacao.dataInicioSincronizacao;
                            // Clearing the flag makes a forced refresh happen once; otherwise
                            // every later call would refresh again whatever the dates were.
                            inforSincronizacao.atualizarAgora = false;
                            // The boolean from the update becomes Inicia's result, so a refresh
                            // whose marker could not be saved still reports false.
                            bool statuBackup = daoIntermoInfor.UpdateAsync(inforSincronizacao).Result;
                            return statuBackup;
                            #endregion
                        }
                    }
                    #endregion
                }
            }
            catch (Exception exErroDataVerificador)
            {
                Console.WriteLine(exErroDataVerificador.Message);
                return false;
            }
            // Reached when the cloud sync is finished but not newer than the local one and no
            // forced refresh was requested.
            return false;
        }

        /// <summary>
        /// Re-reads each local order from the cloud by its cloud code and overwrites the local row
        /// with the cloud copy, keeping the local key.
        /// </summary>
        private void Pedido()
        {
            try
            {
                using (CloudApiData cloud = new CloudApiData())
                {
                    cloud.tokenGrupo = grupoEmpresa.token;
                    using (PedidoDao daoDbIntetno = new PedidoDao())
                    {
                        // Local orders the DAO returns for the group's id; each one costs one HTTP
                        // request below.
                        var ListPedido = daoDbIntetno.GetSincApiAsync(grupoEmpresa.id).Result;
                        ListPedido.ForEach(p =>
                        {
                            Console.WriteLine(string.Format("Pedido codigo: {0}", p.codigo));
                            Console.WriteLine(string.Format("Pedido api: {0}", p.codigoPedidoApi));
                            Console.WriteLine(string.Format("Pedido codigoPedidoErp: {0}", p.codigoPedidoErp));
                            // GET api/pedido/{codigoPedidoApi}. For example, a local order with
                            // codigoPedidoApi 57 requests api/pedido/57.
                            Pedido PedidoFind = cloud.RetornaCloudApiFind<Pedido>
                            (null, CloudApiData.ROTA_FORCA_VENDA, string.Format("api/pedido/{0}", p.codigoPedidoApi), RestSharp.Method.GET);

                            // When the cloud returns nothing for that code, the local order is
                            // left as it is.
                            if (PedidoFind != null)
                            {
                                // The local codigo replaces whatever key the cloud object carried,
                                // so the update targets the existing local row.
                                PedidoFind.codigo = p.codigo;
                                var CodigoPedido = daoDbIntetno.UpdateAllPedidoAsync(PedidoFind);
                                // Waiting here makes each update finish before the next order's
                                // request, and an exception surfaces inside the ForEach, ending
                                // the loop.
                                CodigoPedido.Wait();
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrown to Inicia's catch, which turns it into a false result.
                throw ex;
            }
        }

        /// <summary>
        /// Full-replacement pattern: fetch the whole cloud list, then clear the local table and
        /// insert the list. Funcionario, Usuario, Parametros, FormaPagamento, PrazosItem,
        /// PlanoPagamento, Configuracao, Empresa, DispositivosMobiles, ProdutoPromocao and
        /// ProdutoPromocaoItem work the same way on their own routes and DAOs.
        /// </summary>
        private void Titulos()
        {
            try
            {
                using (CloudApiData cloud = new CloudApiData())
                {
                    cloud.tokenGrupo = grupoEmpresa.token;
                    // GET with a null body and no date filter, so every run downloads the whole
                    // list.
                    List<Titulo> listaTitulos = cloud.RetornaCloudApiFind<List<Titulo>>(null, CloudApiData.ROTA_FORCA_VENDA, "api/titulo", RestSharp.Method.GET);
                    // A null or empty response leaves the local table as it is, so an empty cloud
                    // answer never wipes local data.
                    if (listaTitulos != null && listaTitulos.Count > 0)
                    {
                        using (TitulosDao daoDbIntetno = new TitulosDao())
                        {
                            // Delete runs before insert. If the insert throws after the delete,
                            // the table stays empty until a later run succeeds, and that later run
                            // is triggered because the stored date was not advanced.
                            var bolDelete = daoDbIntetno.DeleteAllAsync().Result;
                            bolDelete = daoDbIntetno.InsertAsync(listaTitulos).Result;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Replaces the local employee table with the full api/funcionario list.
        /// </summary>
        private void Funcionario()
        {
            try
            {
                using (CloudApiData cloud = new CloudApiData())
                {
                    cloud.tokenGrupo = grupoEmpresa.token;
                    // Full list with no date filter, as in Titulos.
                    List<Funcionario> lFuncionario = cloud.RetornaCloudApiFind<List<Funcionario>>(null, CloudApiData.ROTA_FORCA_VENDA, "api/funcionario", RestSharp.Method.GET);
                    if (lFuncionario != null && lFuncionario.Count > 0)
                    {
                        using (FuncionarioDao daoDbIntetno = new FuncionarioDao())
                        {
                            var bolDelete = daoDbIntetno.DeleteAllAsync().Result;
                            bolDelete = daoDbIntetno.InsertAsync(lFuncionario).Result;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Replaces the local user table with the full list from api/usuarioErp.
        /// </summary>
        private void Usuario()
        {
            try
            {
                using (CloudApiData cloud = new CloudApiData())
                {
                    cloud.tokenGrupo = grupoEmpresa.token;
                    List<UsuarioErp> lUsuario = cloud.RetornaCloudApiFind<List<UsuarioErp>>(null, CloudApiData.ROTA_FORCA_VENDA, "api/usuarioErp", RestSharp.Method.GET);
                    if (lUsuario != null && lUsuario.Count > 0)
                    {
                        using (UsuariosDao daoDbIntetno = new UsuariosDao())
                        {
                            var bolDelete = daoDbIntetno.DeleteAllAsync().Result;
                            bolDelete = daoDbIntetno.InsertAsync(lUsuario).Result;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Replaces the local parameters table with the full api/parametro list.
        /// </summary>
        private void Parametros()
        {
            try
            {
                using (CloudApiData cloud = new CloudApiData())
                {
                    cloud.tokenGrupo = grupoEmpresa.token;
                    List<Parametro> lPar = cloud.RetornaCloudApiFind<List<Parametro>>(null, CloudApiData.ROTA_FORCA_VENDA, "api/parametro", RestSharp.Method.GET);
                    if (lPar != null && lPar.Count > 0)
                    {
                        using (ParametrosDao daoDbIntetno = new ParametrosDao())
                        {
                            var bolDelete = daoDbIntetno.DeleteAllAsync().Result;
                            bolDelete = daoDbIntetno.InsertAsync(lPar).Result;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Replaces the local payment-form table with the full api/formaPagamento list.
        /// </summary>
        private void FormaPagamento()
        {
            try
            {
                using (CloudApiData cloud = new CloudApiData())
                {
                    cloud.tokenGrupo = grupoEmpresa.token;
                    List<FormaPagamento> lFrmPagto = cloud.RetornaCloudApiFind<List<FormaPagamento>>(null, CloudApiData.ROTA_FORCA_VENDA, "api/formaPagamento", RestSharp.Method.GET);
                    if (lFrmPagto != null && lFrmPagto.Count > 0)
                    {
                        using (FormaPagamentoDao daoDbIntetno = new FormaPagamentoDao())
                        {
                            var bolDelete = daoDbIntetno.DeleteAllAsync().Result;
                            bolDelete = daoDbIntetno.InsertAsync(lFrmPagto).Result;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Replaces the local PrazosItem table with the full api/prazosItem list.
        /// </summary>
        private void PrazosItem()
        {
            try
            {
                using (CloudApiData cloud = new CloudApiData())
                {
                    cloud.tokenGrupo = grupoEmpresa.token;
                    List<PrazosItem> lPrazosItem = cloud.RetornaCloudApiFind<List<PrazosItem>>(null, CloudApiData.ROTA_FORCA_VENDA, "api/prazosItem", RestSharp.Method.GET);
                    if (lPrazosItem != null && lPrazosItem.Count > 0)
                    {
                        using (PrazosItemDao daoDbIntetno = new PrazosItemDao())
                        {
                            var bolDelete = daoDbIntetno.DeleteAllAsync().Result;
                            bolDelete = daoDbIntetno.InsertAsync(lPrazosItem).Result;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Replaces the local payment-plan table with the full api/planoPagamento list.
        /// </summary>
        private void PlanoPagamento()
        {
            try
            {
                using (CloudApiData cloud = new CloudApiData())
                {
                    cloud.tokenGrupo = grupoEmpresa.token;
                    List<PlanoPagamento> lPrazosItem = cloud.RetornaCloudApiFind<List<PlanoPagamento>>(null, CloudApiData.ROTA_FORCA_VENDA, "api/planoPagamento", RestSharp.Method.GET);
                    if (lPrazosItem != null && lPrazosItem.Count > 0)
                    {
                        using (PlanoPagamentoDao daoDbIntetno = new PlanoPagamentoDao())
                        {
                            var bolDelete = daoDbIntetno.DeleteAllAsync().Result;
                            bolDelete = daoDbIntetno.InsertAsync(lPrazosItem).Result;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Replaces the local configuration table with the full list from api/configuracaoErp.
        /// </summary>
        private void Configuracao()
        {
            try
            {
                using (CloudApiData cloud = new CloudApiData())
                {
                    cloud.tokenGrupo = grupoEmpresa.token;
                    List<ConfiguracaoErp> lConfiguracao = cloud.RetornaCloudApiFind<List<ConfiguracaoErp>>(null, CloudApiData.ROTA_FORCA_VENDA, "api/configuracaoErp", RestSharp.Method.GET);
                    if (lConfiguracao != null && lConfiguracao.Count > 0)
                    {
                        using (ConfiguracaoDao daoDbIntetno = new ConfiguracaoDao())
                        {
                            var bolDelete = daoDbIntetno.DeleteAllAsync().Result;
                            bolDelete = daoDbIntetno.InsertAsync(lConfiguracao).Result;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Replaces the local company table with the full api/empresa list.
        /// </summary>
        private void Empresa()
        {
            try
            {
                using (CloudApiData cloud = new CloudApiData())
                {
                    cloud.tokenGrupo = grupoEmpresa.token;
                    List<PDVMobile.Models.Empresa> lEmp = cloud.RetornaCloudApiFind<List<PDVMobile.Models.Empresa>>(null, CloudApiData.ROTA_FORCA_VENDA, "api/empresa", RestSharp.Method.GET);
                    if (lEmp != null && lEmp.Count > 0)
                    {
                        using (EmpresaDao daoDbIntetno = new EmpresaDao())
                        {
                            var bolDelete = daoDbIntetno.DeleteAllAsync().Result;
                            bolDelete = daoDbIntetno.InsertAsync(lEmp).Result;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Delta pattern: POSTs the previous sync's start date to a dateMaiorQue route and passes
        /// each returned product to UpdateAsync one at a time. Products not returned are untouched,
        /// and this method never deletes local rows.
        /// </summary>
        private void Produtos()
        {
            try
            {
                using (CloudApiData cloud = new CloudApiData())
                {
                    cloud.tokenGrupo = grupoEmpresa.token;
                    // The POST body is the date saved by the last successful run, so only cloud
                    // changes after it are requested.
                    List<Produto> lProdutos = cloud.RetornaCloudApiFind<List<Produto>>(inforSincronizacao.dataInicioSincronizacao, CloudApiData.ROTA_FORCA_VENDA, "api/produto/dateMaiorQue", RestSharp.Method.POST);
                    if (lProdutos != null && lProdutos.Count > 0)
                    {
                        using (ProdutosDao daoDbIntetno = new ProdutosDao())
                        {
                            lProdutos.ForEach(p =>
                            {
                                // Each row's update is awaited before the next; the first failure
                                // ends the loop and the whole run.
                                var bool1 = daoDbIntetno.UpdateAsync(p).Result;
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same delta pattern as Produtos, applied to product prices from
        /// api/precoProduto/dateMaiorQue.
        /// </summary>
        private void PrecosProduto()
        {
            try
            {
                using (CloudApiData cloud = new CloudApiData())
                {
                    cloud.tokenGrupo = grupoEmpresa.token;
                    List<PrecoProduto> lPrecos = cloud.RetornaCloudApiFind<List<PrecoProduto>>(inforSincronizacao.dataInicioSincronizacao, CloudApiData.ROTA_FORCA_VENDA, "api/precoProduto/dateMaiorQue", RestSharp.Method.POST);
                    if (lPrecos != null && lPrecos.Count > 0)
                    {
                        using (PrecoProdutoDao daoDbIntetno = new PrecoProdutoDao())
                        {
                            lPrecos.ForEach(p =>
                            {
                                var bool1 = daoDbIntetno.UpdateAsync(p).Result;
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same delta pattern as Produtos, applied to customers from api/cliente/dateMaiorQue.
        /// </summary>
        private void Clientes()
        {
            try
            {
                using (CloudApiData cloud = new CloudApiData())
                {
                    cloud.tokenGrupo = grupoEmpresa.token;
                    List<Cliente> lClients = cloud.RetornaCloudApiFind<List<Cliente>>(inforSincronizacao.dataInicioSincronizacao, CloudApiData.ROTA_FORCA_VENDA, "api/cliente/dateMaiorQue", RestSharp.Method.POST);
                    if (lClients != null && lClients.Count > 0)
                    {
                        using (ClientesDao daoDbIntetno = new ClientesDao())
                        {
                            lClients.ForEach(p =>
                            {
                                var bool1 = daoDbIntetno.UpdateAsync(p).Result;
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Replaces the local device table, held by LiberacaoMobileDao, with the full
        /// api/mobileDispositivo list.
        /// </summary>
        private void DispositivosMobiles()
        {
            try
            {
                using (CloudApiData cloud = new CloudApiData())
                {
                    cloud.tokenGrupo = grupoEmpresa.token;
                    List<MobileDispositivo> lDispositivos = cloud.RetornaCloudApiFind<List<MobileDispositivo>>(null, CloudApiData.ROTA_FORCA_VENDA, "api/mobileDispositivo", RestSharp.Method.GET);
                    if (lDispositivos != null && lDispositivos.Count > 0)
                    {
                        using (LiberacaoMobileDao daoDbIntetno = new LiberacaoMobileDao())
                        {
                            var bolDelete = daoDbIntetno.DeleteAllAsync().Result;
                            bolDelete = daoDbIntetno.InsertAsync(lDispositivos).Result;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same delta pattern as Produtos, applied to cities from api/cidade/dateMaiorQue.
        /// </summary>
        private void Cidades()
        {
            try
            {
                using (CloudApiData cloud = new CloudApiData())
                {
                    cloud.tokenGrupo = grupoEmpresa.token;
                    List<Cidade> lCidade = cloud.RetornaCloudApiFind<List<Cidade>>(inforSincronizacao.dataInicioSincronizacao, CloudApiData.ROTA_FORCA_VENDA, "api/cidade/dateMaiorQue", RestSharp.Method.POST);
                    if (lCidade != null && lCidade.Count > 0)
                    {
                        using (CidadeDao daoDbIntetno = new CidadeDao())
                        {
                            lCidade.ForEach(p =>
                            {
                                var bool1 = daoDbIntetno.UpdateAsync(p).Result;
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Prospects come as a delta by date. Each prospect is written with insert-or-update, and
        /// then its listSolnonexMedia entries are written to their own table.
        /// </summary>
        private void Prospect()
        {
            try
            {
                using (CloudApiData cloud = new CloudApiData())
                {
                    cloud.tokenGrupo = grupoEmpresa.token;
                    // Delta request bounded by the previous sync's start date, like the other
                    // dateMaiorQue loaders.
                    List<Prospect> lProspect = cloud.RetornaCloudApiFind<List<Prospect>>(inforSincronizacao.dataInicioSincronizacao, CloudApiData.ROTA_FORCA_VENDA, "api/prospect/dateMaiorQue", RestSharp.Method.POST);
                    if (lProspect != null && lProspect.Count > 0)
                    {
                        using (ProspectDao daoDbIntetno = new ProspectDao())
                        {
                            lProspect.ForEach(p =>
                            {
                                // The prospect is saved before its media entries, and the result
                                // is ignored, so media writes go ahead whatever it returned.
                                var statustProspect = daoDbIntetno.InsertOrUpdateAsync(p).Result;
                                // A new media DAO is opened for each prospect and disposed once
                                // that prospect's media list is written.
                                using (SolnonexMediaDao daoSolnonexMediaDbIntetno = new SolnonexMediaDao())
                                {
                                    // listSolnonexMedia is used directly, so a prospect arriving
                                    // without a media list raises inside the loop.
                                    var listProspect = p.listSolnonexMedia;

                                    listProspect.ForEach(m =>
                                    {
                                        // Each media entry is inserted or updated and awaited one
                                        // at a time; a failure ends both loops.
                                        var statusSolnonex = daoSolnonexMediaDbIntetno.InsertOrUpdateAsync(m).Result;
                                    });
                                }
                        });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Fetches the full stage list without a date filter but merges it with insert-or-update
        /// instead of delete-and-insert, so local stages missing from the cloud list remain.
        /// </summary>
        private void ProspectEstagio()
        {
            try
            {
                using (CloudApiData cloud = new CloudApiData())
                {
                    cloud.tokenGrupo = grupoEmpresa.token;
                    List<ProspectEstagio> lProspectEstagio = cloud.RetornaCloudApiFind<List<ProspectEstagio>>(null, CloudApiData.ROTA_FORCA_VENDA, "api/prospectEstagio", RestSharp.Method.GET);
                    if (lProspectEstagio != null && lProspectEstagio.Count > 0)
                    {
                        using (ProspectEstagioDao daoDbIntetno = new ProspectEstagioDao())
                        {

                            lProspectEstagio.ForEach(p =>
                            {
                                var statustProspectEstagio = daoDbIntetno.InsertOrUpdateAsync(p).Result;
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Delta pattern for employee chat records: rows changed after the date sent are fetched
        /// and written one at a time.
        /// </summary>
        private void FuncionarioChat()
        {
            try
            {
                using (CloudApiData cloud = new CloudApiData())
                {
                    cloud.tokenGrupo = grupoEmpresa.token;
                    var dataChat = inforSincronizacao.dataInicioSincronizacao;
                    dataChat.AddHours(dataChat.Hour - 1);
                    // The date goes as the POST body to the chat dateMaiorQue route.
                    var lFuncionarioChat = cloud.RetornaCloudApiFind<List<FuncionarioChat>>(dataChat, CloudApiData.ROTA_FORCA_VENDA, "api/funcionarioChat/dateMaiorQue", RestSharp.Method.POST);
                    if (lFuncionarioChat != null && lFuncionarioChat.Count > 0)
                    {
                        using (FuncionarioChatDao daoDbIntetno = new FuncionarioChatDao())
                        {
                            lFuncionarioChat.ForEach(p =>
                            {
                                // The cloud id is copied into idApi on each row before the update,
                                // so the local row keeps a reference to its cloud record.
                                p.idApi = p.id;
                                var bool1 = daoDbIntetno.UpdateAsync(p).Result;
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Replaces the local promotion table with the full api/produtoPromocao list.
        /// </summary>
        private void ProdutoPromocao()
        {
            try
            {
                using (CloudApiData cloud = new CloudApiData())
                {
                    cloud.tokenGrupo = grupoEmpresa.token;
                    List<ProdutoPromocao> lProdutoPromocao = cloud.RetornaCloudApiFind<List<ProdutoPromocao>>(null, CloudApiData.ROTA_FORCA_VENDA, "api/produtoPromocao", RestSharp.Method.GET);
                    if (lProdutoPromocao != null && lProdutoPromocao.Count > 0)
                    {
                        using (ProdutoPromocaoDao daoDbIntetno = new ProdutoPromocaoDao())
                        {
                            var bolDelete = daoDbIntetno.DeleteAllAsync().Result;
                            bolDelete = daoDbIntetno.InsertAsync(lProdutoPromocao).Result;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Replaces the local promotion-item table with the full api/produtoPromocaoItem list; it
        /// runs after ProdutoPromocao in Inicia's sequence.
        /// </summary>
        private void ProdutoPromocaoItem()
        {
            try
            {
                using (CloudApiData cloud = new CloudApiData())
                {
                    cloud.tokenGrupo = grupoEmpresa.token;
                    List<ProdutoPromocaoItem> lProdutoPromocaoItem = cloud.RetornaCloudApiFind<List<ProdutoPromocaoItem>>(null, CloudApiData.ROTA_FORCA_VENDA, "api/produtoPromocaoItem", RestSharp.Method.GET);
                    if (lProdutoPromocaoItem != null && lProdutoPromocaoItem.Count > 0)
                    {
                        using (ProdutoPromocaoItemDao daoDbIntetno = new ProdutoPromocaoItemDao())
                        {
                            var bolDelete = daoDbIntetno.DeleteAllAsync().Result;
                            bolDelete = daoDbIntetno.InsertAsync(lProdutoPromocaoItem).Result;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        /// <summary>
        /// Releases nothing itself: every CloudApiData and DAO is already disposed by its own using
        /// block, so this only suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
