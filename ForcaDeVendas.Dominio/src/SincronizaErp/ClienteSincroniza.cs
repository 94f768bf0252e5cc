/*
 * Sends one customer record, captured at construction, either to the cloud API or straight into
 * the ERP database, and afterwards stores it in the local mobile database. salva chooses the path
 * from modeloEnvioWebOrDbErp. The ERP path reuses or creates a CLIENTES row through the inherited
 * find, insert, update and save methods, and resolves the city code through local city and IBGE
 * lookups. When restricaoClienteNovo is set, a new customer also gets payment forms 1 and 4, as
 * CLPROGPG rows in the ERP and ClienteFormaPagamento rows locally. The same customer object is
 * updated in place and returned.
 */
using Dapper;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVErp.Dao;
using ForcaDeVendas.Dominio.PDVErp.Models;
using ForcaDeVendas.Dominio.PDVMobile.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Newtonsoft.Json;
using RestSharp;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using Cliente = ForcaDeVendas.Dominio.PDVMobile.Models.Cliente;
using Cidade = ForcaDeVendas.Dominio.PDVMobile.Models.Cidade;
using CidadeIbge = ForcaDeVendas.Dominio.PDVMobile.Models.CidadeIbge;
using CidadeDao = ForcaDeVendas.Dominio.PDVErp.Dao.CidadeDao;
using CidadeIbgeDao = ForcaDeVendas.Dominio.PDVErp.Dao.CidadeIbgeDao;
using ClientesDao = ForcaDeVendas.Dominio.PDVMobile.Dao.ClientesDao;
using ClienteFormaPagamentoDao = ForcaDeVendas.Dominio.PDVMobile.Dao.ClienteFormaPagamentoDao;

namespace ForcaDeVendas.Dominio.SincronizaErp
{
    public class ClienteSincroniza : ContextPdvErp
    {
        /// <summary>
        /// The single customer being synchronised. Both send paths write codigo, codigoClienteApi
        /// or sincronizadoErp back into it and return it.
        /// </summary>
        private Cliente listDataset;
        /// <summary>
        /// When true, new customers are limited to payment forms 1 and 4 in the ERP and in the
        /// local database.
        /// </summary>
        private readonly bool restricaoClienteNovo;
        private readonly bool modeloEnvioWebOrDbErp;//True Send Api Web - False No DBErp
        public GrupoEmpresa grupoEmpresa;

        /// <summary>
        /// The implicit base ContextPdvErp constructor runs first and opens the ERP record, even
        /// when the web path will be used.
        /// </summary>
        public ClienteSincroniza(GrupoEmpresa grupoEmpresa, Cliente cliente, bool restricaoClienteNovo, bool modeloEnvioWebOrDbErp)
        {
            this.listDataset = cliente;
            this.restricaoClienteNovo = restricaoClienteNovo; // Adicionao para criar a restricao ou não  dos clientes 
            this.grupoEmpresa = grupoEmpresa;
            this.modeloEnvioWebOrDbErp = modeloEnvioWebOrDbErp;

        }

        /// <summary>
        /// Returns the same customer instance after it has been stored remotely and then locally.
        /// Exceptions from either path reach the caller.
        /// </summary>
        public Cliente salva()
        {
            if (modeloEnvioWebOrDbErp)
            {
                return enviarWebApi();
            }
            else {
                return enviarDbErp();
            }
        }

