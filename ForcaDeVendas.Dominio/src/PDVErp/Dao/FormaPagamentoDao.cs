/*
 * Lists the payment methods from PAGTO for all stores. Each row is joined with EMPRESA so it
 * carries the owning store's mobile API token. The class inherits ContextPdvErp and runs its
 * queries through the inherited Query. Both methods run the same SQL text without a filter, one
 * from a local copy and one from the field. Each returns the rows as a completed task.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Dapper;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class FormaPagamentoDao : ContextPdvErp, IDisposable
    {
        /// <summary>
        /// The inner join drops payment methods whose CODLOJA has no EMPRESA row. NOME has no
        /// alias, so it maps by its own column name.
        /// </summary>
        private string sql = @"SELECT PAGTO.CODIGO codigo, PAGTO.CODLOJA codigoLoja, PAGTO.NOME,  
                        PAGTO.COD_LIBERA codigoLiberar, PAGTO.DES_LIBERA descricaoLiberar, E.TOKEN_API_MOBILE tokenLoja 
                        FROM PAGTO WITH(NOLOCK)
                        INNER JOIN EMPRESA E WITH (NOLOCK) ON E.CODIGO = PAGTO.CODLOJA ";

        public async Task<List<FormaPagamento>> GetListAllAsync()
        {
            try
            {
                // This local variable hides the field and holds identical text, so both methods
                // return the same rows.
                string sql = @"SELECT PAGTO.CODIGO codigo, PAGTO.CODLOJA codigoLoja, PAGTO.NOME,  
                        PAGTO.COD_LIBERA codigoLiberar, PAGTO.DES_LIBERA descricaoLiberar, E.TOKEN_API_MOBILE tokenLoja 
                        FROM PAGTO WITH(NOLOCK)
                        INNER JOIN EMPRESA E WITH (NOLOCK) ON E.CODIGO = PAGTO.CODLOJA ";
                List<FormaPagamento> listRet = new List<FormaPagamento>();
                listRet = Query<FormaPagamento>($"{sql}").ToList();
                // The query has already run synchronously, and Task.FromResult only wraps its
                // result.
                return await Task.FromResult(listRet);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<FormaPagamento>> GetListAsync()
        {
            try
            {
                List<FormaPagamento> listRet = new List<FormaPagamento>();
                listRet = Query<FormaPagamento>(sql).ToList();
                return await Task.FromResult(listRet);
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
