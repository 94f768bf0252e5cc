/*
 * Reads price tables from TABPRECO: each public method appends a WHERE and/or ORDER BY clause to
 * the shared sqlTable select, runs it through the inherited Query method and returns the rows as
 * TabelaPreco objects. The query finishes synchronously before the returned task is created, and
 * exceptions go back to the caller.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class TabelaPrecoDao : ContextPdvErp, IDisposable
    {
        /// <summary>
        /// Base select shared by every lookup; the aliases rename columns to names such as
        /// descricaoSistema, and WITH (NOLOCK) reads without waiting on shared locks.
        /// </summary>
        string sqlTable = "SELECT CODIGO codigo, DESCRICAO descricao, DESCRICAO_SISTEMA descricaoSistema,\r\n" +
                            "DATA_CADASTRO dataCadastro FROM TABPRECO WITH (NOLOCK)";
        public TabelaPrecoDao()
        {

        }

        /// <summary>
        /// Busca tabela de preco pelo id
        /// </summary>
        /// <param name="id">Id da tabela de preco</param>
        /// <returns></returns> 
        public async Task<TabelaPreco> GetAsync(int id)
        {
            try
            {
                string sql = $"{sqlTable} WHERE CODIGO = {id}";
                List<TabelaPreco> list = new List<TabelaPreco>();
                // The int id is interpolated as a bare number, so id 7 yields WHERE CODIGO = 7;
                // FirstOrDefault gives the first match, or the type's default when no row has that
                // code.
                list = Query<TabelaPreco>($"{sqlTable} WHERE CODIGO = {id}").ToList();
                return await Task.FromResult(list.FirstOrDefault());
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Busca tabela de preco pelo descricao
        /// </summary>
        /// <param name="descricao">descricao da tabela de preco</param>
        /// <returns></returns>
        public async Task<List<TabelaPreco>> GetNomeAsync(string descricao)
        {
            try
            {

                List<TabelaPreco> list = new List<TabelaPreco>();
                // Exact match on DESCRICAO. Each single quote is doubled so the text stays inside
                // the SQL literal (ab'c becomes ab''c), and a null argument interpolates as an
                // empty string, giving DESCRICAO = ''.
                list = Query<TabelaPreco>($"{sqlTable} WHERE DESCRICAO = '{descricao?.Replace("'", "''")}' ORDER BY DESCRICAO").ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {

                throw ex;
            }

        }

        /// <summary>
        /// Busca tabela de preco pelo descricaoSistema
        /// </summary>
        /// <param name="descricaoSistema">descricaoSistema da tabela de preco</param>
        /// <returns></returns>
        public async Task<List<TabelaPreco>> GetCampoNameSistemaAsync(string descricaoSistema)
        {
            try
            {

                List<TabelaPreco> list = new List<TabelaPreco>();
                // Substring match: the argument is wrapped in %, so any DESCRICAO_SISTEMA
                // containing it matches. A null or empty argument gives LIKE '%%', which matches
                // every non-null value, and a % or _ inside the argument acts as a wildcard;
                // results are sorted by DESCRICAO, not by the searched column.
                list = Query<TabelaPreco>($"{sqlTable} WHERE DESCRICAO_SISTEMA LIKE '%{descricaoSistema?.Replace("'", "''")}%' ORDER BY DESCRICAO").ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {

                throw ex;
            }

        }

        /// <summary>
        /// Lista tabela de preco 
        /// </summary>
        /// <returns></returns>
        public async Task<List<TabelaPreco>> GetListAsync()
        {
            try
            {
                List<TabelaPreco> list = new List<TabelaPreco>();
                // No filter: every price table, ordered by DESCRICAO.
                list = Query<TabelaPreco>($"{sqlTable} ORDER BY DESCRICAO").ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The body only suppresses finalization and releases nothing itself.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
