/*
 * Reads open receivable titles by combining two sources with UNION: TITULOS, tagged origem 'T',
 * and TITCHEQUES, tagged 'TC'. Every query joins VIEW_CALC_TITULOS for the TOTALDODEBITO amount
 * and CLIENTES for name, CNPJ/CPF and active flag, and treats a title as open when PAGAMENTO is
 * NULL. The overloads differ in their filter: one client code, a list of codes, a name or code
 * prefix, no filter, or no filter plus titles paid on a given day. Each one builds the SQL as
 * text, runs it through the inherited Query method and wraps the finished list in a completed
 * task.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class TitulosDao : ContextPdvErp, IDisposable
    {
        public TitulosDao()
        {

        }

        /// <summary>
        /// Busca titulos em aberto do cliente atraves do id do cliente
        /// </summary>
        /// <param name="idCliente">Id do cliente</param>
        /// <returns></returns>
        public async Task<List<Titulo>> GetTituloPorClienteAsync(int idCliente)
        {
            try
            {
                // The INNER JOINs drop any title that has no VIEW_CALC_TITULOS row or no matching
                // CLIENTES row. The CASE maps ATVINAT 'N' to 0 and 'S' to 1 and passes any other
                // value through. UNION removes rows repeated within the result, but the origem
                // literal differs per half, so a title is kept once per source. idCliente is an
                // int and goes in as a bare number. The final ORDER BY sorts the combined result
                // by due date, earliest first.
                string sqlQuery = $"SELECT 'T' origem, T.CODIGO, T.CODLOJA codigoLoja, V.TOTALDODEBITO totalDebito, " +
                    $" T.VENCIMENTO, T.PAGAMENTO, T.VENCTO2, T.CREDOR codigoCliente, C.NOME nomeCliente, "
                                  + $" C.CGC_CPF cnpjCpf, CASE WHEN C.ATVINAT = 'N' THEN 0 WHEN C.ATVINAT = 'S' THEN 1 ELSE C.ATVINAT END AS ativo, "
                                  + $" T.OBSERVACAO, T.EMISSAO FROM TITULOS T  WITH(NOLOCK) "
                                  + $" INNER JOIN VIEW_CALC_TITULOS V ON(V.CODIGO = T.CODIGO) "
                                  + $" INNER JOIN CLIENTES C WITH(NOLOCK) ON(C.CODIGO = T.CREDOR) "
                                  + $" WHERE T.CREDOR = {idCliente} AND T.PAGAMENTO IS NULL"
                                  + $" UNION SELECT DISTINCT 'TC' origem, T.CODIGO, T.CODLOJA codigoLoja, V.TOTALDODEBITO totalDebito, "
                                  + $" T.VENCIMENTO, T.PAGAMENTO, T.VENCTO2, T.CREDOR codigoCliente, C.NOME nomeCliente, "
                                  + $" C.CGC_CPF cnpjCpf, CASE WHEN C.ATVINAT = 'N' THEN 0 WHEN C.ATVINAT = 'S' THEN 1 ELSE C.ATVINAT END AS ativo,"
                                  + $" T.OBSERVACAO, T.EMISSAO"
                                  + $" FROM TITCHEQUES T  WITH(NOLOCK) "
                                  + $" INNER JOIN VIEW_CALC_TITULOS V ON(V.CODIGO = T.CODIGO) "
                                  + $" INNER JOIN CLIENTES C WITH(NOLOCK) ON(C.CODIGO = T.CREDOR) "
                                  + $" WHERE T.CREDOR = {idCliente} AND T.PAGAMENTO IS NULL"
                                  + $" ORDER BY T.VENCIMENTO ASC ";
                List<Titulo> list = new List<Titulo>();
                list = Query<Titulo>(sqlQuery).ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Busca titulos em aberto para um lista de id´s
        /// </summary>
        /// <param name="codigoList">Lista de id de clientes</param>
        /// <returns></returns>
        public async Task<List<Titulo>> GetTituloPorClienteAsync(List<int> codigoList)
        {
            try
            {
                // An empty list would produce IN (), which is not valid SQL, so no query is sent
                // and an empty list comes back; a null list throws at Count.
                if (codigoList.Count == 0)
                {
                    return new List<Titulo>();
                }
                string sqlIds = string.Empty;
                // Builds a comma-separated list of quoted codes: [12, 34] becomes '12','34'. A
                // repeated code only repeats a value inside IN and does not change the result.
                for (int i = 0; i < codigoList.Count; i++)
                {
                    if (i == 0)
                    {
                        sqlIds = $"'{codigoList[i]}'";
                    }
                    else
                    {
                        sqlIds = $"{sqlIds},'{codigoList[i]}'";
                    }
                }
                // Same shape as the single-client query, with T.CREDOR IN (...) as the filter.
                // This version has no ORDER BY, so rows come back in no guaranteed order.
                string sqlQuery = $"SELECT 'T' origem, T.CODIGO, T.CODLOJA codigoLoja, V.TOTALDODEBITO totalDebito, T.VENCIMENTO, "
                    + $" T.PAGAMENTO, T.VENCTO2, T.CREDOR codigoCliente, C.NOME nomeCliente, "
                                  + $" C.CGC_CPF cnpjCpf, CASE WHEN C.ATVINAT = 'N' THEN 0 WHEN C.ATVINAT = 'S' THEN 1 ELSE C.ATVINAT END AS ativo, T.OBSERVACAO, T.EMISSAO "
                                  + $" FROM TITULOS T  WITH(NOLOCK) "
                                  + $" INNER JOIN VIEW_CALC_TITULOS V ON(V.CODIGO = T.CODIGO) "
                                  + $" INNER JOIN CLIENTES C WITH(NOLOCK) ON(C.CODIGO = T.CREDOR) "
                                  + $" WHERE T.CREDOR IN ({sqlIds}) AND T.PAGAMENTO IS NULL"
                                  + $" UNION SELECT DISTINCT 'TC' origem, T.CODIGO, T.CODLOJA codigoLoja, V.TOTALDODEBITO totalDebito, T.VENCIMENTO, T.PAGAMENTO, T.VENCTO2, T.CREDOR codigoCliente, C.NOME nomeCliente, "
                                  + $" C.CGC_CPF cnpjCpf, CASE WHEN C.ATVINAT = 'N' THEN 0 WHEN C.ATVINAT = 'S' THEN 1 ELSE C.ATVINAT END AS ativo, T.OBSERVACAO, T.EMISSAO "
                                  + $" FROM TITCHEQUES T  WITH(NOLOCK) "
                                  + $" INNER JOIN VIEW_CALC_TITULOS V ON(V.CODIGO = T.CODIGO) "
                                  + $" INNER JOIN CLIENTES C WITH(NOLOCK) ON(C.CODIGO = T.CREDOR) "
                                  + $" WHERE T.CREDOR IN ({sqlIds}) AND T.PAGAMENTO IS NULL";

                List<Titulo> list = new List<Titulo>();
                list = Query<Titulo>(sqlQuery).ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Busca todos os titulos e cheques em aberto
        /// </summary>
        /// <returns></returns>
        public async Task<List<Titulo>> GetListAllAsync()
        {
            try
            {
                // All open titles and cheques of every client. DISTINCT and UNION both collapse
                // identical rows, and no ORDER BY is applied.
                string sqlQuery = $"SELECT DISTINCT 'T' origem, T.CODIGO, T.CODLOJA codigoLoja, V.TOTALDODEBITO totalDebito, " +
                                    $"T.VENCIMENTO, T.PAGAMENTO, T.VENCTO2, " +
                                    $"T.CREDOR codigoCliente, C.NOME nomeCliente, " +
                                    $"C.CGC_CPF cnpjCpf, CASE WHEN C.ATVINAT = 'N' THEN 0 WHEN C.ATVINAT = 'S' THEN 1 ELSE C.ATVINAT END AS ativo, " +
                                    $"T.OBSERVACAO, T.EMISSAO \r\n" +
                                    $"FROM TITULOS T  WITH(NOLOCK) \r\n" +
                                    $"INNER JOIN VIEW_CALC_TITULOS V ON(V.CODIGO = T.CODIGO) \r\n" +
                                    $"INNER JOIN CLIENTES C WITH(NOLOCK) ON(C.CODIGO = T.CREDOR)\r\n" +
                                    $"WHERE T.PAGAMENTO IS NULL\r\n" +
                                    $"UNION\r\n" +
                                    $"SELECT DISTINCT 'TC' origem, T.CODIGO, T.CODLOJA codigoLoja, V.TOTALDODEBITO totalDebito, " +
                                    $"T.VENCIMENTO, T.PAGAMENTO, T.VENCTO2, " +
                                    $"T.CREDOR codigoCliente, C.NOME nomeCliente, " +
                                    $"C.CGC_CPF cnpjCpf, CASE WHEN C.ATVINAT = 'N' THEN 0 WHEN C.ATVINAT = 'S' THEN 1 ELSE C.ATVINAT END AS ativo, " +
                                    $"T.OBSERVACAO, T.EMISSAO \r\n" +
                                    $"FROM TITCHEQUES T  WITH(NOLOCK) \r\n" +
                                    $"INNER JOIN VIEW_CALC_TITULOS V ON(V.CODIGO = T.CODIGO) \r\n" +
                                    $"INNER JOIN CLIENTES C WITH(NOLOCK) ON(C.CODIGO = T.CREDOR)\r\n" +
                                    $"WHERE T.PAGAMENTO IS NULL";
                List<Titulo> list = new List<Titulo>();
                list = Query<Titulo>(sqlQuery).ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Like GetListAllAsync(), but it also returns titles whose PAGAMENTO equals the given day
        /// and adds the store's TOKEN_API_MOBILE as tokenLoja.
        /// </summary>
        public async Task<List<Titulo>> GetListAllAsync(DateTime dateTime)
        {
            try
            {
                // The extra INNER JOIN on EMPRESA drops titles whose CODLOJA has no company row.
                // The day goes in as a yyyy-MM-dd literal, so any time of day in dateTime is
                // ignored. The OR needs no parentheses because it is the whole WHERE clause.
                string sqlQuery = $"SELECT DISTINCT 'T' origem, T.CODIGO, T.CODLOJA codigoLoja, V.TOTALDODEBITO totalDebito, " +
                                    $"T.VENCIMENTO, T.PAGAMENTO, T.VENCTO2, " +
                                    $"T.CREDOR codigoCliente, C.NOME nomeCliente, " +
                                    $"C.CGC_CPF cnpjCpf, CASE WHEN C.ATVINAT = 'N' THEN 0 WHEN C.ATVINAT = 'S' THEN 1 ELSE C.ATVINAT END AS ativo, " +
                                    $"T.OBSERVACAO, T.EMISSAO, E.TOKEN_API_MOBILE tokenLoja\r\n" +
                                    $"FROM TITULOS T  WITH(NOLOCK) \r\n" +
                                    $"INNER JOIN VIEW_CALC_TITULOS V ON(V.CODIGO = T.CODIGO) \r\n" +
                                    $"INNER JOIN CLIENTES C WITH(NOLOCK) ON(C.CODIGO = T.CREDOR)\r\n" +
                                    $"INNER JOIN EMPRESA E WITH (NOLOCK) ON E.CODIGO = T.CODLOJA \r\n" +
                                    $"WHERE T.PAGAMENTO IS NULL OR T.PAGAMENTO = '{dateTime.ToString("yyyy-MM-dd")}'\r\n" +
                                    $"UNION\r\n" +
                                    $"SELECT DISTINCT 'TC' origem, T.CODIGO, T.CODLOJA codigoLoja, V.TOTALDODEBITO totalDebito, " +
                                    $"T.VENCIMENTO, T.PAGAMENTO, T.VENCTO2, " +
                                    $"T.CREDOR codigoCliente, C.NOME nomeCliente, " +
                                    $"C.CGC_CPF cnpjCpf, CASE WHEN C.ATVINAT = 'N' THEN 0 WHEN C.ATVINAT = 'S' THEN 1 ELSE C.ATVINAT END AS ativo, " +
                                    $"T.OBSERVACAO, T.EMISSAO, E.TOKEN_API_MOBILE tokenLoja\r\n" +
                                    $"FROM TITCHEQUES T  WITH(NOLOCK) \r\n" +
                                    $"INNER JOIN VIEW_CALC_TITULOS V ON(V.CODIGO = T.CODIGO) \r\n" +
                                    $"INNER JOIN CLIENTES C WITH(NOLOCK) ON(C.CODIGO = T.CREDOR)\r\n" +
                                    $"INNER JOIN EMPRESA E WITH (NOLOCK) ON E.CODIGO = T.CODLOJA \r\n" +
                                    $"WHERE T.PAGAMENTO IS NULL OR T.PAGAMENTO = '{dateTime.ToString("yyyy-MM-dd")}'";
                List<Titulo> list = new List<Titulo>();
                list = Query<Titulo>(sqlQuery).ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Busca titulos em aberto do cliente atraves do nome do cliente
        /// </summary>
        /// <param name="valeu">Nome do cliente</param>
        /// <returns></returns>
        public async Task<List<Titulo>> GetTituloPorClienteAsync(string valeu)
        {
            try
            {

                // whereQuery carries both the optional filter and the GROUP BY. It is spliced into
                // both halves right after WHERE T.PAGAMENTO IS NULL, so any filter must begin with
                // AND and come before GROUP BY.
                string whereQuery = string.Empty;
                if (!string.IsNullOrEmpty(valeu))
                {
                    // Single quotes are doubled so the search text stays inside the SQL literals.
                    string valor = valeu.Replace("'", "''");
                    // Matches clients whose name contains the text or whose code starts with it:
                    // 12 matches any name containing 12 and codes such as 12, 120 or 1234.
                    whereQuery = $"AND (C.NOME like '%{valor}%' OR T.CREDOR like '{valor}%') GROUP BY T.CREDOR, C.CODIGO, T.CODLOJA," +
                        $" C.NOME, C.CGC_CPF, C.ATVINAT";
                }
                else
                {
                    // Null or empty input keeps only the GROUP BY, so every client with open
                    // titles is listed.
                    whereQuery = "GROUP BY T.CREDOR, C.CODIGO, T.CODLOJA, C.NOME, C.CGC_CPF, C.ATVINAT";
                }

                // Returns one row per client and store per source, with TOTALDODEBITO summed,
                // instead of individual titles, so no title code or dates are selected. Because
                // origem is 'T' or 'TC', a client with both open titles and open cheques gets two
                // rows, each with its own sum. The trailing ORDER BY sorts the combined result by
                // client name.
                string sqlQuery = $"SELECT DISTINCT 'T' origem, T.CODLOJA codigoLoja, sum(V.TOTALDODEBITO) totalDebito, T.CREDOR codigoCliente, C.NOME nomeCliente,"
                                  + $" C.CGC_CPF cnpjCpf, CASE WHEN C.ATVINAT = 'N' THEN 0 WHEN C.ATVINAT = 'S' THEN 1 ELSE C.ATVINAT END AS ativo  FROM TITULOS T  WITH(NOLOCK) "
                                  + $" INNER JOIN VIEW_CALC_TITULOS V ON(V.CODIGO = T.CODIGO) "
                                  + $" INNER JOIN CLIENTES C WITH(NOLOCK) ON(C.CODIGO = T.CREDOR) "
                                  + $" WHERE T.PAGAMENTO IS NULL {whereQuery}"
                                  + $" UNION SELECT DISTINCT 'TC' origem, T.CODLOJA codigoLoja, sum(V.TOTALDODEBITO) totalDebito, T.CREDOR codigoCliente, C.NOME nomeCliente,"
                                  + $" C.CGC_CPF cnpjCpf, CASE WHEN C.ATVINAT = 'N' THEN 0 WHEN C.ATVINAT = 'S' THEN 1 ELSE C.ATVINAT END AS ativo "
                                  + $" FROM TITCHEQUES T  WITH(NOLOCK) "
                                  + $" INNER JOIN VIEW_CALC_TITULOS V ON(V.CODIGO = T.CODIGO) "
                                  + $" INNER JOIN CLIENTES C WITH(NOLOCK) ON(C.CODIGO = T.CREDOR) "
                                  + $" WHERE T.PAGAMENTO IS NULL {whereQuery} ORDER BY C.NOME ASC ";
                List<Titulo> list = new List<Titulo>();
                list = Query<Titulo>(sqlQuery).ToList();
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
