/*
 * Reads product rows for the sales app from the ERP database by appending a WHERE clause, and
 * sometimes an ORDER BY, to a shared SELECT and running it through the base context's Query.
 * Filter values are spliced into the SQL text with string.Format; text search terms have their
 * single quotes doubled first. Several methods then collect the returned product codes, ask a
 * ProdLojasDao for prices in one call, and attach to each product the price rows whose
 * produtoCodigo equals its codigo. The two best-seller methods use their own SELECT joined to sale
 * lines and grouped per product. Every method does its work synchronously and returns a task that
 * is already finished.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using ForcaDeVendas.Dominio.Helpers;
using Newtonsoft.Json;
using ForcaDeVendas.Dominio.PDVMobile.Models;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    /// <summary>
    /// Each call builds a complete statement and runs it at once, so an instance keeps no state
    /// between calls besides the shared script text.
    /// </summary>
    public class ProdutosDao : ContextPdvErp, IDisposable
    {
        /// <summary>
        /// Base SELECT shared by most queries. It ends after the joins with no WHERE, so callers
        /// must append a clause starting with WHERE. EMPRESA is inner-joined on V1.CODLOJA, so a
        /// product with no matching VPRODUTOS row gets NULL there and is dropped, even though V1 is
        /// a LEFT JOIN. Joins marked NOLOCK read without shared locks and may see uncommitted rows.
        /// The aliases set the names the returned rows are mapped by.
        /// </summary>
        string script = @"SELECT P.CODIGO, P.CODLOJA codigoLoja, P.NOME, P.MARCA, P.GRUPO, P.SUBG subGrupo,
                            P.CDEPTO codigoDepartamento, P.CBARRA codigoBarra, P.CBARRA2 codigoBarra2, P.CBARRA3 codigoBarra3,
                            P.ORIGINAL, P.ALTERNATI alternativo, P.UNIDADE, P.EMBALAGEM,
                            P.PESO_LIQ pesoLiquido, P.PESO, P.VALIDIAS validadeDias, P.ATIVO, P.UNIDADE_COMPRA unidadeCompra, P.TIPOPRODUTO,
                            P.CODIGO_NCM codigoNcm, V1.DATA_ALTERACAO dataAlteracao, M.NOME nomeMarca,
                            G.NOME nomeGrupo, S.NOME nomeSubGrupo, D.NOME nomeDepartamento, P.CODIGORAMO, P.APLICACAO, P.ALTERNATI_ADICIONAIS, E.TOKEN_API_MOBILE tokenLoja,
                            P.FATOR_CAIXA_METROS fatorCaixaMetros, V1.DATA_ALTERACAO, P.ENDFOTO urlImagem
                            FROM VPRODUTOS_APR P
                            INNER JOIN MARCAS M WITH(NOLOCK) ON(P.MARCA = M.CODIGO)
                            INNER JOIN CATEGPRODUTOS C ON(P.CODCATEGORIA = C.CODIGO)
                            LEFT JOIN VPRODUTOS V1 ON (P.CODIGO = V1.CODIGO AND P.CODLOJA = V1.CODLOJA) 
                            INNER JOIN EMPRESA E ON(V1.CODLOJA = E.CODIGO)
                            LEFT JOIN VIEW_RESERVA_PRODUTOS R ON(P.CODIGO = R.CODPRODUTO AND P.CODLOJA = R.CODLOJA AND R.O_V = '1')
                            LEFT JOIN CADFOR F ON(F.CODIGO = P.FORNECEDOR)
                            LEFT JOIN DEPTO D WITH(NOLOCK) ON D.CODIGO = P.CDEPTO
                            LEFT JOIN SUB_GRUPOS S WITH(NOLOCK) ON S.CODIGO = P.SUBG
                            LEFT JOIN GRUPOS G WITH(NOLOCK) ON G.CODIGO = P.GRUPO ";

        public ProdutosDao() : base()
        {
        }

        public async Task<PDVMobile.Models.Produto> GetAsync(int codigoProduto, int codigoLoja)
        {
            try
            {
                // The repeated {1} puts the store code into both P.CODLOJA and V1.CODLOJA, so the
                // product and its VPRODUTOS row come from the same store.
                string sqlQuery = string.Format(this.script + @" WHERE P.CODIGO = {0} AND P.CODLOJA={1} AND V1.CODLOJA={1}", codigoProduto, codigoLoja);

                var response = new PDVMobile.Models.Produto();

                // First throws InvalidOperationException when no row matches, and that exception
                // reaches the caller through the catch below. When several rows match, only the
                // first is kept. The empty Produto built on the previous line is replaced here.
                response = this.Query<PDVMobile.Models.Produto>(sqlQuery).ToList().First();
                using (ProdLojasDao _dao = new ProdLojasDao())
                {
                    // Result blocks until ProdLojasDao returns the price for this store and
                    // product. The single price is wrapped in a one-element list so the shape
                    // matches the list methods, which can attach several price rows per product.
                    PrecoProduto preco = _dao.GetAsync(codigoLoja, response.codigo).Result;
                    List<PrecoProduto> precoProdutos = new List<PrecoProduto>();
                    precoProdutos.Add(preco);
                    response.listPrecoLojas = precoProdutos;
                }

                // The work is already done at this point; Task.FromResult only wraps the finished
                // object, so callers receive a completed task.
                return await Task.FromResult(response);
            }
            catch (Exception ex)
            {
                // Any failure, including the no-row case above, is rethrown to the caller with no
                // logging or translation.
                throw ex;
            }
        }


        public async Task<List<PDVMobile.Models.Produto>> GetListAsync()
        {
            try
            {
                List<PDVMobile.Models.Produto> listRet = new List<PDVMobile.Models.Produto>();
                // The base script runs with no filter, so it returns every product row the joins
                // keep, for all stores, in no set order, and listPrecoLojas is not filled.
                listRet = this.Query<PDVMobile.Models.Produto>(this.script).ToList();
                return await Task.FromResult(listRet);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        
        public async Task<List<PDVMobile.Models.Produto>> GetListForLojaAllAsync(int codigoLoja, int maxCodigo)
        {
            try
            {
                // Returns products whose code is at least maxCodigo, in ascending code order, so a
                // caller can read forward from a known code. For example, maxCodigo 500 yields
                // 500, 501 and up, including 500 itself. No prices are attached.
                string sqlQuery = string.Format("{0} WHERE P.CODIGO >= {1} AND P.CODLOJA = {2} AND V1.CODLOJA = {2} AND V1.CODLOJA={2} ORDER BY P.CODIGO ASC", this.script, maxCodigo, codigoLoja);

                List<PDVMobile.Models.Produto> retuList = new List<PDVMobile.Models.Produto>();
                retuList = this.Query<PDVMobile.Models.Produto>(sqlQuery).ToList();
                return await Task.FromResult(retuList);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<PDVMobile.Models.Produto>> GetListForLojaAllAsync(int codigoLoja, DateTime? maxDateTime)
        {
            try
            {
                // Only the date part is kept, so the comparison below starts at the beginning of
                // that day and includes every change made on it.
                string valor = !maxDateTime.HasValue ? string.Empty : Convert.ToDateTime(maxDateTime).ToString("yyyy-MM-dd");
                // Rows come back ordered by change time, oldest first.
                string sqlQuery = string.Format("{0} WHERE V1.DATA_ALTERACAO >= '{1}' AND P.CODLOJA = {2} AND V1.CODLOJA = {2} AND V1.CODLOJA={2} ORDER BY V1.DATA_ALTERACAO ASC", this.script, valor, codigoLoja);

                List<PDVMobile.Models.Produto> retuList = new List<PDVMobile.Models.Produto>();
                retuList = this.Query<PDVMobile.Models.Produto>(sqlQuery).ToList();
                
                using (ProdLojasDao _dao = new ProdLojasDao())
                {
                    // The codes are gathered so that prices for the whole batch come from one call
                    // instead of one call per product.
                    List<int> ids = new List<int>();
                    retuList.ForEach(r =>
                    {
                        ids.Add(r.codigo);
                    });

                    List<PrecoProduto> listPreco = _dao.GetPrecoForCodigoProdutoAsync(ids, codigoLoja).Result;

                    // Each product gets the price rows whose produtoCodigo equals its codigo. With
                    // codes 10 and 20 and two price rows for 10, product 10 gets both rows and
                    // product 20 gets an empty list. The Where scans all prices once per product,
                    // so the cost grows with products times prices.
                    retuList.ForEach(r =>
                    {
                        r.listPrecoLojas = listPreco.Where(p => p.produtoCodigo == r.codigo).ToList();
                    });
                }

                return await Task.FromResult(retuList);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<PDVMobile.Models.Produto>> GetListForLojaAllAsync(int codigoLoja)
        {
            try
            {
                // ATIVO values N and V are excluded. A NULL ATIVO is excluded too, because NOT
                // applied to an unknown IN result stays unknown, and the row fails the filter.
                string sqlQuery = string.Format("{0} WHERE (NOT (P.ATIVO in ('N','V'))) AND P.CODLOJA = {1} AND V1.CODLOJA = {1} AND V1.CODLOJA={1} ORDER BY P.CODIGO ASC", this.script, codigoLoja);

                List<PDVMobile.Models.Produto> retuList = new List<PDVMobile.Models.Produto>();
                retuList = this.Query<PDVMobile.Models.Produto>(sqlQuery).ToList();
                return await Task.FromResult(retuList);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<PDVMobile.Models.Produto>> GetListForLojaForVendaExternaAllAsync(int codigoLoja)
        {
            try
            {
                // Same filter as the single-store listing above, plus VEND_EXT = 'S'.
                string sqlQuery = string.Format("{0} WHERE (NOT (P.ATIVO in ('N','V'))) AND P.VEND_EXT = 'S' AND P.CODLOJA = {1} AND V1.CODLOJA = {1} AND V1.CODLOJA={1} ORDER BY P.CODIGO ASC", this.script, codigoLoja);

                List<PDVMobile.Models.Produto> retuList = new List<PDVMobile.Models.Produto>();
                retuList = this.Query<PDVMobile.Models.Produto>(sqlQuery).ToList();
                return await Task.FromResult(retuList);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<PDVMobile.Models.Produto>> GetListForLojaAllAsync(List<int> codigoLojaList)
        {
            try
            {
                string lojasIn = string.Empty;
                int cont = 0;

                // Builds a comma-separated list from the codes in order, so [1, 4, 7] becomes
                // "1,4,7". The first code is written alone so that no leading comma appears.
                while (cont < codigoLojaList.Count)
                {
                    if (cont == 0)
                    {
                        lojasIn = string.Format("{0}", codigoLojaList[cont]);
                    } else
                        lojasIn = string.Format("{0},{1}", lojasIn, codigoLojaList[cont]); 

                    cont++;
                }
                // The same list filters both P and V1. An empty list would produce IN (), which
                // SQL Server does not accept, so callers must pass at least one code; a null list
                // fails at Count. Unlike the single-store overloads, no ORDER BY is added.
                string sqlQuery = string.Format("{0} WHERE (NOT (P.ATIVO in ('N','V'))) AND P.CODLOJA IN ({1}) AND V1.CODLOJA IN ({1})", this.script, lojasIn);

                List<PDVMobile.Models.Produto> retuList = new List<PDVMobile.Models.Produto>();
                retuList = this.Query<PDVMobile.Models.Produto>(sqlQuery).ToList();
                return await Task.FromResult(retuList);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<PDVMobile.Models.Produto>> GetListSearchAsync(string serach, int codigoLoja, int codigoRamo)
        {
            try
            {
                // ToInt32 comes from the Helpers extensions. A positive result adds an exact code
                // match further down: if it yields 123, product 123 is found as well as names and
                // barcodes starting with 123.
                int codigoProduto = serach.ToInt32();
                // Doubling single quotes keeps the term inside its SQL string literal, so D'AGUA
                // is written as D''AGUA. A null term becomes empty.
                string serachSql = (serach ?? string.Empty).Replace("'", "''");

                // The fixed filters end with AND, and the next line opens a parenthesis. All the
                // OR alternatives therefore form one group that must match in addition to the
                // store, codigoRamo and active filters.
                string where = string.Format(" WHERE P.CODLOJA = {0} AND V1.CODLOJA = {0} AND P.CODIGORAMO = {1} AND (NOT (P.ATIVO in ('N','V'))) AND ", codigoLoja, codigoRamo);

                where = string.Format( where + "(P.NOME LIKE '{0}%' ", serachSql);
                where += string.Format(" OR P.CBARRA LIKE '{0}%' ", serachSql);
                where += string.Format(" OR P.CBARRA2 LIKE '{0}%' ", serachSql);
                where += string.Format(" OR P.CBARRA3 LIKE '{0}%' ", serachSql);
                where += string.Format(" OR P.ALTERNATI LIKE '{0}%' ", serachSql);
                where += string.Format(" OR P.APLICACAO LIKE '{0}%' ", serachSql);
                where += string.Format(" OR P.ALTERNATI_ADICIONAIS LIKE '%{0}%' ", serachSql);

                // The code alternative is added only for a positive number, so a text term never
                // compares P.CODIGO. The other fields match by prefix, except
                // ALTERNATI_ADICIONAIS, whose pattern starts with % and so matches anywhere in the
                // text.
                if (codigoProduto > 0)
                {
                    where += string.Format(" OR P.CODIGO = {0}", codigoProduto);
                }

                where += string.Format(" OR P.ORIGINAL LIKE '{0}%') ", serachSql);

                where += " ORDER BY P.NOME";

                // The ORIGINAL alternative closes the parenthesis opened before NOME, and ORDER BY
                // must stay after it. Any filter appended after that point would land after ORDER
                // BY.
                string sqlQuery = this.script + where;

                List<PDVMobile.Models.Produto> list = new List<PDVMobile.Models.Produto>();
                list = this.Query<PDVMobile.Models.Produto>(sqlQuery).ToList();

                using (ProdLojasDao _dao = new ProdLojasDao())
                {
                    List<int> ids = new List<int>();
                    list.ForEach(r =>
                    {
                        ids.Add(r.codigo);
                    });

                    // Prices here are fetched by codigoRamo rather than by store, through
                    // GetPrecoForRamoAsync, and then matched to products by code as in the
                    // date-based listing.
                    List<PrecoProduto> listPreco = _dao.GetPrecoForRamoAsync(ids, codigoRamo).Result;

                    list.ForEach(r =>
                    {
                        r.listPrecoLojas = listPreco.Where(p => p.produtoCodigo == r.codigo).ToList();
                    });
                }

                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }


        /// <summary>
        /// Exact-match variant of the search. Every field is compared with =.
        /// </summary>
        public async Task<List<PDVMobile.Models.Produto>> GetListSearchEqualsAsync(string serach, int codigoLoja, int codigoRamo)
        {
            try
            {
                List<PDVMobile.Models.Produto> list = new List<PDVMobile.Models.Produto>();
                string serachSql = (serach ?? string.Empty).Replace("'", "''");
                // Placeholders {0} to {8} all receive the same escaped term, {9} the store and
                // {10} codigoRamo. The term must equal a whole field, not a prefix. The code is
                // cast to text and compared as a string, so "0123" does not match product 123.
                string sqlQuery = string.Format(this.script + @" WHERE P.CODLOJA = {9} AND V1.CODLOJA = {9} AND  P.CODIGORAMO = {10} AND (P.NOME ='{0}' OR CAST(P.CODIGO AS VARCHAR(20)) = '{1}' OR P.CBARRA = '{2}' OR P.CBARRA2 = '{3}' OR P.CBARRA3 = '{4}' OR P.ALTERNATI = '{5}' OR P.APLICACAO = '{6}' OR P.ALTERNATI_ADICIONAIS = '{7}' OR P.ORIGINAL = '{8}') AND (NOT (P.ATIVO in ('N','V'))) ORDER BY P.NOME", serachSql, serachSql, serachSql, serachSql, serachSql, serachSql, serachSql, serachSql, serachSql, codigoLoja, codigoRamo);

                list = this.Query<PDVMobile.Models.Produto>(sqlQuery).ToList();
                using (ProdLojasDao _dao = new ProdLojasDao())
                {
                    List<int> ids = new List<int>();
                    list.ForEach(r =>
                    {
                        ids.Add(r.codigo);
                    });

                    // Prices are attached the same way as in the prefix search, keyed by
                    // codigoRamo.
                    List<PrecoProduto> listPreco = _dao.GetPrecoForRamoAsync(ids, codigoRamo).Result;

                    list.ForEach(r =>
                    {
                        r.listPrecoLojas = listPreco.Where(p => p.produtoCodigo == r.codigo).ToList();
                    });
                }

                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public async Task<List<PDVMobile.Models.Produto>> GetListMaisVendidoPorClienteAsync(long codigoCliente, int codigoLoja, int codigoRamo)
        {
            try
            {
                // This local SELECT hides the shared script field. It joins the NVENDI2 sale
                // lines, so each product appears once per sale line before grouping. It joins
                // EMPRESA on P.CODLOJACADASTRO and V1 on code alone, leaving the store match to
                // the WHERE clause. It does not read urlImagem.
                string script = @"SELECT TOP 10 P.CODIGO, P.CODLOJA codigoLoja, P.NOME, I.CODCLIENTE codigoCliente, P.MARCA, P.GRUPO, P.SUBG subGrupo,
                        P.CDEPTO codigoDepartamento, P.CBARRA codigoBarra, P.CBARRA2 codigoBarra2, P.CBARRA3 codigoBarra3,
                        P.ORIGINAL, P.ALTERNATI alternativo, P.UNIDADE, P.EMBALAGEM,
                        P.PESO_LIQ pesoLiquido, P.PESO, P.VALIDIAS validadeDias, P.ATIVO, P.UNIDADE_COMPRA unidadeCompra, P.TIPOPRODUTO,
                        P.CODIGO_NCM codigoNcm, V1.DATA_ALTERACAO dataAlteracao, M.NOME nomeMarca,
                        G.NOME nomeGrupo, S.NOME nomeSubGrupo, D.NOME nomeDepartamento, P.CODIGORAMO, P.APLICACAO, P.ALTERNATI_ADICIONAIS, E.TOKEN_API_MOBILE tokenLoja,
                        P.FATOR_CAIXA_METROS fatorCaixaMetros 
                        FROM VPRODUTOS_APR P  
                        INNER JOIN MARCAS M WITH (NOLOCK) ON (P.MARCA = M.CODIGO)  
                        INNER JOIN CATEGPRODUTOS C ON (P.CODCATEGORIA = C.CODIGO)  
                        INNER JOIN VPRODUTOS V1 ON (P.CODIGO = V1.CODIGO)  
                        INNER JOIN EMPRESA E ON (P.CODLOJACADASTRO = E.CODIGO)
                        LEFT JOIN VIEW_RESERVA_PRODUTOS R ON (P.CODIGO = R.CODPRODUTO AND P.CODLOJA = R.CODLOJA AND R.O_V = '1') 
                        LEFT JOIN CADFOR F ON (F.CODIGO = P.FORNECEDOR)  
                        LEFT JOIN DEPTO D WITH(NOLOCK) ON D.CODIGO = P.CDEPTO
                        LEFT JOIN SUB_GRUPOS S WITH(NOLOCK) ON S.CODIGO = P.SUBG
                        LEFT JOIN GRUPOS G WITH(NOLOCK) ON G.CODIGO = P.GRUPO
                        INNER JOIN NVENDI2 I WITH(NOLOCK) ON P.CODIGO = I.CODPRODUTO ";

                // GROUP BY collapses repeated sale lines to one row per product. Its column list
                // must match every non-aggregated SELECT column, or SQL Server rejects the query.
                // TOP 10 applies after the ORDER BY, so the ten rows are the products on the most
                // sale lines of the client, ties by name.
                string sqlQuery = string.Format(script + @"WHERE P.CODLOJA = {0} AND V1.CODLOJA = {0} AND V1.CODLOJA={0} AND I.CODCLIENTE = {1} 
                        group by P.CODIGO, P.CODLOJA, P.NOME, I.CODCLIENTE, P.MARCA, P.GRUPO, P.SUBG, P.CDEPTO, P.CBARRA, P.CBARRA2, P.CBARRA3,
                        P.ORIGINAL, P.ALTERNATI, P.UNIDADE, P.EMBALAGEM, P.PESO_LIQ, P.PESO, P.VALIDIAS, P.ATIVO, P.UNIDADE_COMPRA, P.TIPOPRODUTO,
                        P.CODIGO_NCM, V1.DATA_ALTERACAO, M.NOME, G.NOME, S.NOME, D.NOME, P.CODIGORAMO, P.APLICACAO, P.ALTERNATI_ADICIONAIS, E.TOKEN_API_MOBILE,
                        P.FATOR_CAIXA_METROS
                        ORDER BY COUNT(*) DESC, P.NOME ", codigoLoja, codigoCliente);

                List<PDVMobile.Models.Produto> list = new List<PDVMobile.Models.Produto>();
                list = this.Query<PDVMobile.Models.Produto>(sqlQuery).ToList();

                using (ProdLojasDao _dao = new ProdLojasDao())
                {
                    List<int> ids = new List<int>();
                    list.ForEach(r =>
                    {
                        ids.Add(r.codigo);
                    });

                    // Prices for at most ten products come from one call keyed by codigoRamo.
                    List<PrecoProduto> listPreco = _dao.GetPrecoForRamoAsync(ids, codigoRamo).Result;

                    list.ForEach(r =>
                    {
                        r.listPrecoLojas = listPreco.Where(p => p.produtoCodigo == r.codigo).ToList();
                    });
                }

                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Same best-seller query as the overload above, but rows map to ProdutoMix and no prices
        /// are attached. The two overloads are told apart by argument count: two arguments reach
        /// this one, with the store first and the client second, the reverse of the other
        /// overload's order.
        /// </summary>
        public async Task<List<ProdutoMix>> GetListMaisVendidoPorClienteAsync(int codigoLoja, long codigoCliente)
        {
            try
            {
                string script = @"SELECT TOP 10 P.CODIGO, P.CODLOJA codigoLoja, P.NOME, I.CODCLIENTE codigoCliente, P.MARCA, P.GRUPO, P.SUBG subGrupo,
                        P.CDEPTO codigoDepartamento, P.CBARRA codigoBarra, P.CBARRA2 codigoBarra2, P.CBARRA3 codigoBarra3,
                        P.ORIGINAL, P.ALTERNATI alternativo, P.UNIDADE, P.EMBALAGEM,
                        P.PESO_LIQ pesoLiquido, P.PESO, P.VALIDIAS validadeDias, P.ATIVO, P.UNIDADE_COMPRA unidadeCompra, P.TIPOPRODUTO,
                        P.CODIGO_NCM codigoNcm, V1.DATA_ALTERACAO dataAlteracao, M.NOME nomeMarca,
                        G.NOME nomeGrupo, S.NOME nomeSubGrupo, D.NOME nomeDepartamento, P.CODIGORAMO, P.APLICACAO, P.ALTERNATI_ADICIONAIS, E.TOKEN_API_MOBILE tokenLoja,
                        P.FATOR_CAIXA_METROS fatorCaixaMetros 
                        FROM VPRODUTOS_APR P  
                        INNER JOIN MARCAS M WITH (NOLOCK) ON (P.MARCA = M.CODIGO)  
                        INNER JOIN CATEGPRODUTOS C ON (P.CODCATEGORIA = C.CODIGO)  
                        INNER JOIN VPRODUTOS V1 ON (P.CODIGO = V1.CODIGO)  
                        INNER JOIN EMPRESA E ON (P.CODLOJACADASTRO = E.CODIGO)
                        LEFT JOIN VIEW_RESERVA_PRODUTOS R ON (P.CODIGO = R.CODPRODUTO AND P.CODLOJA = R.CODLOJA AND R.O_V = '1') 
                        LEFT JOIN CADFOR F ON (F.CODIGO = P.FORNECEDOR)  
                        LEFT JOIN DEPTO D WITH(NOLOCK) ON D.CODIGO = P.CDEPTO
                        LEFT JOIN SUB_GRUPOS S WITH(NOLOCK) ON S.CODIGO = P.SUBG
                        LEFT JOIN GRUPOS G WITH(NOLOCK) ON G.CODIGO = P.GRUPO
                        INNER JOIN NVENDI2 I WITH(NOLOCK) ON P.CODIGO = I.CODPRODUTO ";

                // This text must stay in step with the overload above, including the GROUP BY list
                // that mirrors the selected columns.
                string sqlQuery = string.Format(script + @"WHERE P.CODLOJA = {0} AND V1.CODLOJA = {0} AND V1.CODLOJA={0} AND I.CODCLIENTE = {1} 
                        group by P.CODIGO, P.CODLOJA, P.NOME, I.CODCLIENTE, P.MARCA, P.GRUPO, P.SUBG, P.CDEPTO, P.CBARRA, P.CBARRA2, P.CBARRA3,
                        P.ORIGINAL, P.ALTERNATI, P.UNIDADE, P.EMBALAGEM, P.PESO_LIQ, P.PESO, P.VALIDIAS, P.ATIVO, P.UNIDADE_COMPRA, P.TIPOPRODUTO,
                        P.CODIGO_NCM, V1.DATA_ALTERACAO, M.NOME, G.NOME, S.NOME, D.NOME, P.CODIGORAMO, P.APLICACAO, P.ALTERNATI_ADICIONAIS, E.TOKEN_API_MOBILE,
                        P.FATOR_CAIXA_METROS
                        ORDER BY COUNT(*) DESC, P.NOME ", codigoLoja, codigoCliente);

                List<ProdutoMix> list = new List<ProdutoMix>();
                list = this.Query<ProdutoMix>(sqlQuery).ToList();

               
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public void Dispose()
        {
            // Only calls GC.SuppressFinalize; this method itself closes no connection or other
            // resource.
            GC.SuppressFinalize(this);
        }
    }
}
