/*
 * Reads per-item measurement rows from NVENDI2_INFO_PISOS and maps them onto PedidoInforPisos
 * through the inherited Query. Each row holds length, width, loss percentage, metres, box quantity
 * and box factor. GetAsync returns the rows of one sale, while GetListAsync returns the whole
 * table.
 */
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class PedidoInforPisosDao : ContextPdvErp, IDisposable
    {

        /// <summary>
        /// CODIGOVENDA is aliased to pedidoCodigo, so that field first holds the ERP sale code;
        /// PedidoDao.getInfors replaces it with the order's local codigo after loading.
        /// </summary>
        string sqlTable = @"SELECT CODIGOVENDA pedidoCodigo,CODLOJA codigoLoja
                            ,CODIGOPRODUTO codigoProduto
                            ,ITEM item,VL_COMPRIMENTO valorComprimento
                            ,VL_LARGURA valorLargura,PER_PERDA perPerda
                            ,VL_METROS valorMetros,QTD_CAIXAS quantidadeCaixa
                            ,FATOR_CAIXA fatorCaixa,QTD_METROS quantidadeMetros
                            FROM NVENDI2_INFO_PISOS WITH (NOLOCK)";

        public PedidoInforPisosDao()
        {

        }

        public async Task<List<PedidoInforPisos>> GetAsync(int codigoPedidoErp)
        {
            try
            {
                // For sale 1520 this appends "WHERE CODIGOVENDA = 1520 ORDER BY ITEM", returning
                // that sale's rows in item order.
                string sqlQuery = string.Format(sqlTable + " WHERE CODIGOVENDA = {0} ORDER BY ITEM", codigoPedidoErp);
                List<PedidoInforPisos> dataSet = new List<PedidoInforPisos>();
                dataSet = Query<PedidoInforPisos>(sqlQuery).ToList();

                return await Task.FromResult(dataSet);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public async Task<List<PedidoInforPisos>> GetListAsync()
        {
            try
            {
                List<PedidoInforPisos> list = new List<PedidoInforPisos>();

                // There is no filter, and ordering by ITEM alone interleaves rows of different
                // sales that share an item number.
                list = Query<PedidoInforPisos>(string.Format("{0} ORDER BY ITEM", sqlTable)).ToList();

                return await Task.FromResult(list);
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
