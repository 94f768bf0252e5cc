/*
 * Loads the item lines of one ERP sale from NVENDI2 and works out the money amount of each line's
 * discount or surcharge. The script selects the columns under ItensPedido property names, and
 * GetAsync filters it by sale number. The loop after the query then fills valorDesconto and
 * valorAcrescimo from the list-price total and the charged total.
 */
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVErp.Models;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class ItensPedidoDao : ContextPdvErp, IDisposable
    {
        /// <summary>
        /// valorTotalOriginal is computed in SQL as list unit price times quantity, which makes it
        /// the line total before any discount or surcharge. CODVENDEDOR is read twice, to fill both
        /// codigoVendedor and numeroUsuario.
        /// </summary>
        private string script = @"SELECT NUMVENDA codigoPedidoErp, CODPRODUTO codigoProduto, O_V orcamentoVenda, 
                        QUANTIDADE quantidade, NVTOTAL valorTotal,VALORORIGINAL valorUnitario, 
                        (VALORORIGINAL*QUANTIDADE) valorTotalOriginal,
                        MU_ITEM item,UNITARIO1 valorUnitarioLiquido,DESCRICAO produtoNome,DATA data,
                        CODCLIENTE codigoCliente,CODVENDEDOR codigoVendedor, CODVENDEDOR numeroUsuario, ITEM item,MU_UNIDADE unidade,
                        MU_QTE_MENORUN quantidade,NPDESC desconto,NPACRE acrescimo,
                        VALOR_TRIB_APROXIMADO ValorTributoAproximado, VALOR_TRIB_APROXIMADO_UF ValorTributoAproximadoUf, 
                        VALOR_TRIB_APROXIMADO_MU ValorTributoAproximadoMu, ECF_VALORITEMTOTAL EcfValorItemTotal
                        FROM NVENDI2 WITH (NOLOCK) ";
        public ItensPedidoDao()
        {
        }
        public async Task<List<ItensPedido>> GetAsync(int codigoPedidoErp)
        {
            try
            {
                // Lines come back in MU_ITEM order, and a sale with no lines gives an empty list.
                string sqlQuery = $"{script} WHERE NUMVENDA = {codigoPedidoErp} ORDER BY MU_ITEM";
                List<ItensPedido> dataSet = new List<ItensPedido>();

                dataSet = Query<ItensPedido>(sqlQuery).ToList();

                if (dataSet != null)
                {
                    dataSet.ForEach(r =>
                    {
                        // desconto only switches this calculation on; the amount is the difference
                        // between the two totals. VALORORIGINAL 10, quantity 3 and NVTOTAL 27 give
                        // 30 minus 27, a discount of 3.00.
                        if (r.desconto>0)
                        {
                            r.valorDesconto = Math.Round(Converters.TODouble(r.valorTotalOriginal) - Converters.TODouble(r.valorTotal), 2);
                        }
                        if (r.acrescimo>0)
                        {
                            // With the same original total of 30 and an NVTOTAL of 33, the
                            // surcharge is 3.00. A line with both desconto and acrescimo above
                            // zero gets both values. Math.Round uses banker's rounding here, so
                            // 0.125 becomes 0.12.
                            r.valorAcrescimo = Math.Round(Converters.TODouble(r.valorTotal) - Converters.TODouble(r.valorTotalOriginal), 2);
                        }
                    });
                }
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
