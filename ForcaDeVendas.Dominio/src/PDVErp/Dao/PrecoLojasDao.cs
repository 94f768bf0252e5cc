/*
 * Creates a ContextPdvErp when constructed and holds a SELECT over VIEW_ESTPRODUTOLOJA; Dispose
 * only suppresses finalization.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class PrecoLojasDao : IDisposable
    {
        private readonly ContextPdvErp context;
        /// <summary>
        /// For each product and store in the view, reads the sale, remark, 02 to 04, composite and
        /// promotion prices together with current, store and deposit stock, with no filter.
        /// </summary>
        private string script = @"SELECT CODIGO produtoCodigo, CODLOJA codigoLoja, NOMELOJA nomeLoja, CODIGORAMO codigoRamo, UNIDADE,
                        PCO_VENDA precoVenda, EST_ATUAL estoque_atual, EST_LOJA estoque_loja, EST_DEPOSITO estoque_deposito,
                        PCO_REMAR precoRemarcacao, PCO_02 preco02, PCO_03 preco03, PCO_04 preco04, PCO_COMPOSTO precoComposto, PCO_PROMOCAO precoPromocao, 
                        PCO_AREMAR precoAremar, PCO_COMPOSTO precoComposto
                        FROM VIEW_ESTPRODUTOLOJA WITH(NOLOCK)";

        public PrecoLojasDao()
        {
            context = new ContextPdvErp();
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
