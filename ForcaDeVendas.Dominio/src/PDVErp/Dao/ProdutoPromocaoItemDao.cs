/*
 * Reads the items of active promotions, joining each item to its promotion, product and store
 * through one shared SELECT, and each method appends filters on store, promotion or product name.
 * All five query methods then attach the owning promotion to each item by calling
 * ProdutoPromocaoDao.GetAsync once per item, inside a using block for that DAO.
 * ProdutoPromocaoDao.GetListAllAsync calls the promotion-code overload here to fill its item
 * lists; GetAsync loads no items, which ends that chain of calls. Errors are written to the
 * console and rethrown.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class ProdutoPromocaoItemDao : ContextPdvErp, IDisposable
    {
        /// <summary>
        /// The store join uses the item's CODLOJA, while ProdutoPromocaoDao joins on the
        /// promotion's CODLOJA, so tokenLoja here comes from the item's store. The ativo column
        /// comes from the promotion, so after the ATIVA filter every returned row carries 'S'.
        /// </summary>
        string script = @"SELECT I.CODIGO codigo, I.CODLOJA codigoLoja, I.CODIGO_PROMOCAO codigoPromocao, I.CODIGO_PRODUTO codigoProduto,  PP.NOME nomeProduto,
                        I.PRODUTO_MU produtoMu, I.PRODUTO_MU_SEQUENCIA produtoMuSequencia, I.PODE_VENDER podeVender, I.DESATIVADO_MANUALMENTE desativadoManualmente,
                        QUANTIDADE_PROMOCIONAL quantidadePromocional,PRECO_PROMOCIONAL precoPromocional, I.CUSTO_COMPRA custoCompra, I.CUSTO_VENDA custoVenda,
                        I.PCO_COMPRA precoCompra, I.PCO_VENDA precoVenda, I.PRECO_LIQUIDO precoLiquido, I.PCO_REMAR precoRemar, I.PCO_02 preco02, I.PCO_03 preco03,
                        I.PCO_04 preco04, I.PCO_AVENDA precoAvenda, I.PCO_AREMAR precoAremar, I.PCO_COMPOSTO precoComposto, I.DATA_ULTIMA_COMPRA dataUltimaCompra,
                        I.DATA_ULTIMA_VENDA dataUltimaVenda, I.DATA_ULTIMA_REMARCACAO dataUltimaRemarcacao, I.ESTOQUE_ATUAL estoqueAtual, I.USUARIO_CAD usuarioCadastro,
                        I.DATA_CAD dataCadastro, I.HORA_CAD horaCadastro, I.USUARIO_ALT usuarioAlteracao, I.HORA_ALT horaAlteracao, P.ATIVA ativo, E.TOKEN_API_MOBILE tokenLoja
                        FROM PROMO_PROMOCAO_ITEM I WITH(NOLOCK)  
                        INNER JOIN PROMO_PROMOCAO P WITH(NOLOCK) ON P.CODIGO = I.CODIGO_PROMOCAO
                        INNER JOIN PRODUTOS PP WITH(NOLOCK) ON PP.CODIGO = I.CODIGO_PRODUTO
                        INNER JOIN EMPRESA E WITH(NOLOCK) ON E.CODIGO = I.CODLOJA ";

        public ProdutoPromocaoItemDao()
        { }

        public async Task<List<ProdutoPromocaoItem>> GetListAllAsync()
        {
            try
            {
                // Returns every item of every active promotion across all stores.
                string sqlQuery = string.Format($@"{script} WHERE (P.ATIVA = 'S') ");
                List<ProdutoPromocaoItem> retuList = new List<ProdutoPromocaoItem>();
                retuList = Query<ProdutoPromocaoItem>(sqlQuery).ToList();
                using (ProdutoPromocaoDao itemDao = new ProdutoPromocaoDao())
                {
                    foreach (var item in retuList)
                    {
                        // One GetAsync call runs per item, so ten items of the same promotion run
                        // ten identical lookups. GetAsync has no await, so .Result returns an
                        // already finished value.
                        item.promocao = itemDao.GetAsync(item.codigoPromocao).Result;
                    }
                }
                return retuList;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw ex;
            }
        }

        public async Task<List<ProdutoPromocaoItem>> GetListAllForLojaAsync(int codigoLoja, int codigoPromocao)
        {
            try
            {
                // Filters on the item's store code, not the promotion's, and on the owning
                // promotion.
                string sqlQuery = string.Format($@"{script} WHERE (P.ATIVA = 'S') AND I.CODLOJA={codigoLoja} AND I.CODIGO_PROMOCAO={codigoPromocao}");
                List<ProdutoPromocaoItem> retuList = new List<ProdutoPromocaoItem>();
                retuList = Query<ProdutoPromocaoItem>(sqlQuery).ToList();
                using (ProdutoPromocaoDao itemDao = new ProdutoPromocaoDao())
                {
                    foreach (var item in retuList)
                    {
                        item.promocao = itemDao.GetAsync(item.codigoPromocao).Result;
                    }
                }
                return retuList;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Same as the two-argument overload but without the promotion filter, so items from every
        /// active promotion of the store are returned.
        /// </summary>
        public async Task<List<ProdutoPromocaoItem>> GetListAllForLojaAsync(int codigoLoja)
        {
            try
            {
                string sqlQuery = string.Format($@"{script} WHERE (P.ATIVA = 'S') AND I.CODLOJA={codigoLoja}");
                List<ProdutoPromocaoItem> retuList = new List<ProdutoPromocaoItem>();
                retuList = Query<ProdutoPromocaoItem>(sqlQuery).ToList();
                using (ProdutoPromocaoDao itemDao = new ProdutoPromocaoDao())
                {
                    foreach (var item in retuList)
                    {
                        item.promocao = itemDao.GetAsync(item.codigoPromocao).Result;
                    }
                }
                return retuList;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw ex;
            }
        }

        public async Task<List<ProdutoPromocaoItem>> GetListSearchAsync(int codigoLoja, int codigoPromocao, string valor)
        {
            try
            {
                // Quotes are doubled as in the promotion search, and a null valor gives '%%'. Here
                // the match is on the product name PP.NOME, while ProdutoPromocaoDao searches the
                // promotion name.
                string sqlQuery = string.Format("{0} WHERE (P.ATIVA = 'S') AND I.CODLOJA={1}  AND I.CODIGO_PROMOCAO={2} AND  PP.NOME LIKE '%{3}%'", script, codigoLoja, codigoPromocao, valor?.Replace("'", "''"));
                List<ProdutoPromocaoItem> retuList = new List<ProdutoPromocaoItem>();
                retuList = Query<ProdutoPromocaoItem>(sqlQuery).ToList();
                using (ProdutoPromocaoDao itemDao = new ProdutoPromocaoDao())
                {
                    foreach (var item in retuList)
                    {
                        item.promocao = itemDao.GetAsync(item.codigoPromocao).Result;
                    }
                }
                return retuList;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Called by ProdutoPromocaoDao.GetListAllAsync. Because of the ATIVA filter, an inactive
        /// or unknown promotion yields an empty list, not null.
        /// </summary>
        public async Task<List<ProdutoPromocaoItem>> GetListAllAsync(int codigoPromocao)
        {
            try
            {
                string sqlQuery = string.Format($@"{script} WHERE (P.ATIVA = 'S') AND I.CODIGO_PROMOCAO={codigoPromocao} ");
                List<ProdutoPromocaoItem> retuList = new List<ProdutoPromocaoItem>();
                retuList = Query<ProdutoPromocaoItem>(sqlQuery).ToList();
                using (ProdutoPromocaoDao itemDao = new ProdutoPromocaoDao())
                {
                    foreach (var item in retuList)
                    {
                        // All items here share the same codigoPromocao, so the same promotion is
                        // fetched again for each item.
                        item.promocao = itemDao.GetAsync(item.codigoPromocao).Result;
                    }
                }
                return retuList;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Only suppresses finalization; nothing is released, and the using blocks holding this DAO
        /// rely on nothing more.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

    }
}
