/*
 * Reads store records from EMPRESA by code, by mobile API token or all at once, and writes two
 * mobile-related columns back. Listing all stores also gives each store that has no token a new
 * uppercase GUID. That token is saved together with MOBILE_SINCRONIZAR=0, so the list GetListAsync
 * returns has every token filled in. UpSincrLojas writes one store's sync flag. The class inherits
 * ContextPdvErp and uses its Query and executSql members directly.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Dapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class EmpresaDao : ContextPdvErp, IDisposable
    {
        private string sqlQuery = @"SELECT CODIGO codigo,NOME nome, RAZAO razao, TOKEN_API_MOBILE token, MOBILE_SINCRONIZAR sincronizar,
                            INSC_MUN inscricaoMunicipal, TIPO_CNPJ_CPF tipoCnpjCpf,
                            CGC cnpjCpf, FONE fone, ENDERECO endereco, BAIRRO bairro,
                            CIDADE cidade, ESTADO estado, CEP cep, EMAIL email, SITE site,
                            RAMO ramo, CODIGORAMO codigoRamo, COD_CIDADE codigoCidade, NUMERO_END numeroEndereco,
                            DATA data FROM EMPRESA WITH (NOLOCK)";

        public async Task<Empresa> GetAsync(int id)
        {
            try
            {
                // SingleOrDefault returns null when no store has this code and throws when more
                // than one does.
                Empresa empresa = Query<Empresa>($"{sqlQuery} WHERE CODIGO={id}").SingleOrDefault();
                return await Task.FromResult(empresa);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<Empresa> GetAsync(string token)
        {
            try
            {
                // Single quotes in the token are doubled so it stays inside one T-SQL string
                // literal. For example, ab'c becomes 'ab''c'. SingleOrDefault throws if two stores
                // share a token.
                Empresa empresa = Query<Empresa>($"{sqlQuery} WHERE TOKEN_API_MOBILE = '{token?.Replace("'", "''")}'").SingleOrDefault();
                return await Task.FromResult(empresa);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<Empresa>> GetListAsync()
        {
            try
            {
                List<Empresa> listResult = Query<Empresa>($"{sqlQuery}").ToList();
                // GeraGuidToken updates the Empresa objects in place and returns the same list it
                // received.
                listResult = GeraGuidToken(listResult);
                return await Task.FromResult(listResult);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public List<Empresa> GeraGuidToken(List<Empresa> dataSetList)
        {
            try
            {
                foreach (Empresa item in dataSetList)
                {
                    if (string.IsNullOrEmpty(item.token))
                    {
                        // Guid.ToString() gives 36 characters of hyphenated lowercase hex, and
                        // ToUpper turns them uppercase.
                        item.token = Guid.NewGuid().ToString().ToUpper();
                        // Each store missing a token costs one UPDATE, and that UPDATE also resets
                        // its sync flag to 0.
                        executSql($"UPDATE EMPRESA SET TOKEN_API_MOBILE = '{item.token}', MOBILE_SINCRONIZAR=0  WHERE CODIGO = {item.codigo}");
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw e;
            }
            return dataSetList;
        }

        public void UpSincrLojas(Empresa dataSet)
        {
            try
            {
                // The bool is written as 1 or 0. For example, sincronizar=true on store 5 gives
                // SET MOBILE_SINCRONIZAR=1 WHERE CODIGO = 5.
                string sql = $"UPDATE EMPRESA SET MOBILE_SINCRONIZAR={(dataSet.sincronizar ? 1 : 0)}  WHERE CODIGO = {dataSet.codigo}";
                executSql(sql);
            }
            catch (Exception e)
            {
                // Failures are only written to the console, and the caller gets no error.
                Console.WriteLine(e.Message);
            }

        }
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
