/*
 * Reads payment plans (PRAZOS) and their payment forms from the ERP database with raw SQL run
 * through the inherited Query<PlanoPagamento>. GetForClienteAsync narrows the plans to one store
 * and to the forms linked to one client. GetListAllAsync returns the plans of every store, each
 * tagged with that store's mobile API token. Both methods keep only the first-installment row of
 * each plan and form, and turn the text flags for fixed days and down payment into 0 or 1. Both
 * return an already completed task because the query itself runs synchronously.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    /// <summary>
    /// Gets Query&lt;T&gt; from its base ContextPdvErp rather than holding a separate context
    /// field.
    /// </summary>
    public class PlanoPagamentoDao : ContextPdvErp, IDisposable
    {
        public PlanoPagamentoDao()
        {
        }

        /// <summary>
        /// Returns the plans of store codigoLoja whose payment form is registered for client
        /// codigoCliente in CLPROGPG, or an empty list when none match.
        /// </summary>
        public async Task<List<PlanoPagamento>> GetForClienteAsync(int codigoLoja, int codigoCliente)
        {
            try
            {
                // Both codes are formatted straight into the text. PARCELA = 1 keeps one item row
                // per plan and form, and CODIGOFORMA <> 0 drops items with form zero. DISTINCT
                // collapses the repeats the CLPROGPG join adds when the client has the same form
                // more than once. The CASE blocks map 'N'/'n' and 'Nao'/'nao' to 0 and 'S'/'s' and
                // 'Sim'/'sim' to 1, so 's' yields 1; any value that matches no WHEN is returned as
                // stored.
                var sqlQuery = $@"SELECT DISTINCT PRAZOSITEM.CODIGOFORMA codigo, PRAZOS.CODIGO codigoPrazo, 
                                                PRAZOS.CODLOJA codigoLoja, PRAZOS.NOME nome, PRAZOS.QTEPARCELAS quantidadeParcela, 
                                                PRAZOS.VEND_EXT vendaExterna, PRAZOS.JUROS juros,
                                                CASE
	                                                WHEN PRAZOS.DIASFIXOS_PRAZO = 'N' THEN 0
	                                                WHEN PRAZOS.DIASFIXOS_PRAZO = 'n' THEN 0
	                                                WHEN PRAZOS.DIASFIXOS_PRAZO = 'S' THEN 1
	                                                WHEN PRAZOS.DIASFIXOS_PRAZO = 's' THEN 1
                                                ELSE PRAZOS.DIASFIXOS_PRAZO
                                                END AS diasFixosPrazo,
                                                CASE
	                                                WHEN PRAZOS.ENTRADA = 'Nao' THEN 0
	                                                WHEN PRAZOS.ENTRADA = 'nao' THEN 0
	                                                WHEN PRAZOS.ENTRADA = 'Sim' THEN 1
	                                                WHEN PRAZOS.ENTRADA = 'sim' THEN 1
                                                ELSE PRAZOS.ENTRADA
                                                END AS entrada,
                                                PRAZOS.TIPO_CALCULO tipoCalculo, PRAZOS.TIPO_OPER_ENTRADA tipoOperEntrada, PRAZOS.DESCONTO_PERC descontoPercentual 
                                                FROM PRAZOS WITH(NOLOCK) 
                                                INNER JOIN PRAZOSITEM WITH(NOLOCK) ON PRAZOS.CODIGO = PRAZOSITEM.CODIGO 
                                                INNER JOIN CLPROGPG WITH(NOLOCK) ON CLPROGPG.CODFORMA = PRAZOSITEM.CODIGOFORMA 
                                                WHERE 
                                                (PRAZOSITEM.PARCELA = 1) AND (PRAZOSITEM.CODIGOFORMA <> 0) AND (CLPROGPG.CODIGO = {codigoCliente}) AND (PRAZOS.CODLOJA = {codigoLoja})";

                var listRet = Query<PlanoPagamento>(sqlQuery).ToList();
                // The list is already built here; Task.FromResult only wraps it, so the caller's
                // await does not wait on the database.
                return await Task.FromResult(listRet);
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Same columns and flag mapping as GetForClienteAsync, but for all stores and with no
        /// client filter. The EMPRESA join adds tokenLoja and drops plans whose CODLOJA has no
        /// company row.
        /// </summary>
        public async Task<List<PlanoPagamento>> GetListAllAsync()
        {
            try
            {
                var sqlQuery = @"SELECT DISTINCT PRAZOSITEM.CODIGOFORMA codigo, PRAZOS.CODIGO codigoPrazo,  
                                    PRAZOS.CODLOJA codigoLoja, PRAZOS.NOME nome, PRAZOS.QTEPARCELAS quantidadeParcela,  
                                    PRAZOS.VEND_EXT vendaExterna, PRAZOS.JUROS juros,
                                    CASE
	                                    WHEN PRAZOS.DIASFIXOS_PRAZO = 'N' THEN 0
	                                    WHEN PRAZOS.DIASFIXOS_PRAZO = 'n' THEN 0
	                                    WHEN PRAZOS.DIASFIXOS_PRAZO = 'S' THEN 1
	                                    WHEN PRAZOS.DIASFIXOS_PRAZO = 's' THEN 1
                                    ELSE PRAZOS.DIASFIXOS_PRAZO
                                    END AS diasFixosPrazo,
                                    CASE
	                                    WHEN PRAZOS.ENTRADA = 'Nao' THEN 0
	                                    WHEN PRAZOS.ENTRADA = 'nao' THEN 0
	                                    WHEN PRAZOS.ENTRADA = 'Sim' THEN 1
	                                    WHEN PRAZOS.ENTRADA = 'sim' THEN 1
                                    ELSE PRAZOS.ENTRADA
                                    END AS entrada, 
                                    PRAZOS.TIPO_CALCULO tipoCalculo, PRAZOS.TIPO_OPER_ENTRADA tipoOperEntrada, PRAZOS.DESCONTO_PERC descontoPercentual,
                                    E.TOKEN_API_MOBILE tokenLoja  
                                    FROM PRAZOS WITH(NOLOCK)  
                                    INNER JOIN PRAZOSITEM WITH(NOLOCK) ON PRAZOS.CODIGO = PRAZOSITEM.CODIGO  
                                    INNER JOIN EMPRESA E WITH (NOLOCK) ON E.CODIGO = PRAZOS.CODLOJA
                                    WHERE  
                                    (PRAZOSITEM.PARCELA = 1) AND (PRAZOSITEM.CODIGOFORMA <> 0)";

                var listRet = Query<PlanoPagamento>(sqlQuery).ToList();
                return await Task.FromResult(listRet);
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Only suppresses finalization of this instance.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
