/*
 * Loads the payment installments of one ERP sale from ORCPARC, each joined to PAGTO for the
 * payment form's name. The aliases match ParcelamentoPedido properties so that the Query mapper
 * inherited from ContextPdvErp can fill them.
 */
using ForcaDeVendas.Dominio.Attributes;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class ParcelamentoPedidoDao : ContextPdvErp, IDisposable
    {

        /// <summary>
        /// The inner join drops any installment whose FORMPAGTO has no matching PAGTO row.
        /// </summary>
        string script = @"SELECT O.TITULO codigoVenda, O.EMISSAO emissao,
                        O.PARCELA parcela,VENCIMENTO vencimento,
                        O.FORMPAGTO codigoFormaPagamento, P.NOME formaPagamentoNome,
                        O.VALOR valorTotal, O.TOTBRUT valorBruto
                        FROM ORCPARC O WITH (NOLOCK)
                        INNER JOIN PAGTO P WITH (NOLOCK) ON P.CODIGO = O.FORMPAGTO ";


        public ParcelamentoPedidoDao()
        {
        }

        public async Task<List<ParcelamentoPedido>> GetAsync(int codigoPedidoErp)
        {
            try
            {
                // For codigoPedidoErp 1520 the query ends "WHERE TITULO = 1520 ORDER BY PARCELA",
                // so installments come back in installment order.
                string sqlQuery = string.Format(script + " WHERE TITULO = {0} ORDER BY PARCELA", codigoPedidoErp);
                List<ParcelamentoPedido> dataSet = new List<ParcelamentoPedido>();
                dataSet = Query<ParcelamentoPedido>(sqlQuery).ToList();

                return await Task.FromResult(dataSet);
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
