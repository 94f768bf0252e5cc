/*
 * Reads product prices and stock per store from the ERP database by appending WHERE clauses to one
 * shared SELECT, then running it synchronously through the inherited Query<PrecoProduto>. The
 * shared text joins each store-product row to the product, the store's parameters and the company.
 * Callers therefore get prices, stock, limits and the store's mobile API token in one row. The
 * methods differ only in their filter: one product, a product list by branch or by store, whole
 * stores, active or externally sold products, a code floor, or a change date.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class ProdLojasDao : ContextPdvErp, IDisposable
    {
        /// <summary>
        /// EST_ATUAL below zero is reported as 0, so -3 becomes 0. descontoMaximo uses the
        /// product's VPER_DPE when positive and otherwise the store's DESCMAXIMO: VPER_DPE 5 gives
        /// 5, and VPER_DPE 0 with DESCMAXIMO 10 gives 10. Inner joins drop rows with no PRODUTOS,
        /// PARAMETROS or EMPRESA match, and the trailing space lets callers append WHERE directly.
        /// </summary>
        private string script = @"SELECT DISTINCT P.NOME produtoNome, PL.CODIGO produtoCodigo, PL.CODLOJA codigoLoja, E.TOKEN_API_MOBILE tokenLoja, CASE WHEN PL.EST_ATUAL < 0 THEN 0 ELSE PL.EST_ATUAL END AS estoque_atual,
                         PL.VPER_DPE vperDpe, P.TIPOPRODUTO tipoProduto, PL.ALFISCAL alFiscal,
                         PL.EST_MINIM estoque_minimo, PL.PCO_VENDA precoVenda, PL.PCO_COMPRA precoCompra, PL.PCO_LIQ precoLiquido, PL.PRECO_LIQUIDO precoLiquido2,
                         PL.PCO_REMAR precoRemarcacao, PL.PCO_02 preco02, PL.PCO_03 preco03, PL.PCO_04 preco04, PL.PCO_COMPOSTO precoComposto, PL.PCO_PROMOCAO precoPromocao,
                         PL.PCO_AVENDA precoAvenda, PL.PCO_AREMAR precoAremar, PARAMETROS.ACREMAXIMO acrescimoMaximo, PARAMETROS.PARAM13 venda_fracionada, PL.F_TIPOPROMOCIONAL tipoPromocional, PL.VEND_EXT venda_externa,
                         PL.EST_ANTER estoque_anter, PL.EST_DEPOSITO estoque_deposito, PL.DAT_INI dataAlteracao, PL.EST_ENTRA estoque_entra,
                         PL.EST_RESERVA estoque_reserva, PL.EST_LOJA estoque_loja, PL.EST_SAIDA estoque_saida, PL.FORNECEDOR fornecedor, PL.PER_DESC_AUTOMATICO per_desc_automatico,
                         PL.QTD_MINIMA_ATACADO qtd_minima_atacado, PL.QTD_PARCELAS qtd_parcelas, E.CODIGORAMO codigoRamo, E.NOMEABREVIADO nomeLoja, P.UNIDADE, PL.PCO_DIFERIDO precoDiferido, PL.DIFERIDO diferido,
                         CASE WHEN PL.VPER_DPE <= 0 THEN PARAMETROS.DESCMAXIMO ELSE PL.VPER_DPE END AS descontoMaximo
                         FROM PRODLOJAS AS PL WITH(NOLOCK)
                         INNER JOIN PRODUTOS AS P WITH(NOLOCK) ON PL.CODIGO = P.CODIGO
                         INNER JOIN PARAMETROS WITH(NOLOCK) ON PARAMETROS.CODLOJA = PL.CODLOJA
                         INNER JOIN EMPRESA E WITH(NOLOCK) ON E.CODIGO = PL.CODLOJA ";

        public ProdLojasDao()
        {
        }

        /// <summary>
        /// Returns the first row for product id in store codigoLoja, or the type's default when
        /// there is none. There is no await, so the work finishes before the method returns.
        /// </summary>
        public async Task<PrecoProduto> GetAsync(double codigoLoja, double id)
        {
            try
            {
                var sqlQuery = $@"{script} WHERE(PL.CODLOJA={codigoLoja}) AND(P.CODIGO={id})";

                PrecoProduto result = new PrecoProduto();

                result = Query<PrecoProduto>(sqlQuery).FirstOrDefault();

                return result;
            }

            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw ex;
            }

        }

        /// <summary>
        /// Returns prices for the given product codes across the stores of branch codigoRamo.
        /// </summary>
        public async Task<List<PrecoProduto>> GetPrecoForRamoAsync(List<int> codigoProdutoList, int codigoRamo)
        {
            try
            {
                var sqlIds = String.Empty;

                // An empty list returns at once, because it would otherwise build IN (), which SQL
                // Server rejects.
                if (codigoProdutoList.Count == 0)
                {
                    return new List<PrecoProduto>();
                }


                // Joins the codes with commas and no spaces: [10, 20, 30] becomes 10,20,30.
                for (int i = 0; i < codigoProdutoList.Count; i++)
                {
                    if (i == 0)
                    {
                        sqlIds = $@"{codigoProdutoList[i]}";
                    }
                    else
                    {
                        sqlIds = $@"{sqlIds},{codigoProdutoList[i]}";
                    }
                }


                // Filters by the company's branch, so a product yields one row for each store of
                // that branch that carries it.
                var sqlQuery = $@"{script} WHERE E.CODIGORAMO={codigoRamo} AND P.CODIGO IN ({sqlIds})";

                List<PrecoProduto> precoLojas = new List<PrecoProduto>();

                precoLojas = Query<PrecoProduto>(sqlQuery).ToList();

                return await Task.FromResult(precoLojas);
            }

            catch (Exception ex)
            {
                throw ex;
            }

        }

        public async Task<List<PrecoProduto>> GetPrecoForCodigoProdutoAsync(List<int> codigoProdutoList, int codigoLoja)
        {
            try
            {
                var sqlIds = String.Empty;

                if (codigoProdutoList.Count == 0)
                {
                    return new List<PrecoProduto>();
                }


                for (int i = 0; i < codigoProdutoList.Count; i++)
                {
                    if (i == 0)
                    {
                        sqlIds = $@"{codigoProdutoList[i]}";
                    }
                    else
                    {
                        sqlIds = $@"{sqlIds},{codigoProdutoList[i]}";
                    }
                }


                // Unlike GetPrecoForRamoAsync, this restricts the rows to one store instead of a
                // branch.
                var sqlQuery = $@"{script} WHERE PL.CODLOJA={codigoLoja} AND P.CODIGO IN ({sqlIds})";

                List<PrecoProduto> precoLojas = new List<PrecoProduto>();

                precoLojas = Query<PrecoProduto>(sqlQuery).ToList();

                return await Task.FromResult(precoLojas);
            }

            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Returns every product of the store, inactive ones included, in no set order.
        /// </summary>
        public async Task<List<PrecoProduto>> GetListAsync(int codigoLoja)
        {
            try
            {
                var sqlQuery = $@"{script} WHERE (PL.CODLOJA={codigoLoja})";

                List<PrecoProduto> resultList = new List<PrecoProduto>();

                resultList = Query<PrecoProduto>(sqlQuery).ToList();

                return resultList;
            }

            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw ex;
            }

        }
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public async Task<List<PrecoProduto>> GetListAllAsync(List<int> codigoLojaList)
        {
            try
            {

                var lojasIn = String.Empty;

                // Builds the comma-separated store list for the IN clause from codigoLojaList, in
                // list order.
                for (int i = 0; i < codigoLojaList.Count; i++)
                {
                    if (i == 0)
                        lojasIn = $"'{codigoLojaList[i]}'";
                    else
                        lojasIn = $"{lojasIn},{codigoLojaList[i]}";
                }

                // NOT (ATIVO IN ('N','V')) drops products marked N or V. It also drops those with
                // NULL ATIVO, because the test is then unknown rather than true.
                var sqlQuery = $@"{script} WHERE (NOT (P.ATIVO in ('N','V'))) AND PL.CODLOJA IN ({lojasIn})";

                List<PrecoProduto> retuList = new List<PrecoProduto>();

                retuList = Query<PrecoProduto>(sqlQuery).ToList();

                return retuList;
            }

            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Applies the same active-product filter across all stores, with no ordering.
        /// </summary>
        public async Task<List<PrecoProduto>> GetListAllAsync()
        {
            try
            {
                var sqlQuery = $@"{script} WHERE (NOT (P.ATIVO in ('N','V')))";

                List<PrecoProduto> retuList = new List<PrecoProduto>();

                retuList = Query<PrecoProduto>(sqlQuery).ToList();

                return retuList;
            }

            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Returns the active products of one store, sorted ascending by product code.
        /// </summary>
        public async Task<List<PrecoProduto>> GetListAllAsync(int codigoLoja)
        {
            try
            {
                var sqlQuery = $@"{script} WHERE (NOT (P.ATIVO in ('N','V'))) AND (PL.CODLOJA={codigoLoja}) ORDER BY PL.CODIGO ASC";

                List<PrecoProduto> resultList = new List<PrecoProduto>();

                resultList = Query<PrecoProduto>(sqlQuery).ToList();

                return resultList;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public async Task<List<PrecoProduto>> GetListForVendaExternaAllAsync(int codigoLoja)
        {
            try
            {
                // Adds VEND_EXT = 'S' to the active, single-store filter, keeping only products
                // flagged for external sale.
                var sqlQuery = $@"{script} WHERE (NOT (P.ATIVO in ('N','V'))) AND PL.VEND_EXT = 'S' AND (PL.CODLOJA={codigoLoja}) ORDER BY PL.CODIGO ASC";

                List<PrecoProduto> resultList = new List<PrecoProduto>();

                resultList = Query<PrecoProduto>(sqlQuery).ToList();

                return resultList;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public async Task<List<PrecoProduto>> GetListAllAsync(int codigoMax, int codigoLoja)
        {       

            try
            {
                // Returns the store's products whose code is at least codigoMax, in ascending
                // order; codigoMax 500 gives PL.CODIGO >= '500'. There is no ATIVO filter, so
                // inactive products are included.
                var sqlQuery = $@"{script} WHERE PL.CODLOJA = {codigoLoja} AND PL.CODIGO >= '{codigoMax}' ORDER BY PL.CODIGO ASC";

                List<PrecoProduto> retuList = new List<PrecoProduto>();

                retuList = Query<PrecoProduto>(sqlQuery).ToList();

                return retuList;
            }

            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw ex;
            }
        }

        public async Task<List<PrecoProduto>> GetListAllAsync(DateTime? dateTime, int codigoLoja)
        {
            try
            {


                // Only the calendar day is kept and the time is dropped, so rows changed earlier
                // on that same day still match.
                string valor = (!dateTime.HasValue) ? String.Empty : Convert.ToDateTime(dateTime).ToString("yyyy-MM-dd");

                // A row matches when either its remark date or its sale date falls on or after
                // that day.
                var sqlQuery = $@"{script} WHERE PL.CODLOJA = {codigoLoja} AND (PL.DAT_REMAR >= '{valor}' OR PL.DAT_VENDA >= '{valor}') ORDER BY PL.CODIGO ASC"; 

                List<PrecoProduto> retuList = new List<PrecoProduto>();

                retuList = Query<PrecoProduto>(sqlQuery).ToList();

                return retuList;
            }

            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw ex;
            }
        }
    }
}
