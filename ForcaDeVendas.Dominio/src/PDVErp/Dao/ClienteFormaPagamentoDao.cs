/*
 * Lists every client payment row from CLPROGPG joined to PAGTO on CODFORMA, and through that
 * payment's CODLOJA to EMPRESA, so each result carries the store's tokenLoja. The query has no
 * filter, and sorting by nome happens in memory after all rows are loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    using PDVMobile.Models;
    public class ClienteFormaPagamentoDao : ContextPdvErp, IDisposable
    {
        public async Task<List<ClienteFormaPagamento>> GetListAsync()
        {
            try
            {
                string sqlQuery = @"SELECT CL.CODIGO codigoCliente, CODFORMA codigoForma, NOMEFORMA nome, E.TOKEN_API_MOBILE tokenLoja 
                                    FROM CLPROGPG CL
                                    INNER JOIN PAGTO P WITH (NOLOCK) ON P.CODIGO = CL.CODFORMA
                                    INNER JOIN EMPRESA E WITH (NOLOCK) ON E.CODIGO = P.CODLOJA";
                List<ClienteFormaPagamento> list = Query<ClienteFormaPagamento>(sqlQuery).ToList();
                // OrderBy uses the default string comparer, so rows with a null nome come first.
                return await Task.FromResult(list.OrderBy(r => r.nome).ToList());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region IDisposable Support
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
