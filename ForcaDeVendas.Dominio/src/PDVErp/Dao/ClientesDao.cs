using ForcaDeVendas.Dominio.PDVErp.Dao;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class ClientesDao : ContextPdvErp, IDisposable
    {

        string sqlTable = @"SELECT CODLOJA codigoLoja, C.codigo, C.NOME, C.razao, C.JF pessoa_fj, C.EMAIL email, C. 
                            FONE, C.FONE2, C.FONE3, C.CELULAR, C.FAX, C.CONTATO, C.ENDERECO, C.CEP, C.BAIRRO, C.CIDADE, C.FIXOVAR, C.CODCIDADE codigoCidade, C. 
                            CODVENDEDOR codigoVendedor, C.CODROTA codigoRota, C.ESTADO, 
                            CASE
                                WHEN C.ATVINAT = 'N' THEN 0
                                WHEN C.ATVINAT = 'S' THEN 1
	                            ELSE C.ATVINAT
                            END AS ativo,
                            C.MOTIVO, C.INS_RG inscricaoRg, C. 
                            CGC_CPF cnpjCpf, C.DATA_NASC dataNascimento, C.DATA_CAD dataCadastro, C.SALARIO, C.VLR_ALUG, C.VLR_OREN, C.N_DEPEND, C.
                            PROF_CONJ, C.EST_CIVIL estadoCivil, C.ULT_MOV ultimaMoviventacao, C.RAMO_ATV ramoAtividade, C. 
                            TIPOCLI tipoCLiente, C.INFOADICIONAIS infoAdicionais, CODIGOBAIRRO codigoBairro, C.NUMERO_END numeroEndereco, C. 
                            DATA_ALTERACAO dataAlteracao, C.DIA_PARA_VISITA diaParaVisita, C.SEXO, C.LIMITE_CR limiteCredito,
                            E.TOKEN_API_MOBILE tokenLoja, TIPOINSCRICAO tipoInscricao
                            FROM CLIENTES C WITH(NOLOCK)
                            INNER JOIN EMPRESA E WITH(NOLOCK) ON E.CODIGO = C.CODLOJA ";

        public ClientesDao()
        {
        }

        public async Task<Cliente> GetAsync(int id)
        {
            try
            {
                var cliente = Query<Cliente>($"{sqlTable} WHERE C.CODIGO={id}").SingleOrDefault();
                if (cliente == null)
                {
                    throw new InvalidOperationException("Não existe esse cliente na base de dados.");
                }

                using (TitulosDao dao = new TitulosDao())
                {
                    cliente.listTitulos = await dao.GetTituloPorClienteAsync(cliente.codigo);
                }

                return await Task.FromResult(cliente);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<Cliente> GetForCnpjCpfAsync(string cnpjCpf)
        {
            try
            {
                List<Cliente> cliente = new List<Cliente>();
                cliente = Query<Cliente>($"{sqlTable} WHERE C.CGC_CPF='{cnpjCpf?.Replace("'", "''")}' ORDER BY C.CODIGO DESC").ToList();
                if (cliente == null)
                {
                    throw new InvalidOperationException("Não existe esse cliente na base de dados.");
                }
                return await Task.FromResult(cliente.FirstOrDefault());

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<Cliente>> GetListSearchAsync(string nome)
        {
            try
            {
                List<Cliente> list = new List<Cliente>();
                nome = nome?.Replace("'", "''");
                list = Query<Cliente>($"{sqlTable} WHERE C.NOME LIKE '%{nome}%' OR C.CODIGO LIKE '{nome}%' OR C.CGC_CPF LIKE '{nome}%' OR C.CIDADE LIKE '{nome}%' ORDER BY C.NOME").ToList();

                using (TitulosDao prodLojasDao = new TitulosDao())
                {
                    List<int> ids = new List<int>();
                    list.ForEach(r => { ids.Add(r.codigo); });
                    var listTitulos = prodLojasDao.GetTituloPorClienteAsync(ids).Result;
                    list.ForEach(r => { r.listTitulos = listTitulos.Where(p => p.codigoCliente == r.codigo).ToList(); });
                }
                return await Task.FromResult(list);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<Cliente>> GetListQueryAsync(string query)
        {
            try
            {
                List<Cliente> list = new List<Cliente>();
                list = Query<Cliente>($"{sqlTable} WHERE {query} ORDER BY C.NOME").ToList();

                using (TitulosDao prodLojasDao = new TitulosDao())
                {
                    List<int> ids = new List<int>();
                    list.ForEach(r => { ids.Add(r.codigo); });
                    var listTitulos = prodLojasDao.GetTituloPorClienteAsync(ids).Result;
                    list.ForEach(r => { r.listTitulos = listTitulos.Where(p => p.codigoCliente == r.codigo).ToList(); });
                }
                return await Task.FromResult(list);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<Cliente>> GetListAll()
        {
            try
            {
                List<Cliente> list = new List<Cliente>();
                list = Query<Cliente>($"{sqlTable} ORDER BY C.NOME").ToList();
                return await Task.FromResult(list.OrderBy(r => r.nome).ToList());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<Cliente>> GetListAllAtivos()
        {
            try
            {
                List<Cliente> list = new List<Cliente>();
                list = Query<Cliente>($"{sqlTable} WHERE C.ATVINAT = 0 ORDER BY C.NOME").ToList();
                return await Task.FromResult(list.OrderBy(r => r.nome).ToList());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<Cliente>> GetListMaxAsync(int codigoCliente, int max)
        {
            try
            {
                List<Cliente> list = new List<Cliente>();
                string sql = sqlTable.Replace("SELECT", $"SELECT TOP {max}");
                list = Query<Cliente>($"{sql} WHERE C.CODIGO>={codigoCliente}").ToList();
                using (TitulosDao dao = new TitulosDao())
                {
                    foreach (var r in list)
                    {
                        r.listTitulos = await dao.GetTituloPorClienteAsync(r.codigo);
                    }
                }

                return await Task.FromResult(list.OrderBy(r => r.nome).ToList());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        internal async Task<Boolean> UpdateAsync(Cliente r)
        {
            try
            {
                var retorno = update(r);
                return await Task.FromResult(retorno > 0 ? true : false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public async Task<List<Cliente>> GetListMaiorQue(int codigoLoja, int codigo)
        {
            try
            {
                List<Cliente> list = new List<Cliente>();

                var sqlQuery = string.Format(sqlTable + @" WHERE C.CODLOJA = {0} AND C.CODIGO >= {1} ORDER BY C.CODIGO ASC", codigoLoja, codigo);
                list = Query<Cliente>(sqlQuery).ToList();

                return await Task.FromResult<List<Cliente>>(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<Cliente>> GetListAll(int codigo)
        {
            try
            {
                List<Cliente> list = new List<Cliente>();

                var sqlQuery = string.Format(sqlTable + @" WHERE C.CODIGO >= {0} ORDER BY C.CODIGO ASC", codigo);
                list = Query<Cliente>(sqlQuery).ToList();

                return await Task.FromResult(list.OrderBy(r => r.nome).ToList());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<Cliente>> GetListAll(DateTime dateTime)
        {
            try
            {
                List<Cliente> list = new List<Cliente>();

                var sqlQuery = string.Format(sqlTable + @" WHERE C.DATA_CAD >= '{0}' ORDER BY C.DATA_CAD ASC", dateTime.ToString("yyyy-MM-dd"));
                list = Query<Cliente>(sqlQuery).ToList();

                return await Task.FromResult(list.OrderBy(r => r.nome).ToList());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<Cliente>> GetListQueMaisCompraran(DateTime dateTime)
        {
            try
            {
                List<Cliente> list = new List<Cliente>();

                var sqlQuery = string.Format(@"SELECT E.CODIGO codigoLoja, C.codigo, C.NOME, C.razao, C.JF pessoa_fj, C.EMAIL email, E.TOKEN_API_MOBILE tokenLoja
                                                    FROM CLIENTES C WITH(NOLOCK)
                                                    INNER JOIN NVENDA2 V WITH(NOLOCK) ON C.CODIGO = V.CODCLIENTE 
                                                    INNER JOIN EMPRESA E WITH(NOLOCK) ON E.CODIGO = C.CODLOJA
                                                    WHERE V.EMISSAO >= '{0}' AND C.ATVINAT = 0 
                                                    GROUP BY 
                                                    E.CODIGO, C.codigo, C.NOME, C.razao, C.JF, C.EMAIL, E.TOKEN_API_MOBILE ORDER BY E.CODIGO ASC", dateTime.ToString("yyyy-MM-dd"));
                list = Query<Cliente>(sqlQuery).ToList();

                return await Task.FromResult(list.OrderBy(r => r.nome).ToList());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        internal async Task<Cliente> GetCnpjCpfAsync(string cnpjCpf)
        {
            try
            {
                var cliente = Query<Cliente>($"{sqlTable} WHERE CGC_CPF='{cnpjCpf?.Replace("'", "''")}' ORDER BY C.CODIGO DESC").FirstOrDefault();
                if (cliente == null)
                {
                    throw new InvalidOperationException("Não existe esse cliente na base de dados.");
                }

                using (TitulosDao dao = new TitulosDao())
                {
                    cliente.listTitulos = await dao.GetTituloPorClienteAsync(cliente.codigo);
                }

                return await Task.FromResult(cliente);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public async Task<List<Cliente>> GetListSearchAsync(string nome, int diaVisita)
        {
            try
            {
                List<Cliente> list = new List<Cliente>();
                var sqlQuery = string.Format("{0} WHERE DIA_PARA_VISITA>={1} AND DIA_PARA_VISITA<={2} ", sqlTable, diaVisita, (diaVisita + 7));
                if (!string.IsNullOrEmpty(nome)) { sqlQuery = String.Format("{0} OR C.NOME LIKE '%{1}%' OR C.CODIGO LIKE '{1}%' OR C.CGC_CPF LIKE '{1}%' OR C.RAZAO LIKE '{1}%' OR C.CIDADE LIKE '{1}%'", sqlQuery, nome.Replace("'", "''")); }
                sqlQuery = String.Format("{0} ORDER BY DIA_PARA_VISITA ", sqlQuery);
                list = Query<Cliente>(sqlQuery).ToList();

                using (TitulosDao prodLojasDao = new TitulosDao())
                {
                    List<int> ids = new List<int>();
                    list.ForEach(r => { ids.Add(r.codigo); });
                    var listTitulos = prodLojasDao.GetTituloPorClienteAsync(ids).Result;
                    list.ForEach(r => { r.listTitulos = listTitulos.Where(p => p.codigoCliente == r.codigo).ToList(); });
                }
                return await Task.FromResult(list);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