        private Cliente enviarWebApi()
        {
            try
            {

                try
                {
                    Console.WriteLine("Json: Pedido: " + JsonConvert.SerializeObject(listDataset));
                    CloudApiData cloudApiData = new Helpers.CloudApiData();
                    cloudApiData.tokenGrupo = grupoEmpresa.token;

                    List<Cliente> listaCliente = new List<Cliente>();
                    // The local code comes from the current time's hash rather than from an ERP
                    // sequence. If the hash were int.MinValue, Math.Abs would throw an
                    // OverflowException.
                    listDataset.codigo = Math.Abs(DateTime.Now.GetHashCode());
                    listaCliente.Add(listDataset);


                    // The customer is posted as a one-item list, and the response is read back as
                    // a list of customers.
                    List<Cliente> clienteApis = cloudApiData.RetornaCloudApiFind<List<Cliente>>(
                        listaCliente, CloudApiData.ROTA_FORCA_VENDA, "api/cliente", Method.POST);
                    // Only the first returned id is kept. An empty response makes First throw, and
                    // then nothing is saved locally.
                    listDataset.codigoClienteApi = clienteApis.First().id;
                    // The local insert happens only after the API call succeeds, and it uses the
                    // time-based codigo set above.
                    EnviarDbMobile(listDataset);
                    return listDataset;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Updates the ERP row when codigo matches an existing customer, and otherwise inserts a
        /// new row with generated keys and fixed defaults. The ERP save happens before the local
        /// store, so a failed ERP write leaves the mobile database untouched.
        /// </summary>
        private Cliente enviarDbErp()
        {
            var sincronizaErp = new GerarSequenciaErp();

            CLIENTES cliente = null;

            if (listDataset.codigo > 0)
            {
                // The lookup runs only for positive codes. SingleOrDefault throws if more than one
                // row has that CODIGO.
                cliente = find<CLIENTES>($"SELECT * FROM CLIENTES WHERE CODIGO = {listDataset.codigo}").SingleOrDefault();
            }

            if (cliente == null)
            {
                // Resetting codigo sends the later branch to insert. For example, a local codigo
                // 57 with no matching ERP row becomes 0, is inserted as new, and then takes the
                // generated ERP code.
                listDataset.codigo = 0;
                cliente = new CLIENTES();
                // The sequence is incremented for the customer's store first, and CODIGO is then
                // built from that sequence and the store code, so this order matters.
                cliente.SEQUENCIA = sincronizaErp.IncrementaSequenciaErp("CLIENTES", "SEQUENCIA", listDataset.codigoloja);
                cliente.CODIGO = sincronizaErp.GeraCodigo(cliente.SEQUENCIA, listDataset.codigoloja);
                cliente.CODIGOALT = null;
                cliente.FONE2 = null;
                cliente.FONE3 = null;
                cliente.CELULAR = null;
                cliente.CODROTA = 1;
                cliente.FIXOVAR = "1";
                cliente.ATVINAT = "0";
                cliente.MOTIVO = null;
                cliente.N_PAI = null;
                cliente.N_MAE = null;
                cliente.NATURALID = null;
                cliente.N_ESTADO = null;
                cliente.DATA_CAD = DateTime.Now.Date;
                cliente.CAR_TRAB = null;
                cliente.SERIE_C = null;
                cliente.DATA_C = DateTime.Now.Date;
                cliente.PROFISS = 0;
                cliente.ONDE_TRB = null;
                cliente.TEMPO_SER = null;
                cliente.END_TRAB = null;
                cliente.FONE_TRAB = null;
                cliente.SALARIO = 0;
                cliente.RESIDENC = null;
                cliente.VLR_ALUG = 0;
                cliente.TMP_ALUG = null;
                cliente.OUTR_REND = null;
                cliente.VLR_OREN = 0;
                cliente.EST_CIVIL = null;
                cliente.CONJUGE = null;
                cliente.N_DEPEND = 0;
                cliente.PROF_CONJ = 0;
                cliente.TRAB_CONJ = null;
                cliente.TSER_CONJ = null;
                cliente.ESER_CONJ = null;
                cliente.FSER_CONJ = null;
                cliente.DATA_ALTERACAO = DateTime.Now.Date;
                cliente.SSER_CONJ = 0;
                cliente.LIMITE_CR = 0;
                cliente.ULT_MOV = DateTime.Now.Date;
                cliente.RAMO_ATV = null;
                cliente.FOTO = null;
                cliente.TIPOCLI = 0;
                cliente.TIPOINSCRICAO = null;
                cliente.INFOADICIONAIS = null;
                cliente.RG_CONJ = null;
                cliente.CPF_CONJ = null;
                cliente.CODIGOBAIRRO = 0;
                // The MD5 key is taken from the text of the generated CODIGO, so it must come
                // after CODIGO is set.
                cliente.CHAVE_MD5 = Erp.GeraMd5($"{cliente.CODIGO}");
                cliente.NUMERO_END = listDataset.numeroEndereco;
                cliente.INSC_MUNICIPAL = null;
                cliente.INSC_SUFRAMA = null;
                cliente.ECLIENTE = "S";

            }

            // These fields are upper-cased on every save, for new and existing rows alike. A null
            // nome, razao, endereco, cidade, estado, observacao, bairro, email or sexo throws a
            // NullReferenceException here, before anything is written.
            cliente.NOME = listDataset.nome.ToUpper();
            cliente.RAZAO = listDataset.razao.ToUpper();
            cliente.ENDERECO = listDataset.endereco.ToUpper();
            cliente.CIDADE = listDataset.cidade.ToUpper();
            cliente.ESTADO = listDataset.estado.ToUpper();
            cliente.CODVENDEDOR = listDataset.codigoVendedor;
            cliente.FONE = listDataset.fone;
            cliente.FAX = listDataset.fax;
            cliente.OBJS = listDataset.observacao.ToUpper();
            cliente.CODLOJA = listDataset.codigoloja;
            cliente.CONTATO = listDataset.contato;
            cliente.DATA_NASC = listDataset.dataNascimento;
            cliente.BAIRRO = listDataset.bairro.ToUpper();
            cliente.CEP = listDataset.cep;
            cliente.JF = listDataset.pessoa_fj;
            cliente.CGC_CPF = listDataset.cnpjCpf;
            cliente.INS_RG = listDataset.inscricaoRg;
            cliente.EMAIL = listDataset.email.ToUpper();
            cliente.SEXO = listDataset.sexo.ToUpper();
            // Falls back to the incoming codigoCidade when no city can be found or created.
            cliente.CODCIDADE = retornCodigoCidade(listDataset.codigoCidade, listDataset.cidade, listDataset.estado);

            try
            {

                // After the reset above, a positive codigo here always means an ERP row was found.
                if (listDataset.codigo > 0)
                {
                    update(cliente);
                }
                else
                {
                    insert(cliente);
                    // The restriction is added only for new customers, after the CLIENTES insert,
                    // so the CLPROGPG rows can use the new CODIGO.
                    RestricaoClienteNovo(cliente);
                }
                save();
                listDataset.sincronizadoErp = true;
                // The local copy takes the ERP key, so later syncs find the row through the lookup
                // above.
                listDataset.codigo = Convert.ToInt32(cliente.CODIGO);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw e;
            }
            // Reached only when the ERP save did not throw.
            EnviarDbMobile(listDataset);
            return listDataset;
        }

        /// <summary>
        /// Stores the customer locally. When the restriction is on, it also adds payment forms 1
        /// and 4, the same codes the ERP restriction reads from PAGTO. The inserts are waited
        /// for, so their errors reach the catch here.
        /// </summary>
        private void EnviarDbMobile(Cliente cliente)
        {
            try
            {
                using (ClientesDao clienteDao = new ClientesDao())
                {
                    clienteDao.InsertAsync(cliente).GetAwaiter().GetResult();
                    if (restricaoClienteNovo)
                    {
                        using (ClienteFormaPagamentoDao clienteFormaPagamentoDao = new ClienteFormaPagamentoDao())
                        {
                            // cliente.codigo is already the ERP code or the time-based code at
                            // this point, so the local payment rows point to the same customer
                            // key.
                            clienteFormaPagamentoDao.InsertAsync(new ClienteFormaPagamento()
                            {
                                codigoForma = 1,
                                codigoCliente = cliente.codigo
                            }).GetAwaiter().GetResult();
                            clienteFormaPagamentoDao.InsertAsync(new ClienteFormaPagamento()
                            {
                                codigoForma = 4,
                                codigoCliente = cliente.codigo
                            }).GetAwaiter().GetResult();
                        }
                    }
                }

            }
            catch (Exception e)
            {
                throw e;
            }

        }

        /// <summary>
        /// Looks for the city by name and state. If it is missing, it looks up the IBGE entry,
        /// matches its state by full name against the UF list, and inserts a new city using the
        /// state abbreviation. For example, a city found only in the IBGE table with a matching UF
        /// is inserted, and its new codigo is returned. Any exception, such as no IBGE entry, which
        /// makes cidadeIbges null, returns the caller's codigoCidade instead.
        /// </summary>
        private double retornCodigoCidade(int codigoCidade, string cidadeNome, string estado)
        {
            try
            {
                using (CidadeDao cidadeDao = new CidadeDao())
                {
                    var cidade = cidadeDao.GetNomeAsync(cidadeNome, estado).Result;

                    if (cidade == null)
                    {
                        var uflist = new UfDao().GetListAsync().Result;

                        using (CidadeIbgeDao cidadeIbgeDao = new CidadeIbgeDao())
                        {
                            CidadeIbge cidadeIbges = cidadeIbgeDao.GetNomeAsync(cidadeNome, estado).Result;
                            string nomeCidade = FormataString.RemoveAccents(cidadeIbges.NomeMunicipio).ToUpper();
                            // The state is matched by an exact, case-sensitive comparison of the
                            // UF name with the IBGE state name. With no match, no city is inserted
                            // and the incoming code is returned.
                            var dataUf = uflist.FirstOrDefault(r => r.nome.Equals(cidadeIbges.NomeUf));

                            if (dataUf != null)
                            {
                                cidade = new Cidade
                                {
                                    cod_cidade_ibge_fk = cidadeIbges.codigo,
                                    nome = nomeCidade,
                                    codigo_pais = 1058,
                                    nome_pais = "BRASIL",
                                    estado = dataUf.sigla,
                                    codrota = 1,
                                    codigoLoja = Helpers.Configuracoes.empresa.codigo
                                };

                                // The stored city returned by the insert supplies the codigo used
                                // below.
                                cidade = cidadeDao.InsertAsync(cidade).Result;
                            }
                        }
                    }

                    return (cidade != null ? cidade.codigo : codigoCidade);

                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return codigoCidade;

            }
        }

        /**
        * Métodos abaixo para criar restrição de forma de pagamento do cliente novo. 
        * Deve falar no erp se vai criar ou não essa restrição para o cliente cadastar
        * caso de erro ou o cliente já estiver cadastrado na mesma loja a restrição não será criada
        */
        private void RestricaoClienteNovo(CLIENTES cliente)
        {
            // Without the flag, no ERP payment restriction is written.
            if (!restricaoClienteNovo) return;

            var listPag = new List<CLPROGPG>();
            // Each PAGTO row with code 1 or 4 becomes one CLPROGPG row for the customer, copying
            // the form's name. If neither code exists, nothing is inserted and save is not called
            // here.
            var defaultPgto = find<PAGTO>("SELECT * FROM PAGTO WHERE CODIGO IN (1,4)");
            if (defaultPgto != null && defaultPgto.Count > 0)
            {
                defaultPgto.ForEach(r =>
                {
                    insert(new CLPROGPG
                    {
                        CODIGO = cliente.CODIGO,
                        CODFORMA = r.CODIGO,
                        NOMEFORMA = r.NOME
                    });
                });
                // Commits the payment rows separately from the customer save that follows in
                // enviarDbErp.
                save();
            }
        }
    }
}
