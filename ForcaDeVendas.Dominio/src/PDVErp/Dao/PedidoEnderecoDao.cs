/*
 * Loads the address of one ERP sale from ORC_END, joined to NVENDA2 for the customer name and
 * CPF/CNPJ. The aliases must match PedidoEndereco properties for the inherited Query mapper.
 */
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class PedidoEnderecoDao : ContextPdvErp, IDisposable
    {
        string script = @"SELECT O.CODIGOVENDA codigoPedidoErp, N.NOMECLI nome, O.CIDADE cidade, O.CODIGO_CIDADE codigoCidade, N.CGCCPF cnpjCpf,
                            O.BAIRRO bairro,CEP cep, O.EMAIL email, O.ENDERECO endereco, O.ESTADO estado, O.INS_RG inscricaoRg,
                            O.JF pessoa_fj, O.NUMERO_END numeroEndereco, O.OBSERVACAO observacao, O.TELEFONE fone
                            FROM ORC_END O WITH (NOLOCK)
                            INNER JOIN NVENDA2 N WITH (NOLOCK) ON O.CODIGOVENDA = N.CODIGOVENDA ";

        public PedidoEnderecoDao()
        {
        }

        public async Task<PedidoEndereco> GetAsync(int codigoPedidoErp)
        {
            try
            {
                // The join and the filter use only CODIGOVENDA. When several rows match,
                // FirstOrDefault keeps the first one returned; when none match it gives null,
                // which PedidoDao.getInfors checks before stamping pedidoCodigo.
                string sqlQuery = string.Format(script + " WHERE O.CODIGOVENDA = {0}", codigoPedidoErp);
                PedidoEndereco dataSet = new PedidoEndereco();
                dataSet = Query<PedidoEndereco>(sqlQuery).FirstOrDefault();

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
