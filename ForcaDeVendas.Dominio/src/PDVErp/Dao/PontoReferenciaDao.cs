/*
 * Looks up the reference point and note stored for one ERP order in PONTO_REFERENCIA through the
 * inherited Query<PontoReferencia>.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class PontoReferenciaDao : ContextPdvErp, IDisposable
    {
        /// <summary>
        /// Ends with a space so the WHERE clause added in GetAsync attaches to the FROM clause
        /// cleanly.
        /// </summary>
        private string script = "SELECT CODIGOVENDA pedidoCodigo, PONTOREF pontoReferencia, OBS obs \n                          FROM PONTO_REFERENCIA WITH (NOLOCK) ";

        public PontoReferenciaDao()
        {
        }

        public async Task<PontoReferencia> GetAsync(int codigoPedidoErp)
        {
            try
            {
                var sqlQuery = script + $@" WHERE CODIGOVENDA = {codigoPedidoErp}";
                PontoReferencia dataSet = new PontoReferencia();
                // FirstOrDefault replaces the object created above, so an order with no row yields
                // the type's default (null for a class) rather than an empty instance.
                dataSet = Query<PontoReferencia>(sqlQuery).FirstOrDefault();
                return await Task.FromResult(dataSet);
            }
            catch (Exception ex) { throw ex; }

        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
