/*
 * Lists every installment item of every payment plan (PRAZOSITEM). Each item is joined to its
 * payment form (PAGTO) for name, type and release settings, and to EMPRESA for the store's mobile
 * API token. Both public methods run the same query synchronously through the inherited
 * Query<PrazosItem> and return the result in a completed task.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class PrazosItemDao : ContextPdvErp, IDisposable
    {
        public PrazosItemDao()
        {
        }

        /// <summary>
        /// Takes no filter and returns one row per item across all stores.
        /// </summary>
        public async Task<List<PrazosItem>> GetAllAsync()
        {
            try
            {
                // Inner joins drop items whose form has no PAGTO row or whose store has no EMPRESA
                // row. Ordering by PARCELA alone mixes stores and plans, so all first installments
                // come before all second installments.
                var sqlQuery = @"SELECT I.CODIGO codigPrazoItem, P.NOME formaPagamentoNome, I.CODIGOFORMA codigoFormaPagamento, 
                                    I.CODLOJA codigoLoja, I.DIAS dias, I.PARCELA parcela,  
                                    P.PERMITIR_DESCONTO_PROD permitirDescontoProd, P.TIPO tipo, P.COD_LIBERA codigoLiberar, P.DES_LIBERA descricaoLiberar,
                                    E.TOKEN_API_MOBILE tokenLoja
                                    FROM PRAZOSITEM I WITH(NOLOCK) 
                                    INNER JOIN PAGTO P WITH(NOLOCK) ON P.CODIGO = I.CODIGOFORMA 
                                    INNER JOIN EMPRESA E WITH (NOLOCK) ON E.CODIGO = I.CODLOJA
                                    ORDER BY I.PARCELA ASC";

                var listRet = Query<PrazosItem>(sqlQuery).ToList();
                return await Task.FromResult(listRet);
            }
            catch (Exception ex) { throw ex; }
        }

        public async Task<List<PrazosItem>> GetListAsync()
        {
            try
            {
                // The interpolated string has no placeholders, so this returns exactly what
                // GetAllAsync returns.
                var sqlQuery = $@"SELECT I.CODIGO codigPrazoItem, P.NOME formaPagamentoNome, I.CODIGOFORMA codigoFormaPagamento, 
                                                I.CODLOJA codigoLoja, I.DIAS dias, I.PARCELA parcela,  
                                                P.PERMITIR_DESCONTO_PROD permitirDescontoProd, P.TIPO tipo, P.COD_LIBERA codigoLiberar, P.DES_LIBERA descricaoLiberar,
                                                E.TOKEN_API_MOBILE tokenLoja
                                                FROM PRAZOSITEM I WITH(NOLOCK) 
                                                INNER JOIN PAGTO P WITH(NOLOCK) ON P.CODIGO = I.CODIGOFORMA 
                                                INNER JOIN EMPRESA E WITH (NOLOCK) ON E.CODIGO = I.CODLOJA
                                                ORDER BY I.PARCELA ASC";

                var listRet = Query<PrazosItem>(sqlQuery).ToList();
                return await Task.FromResult(listRet);

            }
            catch (Exception ex) { throw ex; }

        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
