/*
 * Reads promotions from the ERP database through one shared SELECT that joins each promotion to
 * its type and its store, and each method appends its own WHERE filter. The full listing also
 * fills every promotion's item list through a ProdutoPromocaoItemDao. That DAO in turn looks each
 * promotion up again through GetAsync here, but GetAsync loads no items, so the two classes do not
 * call each other without end. Every method writes the exception message to the console and
 * rethrows it.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class ProdutoPromocaoDao : ContextPdvErp, IDisposable
    {
        /// <summary>
        /// Base query shared by all reads, ending in a space so the WHERE filters can be appended.
        /// Its column aliases are the lower-camel names read back from the results, such as codigo.
        /// </summary>
        string script = @"SELECT P.CODIGO codigo, P.CODLOJA codigoLoja, P.CODIGO_TIPO codigoTipo, PT.NOME tipoNome, PT.DESCRICAO tipoDescricao, P.NOME nome, P.DESCRICAO descricao,
                        P.ATIVA ativo, P.DATA_INICIO dataInicio, P.HORA_INICIO horaInicio, P.USUARIO_INICIO usuarioIncio,
                        P.DATA_TERMINO dataFim, P.HORA_TERMINO horaFim, P.HORA_CAD horaCadastro, P.USUARIO_ALT usuarioAlteracao, P.DATA_ALT dataAlteracao, P.HORA_ALT horaAlteracao,
                        P.TODAS_AS_LOJAS todasLojas, E.TOKEN_API_MOBILE tokenLoja
                        FROM PROMO_PROMOCAO P WITH(NOLOCK)
                        INNER JOIN PROMO_TIPO PT WITH(NOLOCK) ON PT.CODIGO = CODIGO_TIPO
                        INNER JOIN EMPRESA E WITH(NOLOCK) ON E.CODIGO = P.CODLOJA ";

        public ProdutoPromocaoDao()
        { }

        /// <summary>
        /// There is no WHERE clause, so inactive promotions are returned too. Their item lists come
        /// back empty because the item query keeps only rows whose promotion has ATIVA = 'S'.
        /// </summary>
        public async Task<List<ProdutoPromocao>> GetListAllAsync()
        {
            try
            {
                string sqlQuery = string.Format($@"{script}");
                List<ProdutoPromocao> retuList = new List<ProdutoPromocao>();
                retuList = Query<ProdutoPromocao>(sqlQuery).ToList();
                using (ProdutoPromocaoItemDao itemDao = new ProdutoPromocaoItemDao())
                {
                    foreach(var item in retuList)
                    {
                        // The item DAO method has no await, so it runs to completion before
                        // returning and .Result just reads the finished list. One item query runs
                        // per promotion, so 50 promotions cost 51 queries.
                        item.listItemsPromocao = itemDao.GetListAllAsync(item.codigo).Result;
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
      
        public async Task<List<ProdutoPromocao>> GetListAllForLojaAsync(int codigoLoja)
        {
            try
            {
                // Returns only active promotions of a single store.
                string sqlQuery = string.Format($@"{script} WHERE (P.ATIVA = 'S') AND P.CODLOJA={codigoLoja}");
                List<ProdutoPromocao> retult = new List<ProdutoPromocao>();
                retult = Query<ProdutoPromocao>(sqlQuery).ToList();

                return retult;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw ex;
            }
        }

        public async Task<List<ProdutoPromocao>> GetListSearchAsync(int codigoLoja, string valor)
        {
            try
            {
                // Single quotes in the search text are doubled before it goes into the LIKE
                // pattern, so d'agua becomes '%d''agua%'. A null valor formats as an empty string,
                // giving '%%', which matches every non-null name.
                string sqlQuery = string.Format("{0} WHERE (P.ATIVA = 'S') AND P.CODLOJA={1} AND  P.NOME LIKE '%{2}%'", script, codigoLoja, valor?.Replace("'", "''"));
                List<ProdutoPromocao> retuList = new List<ProdutoPromocao>();
                retuList = Query<ProdutoPromocao>(sqlQuery).ToList();

                return retuList;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw ex;
            }
        }

        public async Task<ProdutoPromocao> GetAsync(int codigo)
        {
            try
            {
                string sqlQuery = string.Format($@"{script} WHERE (P.ATIVA = 'S') AND P.CODIGO={codigo}");
                ProdutoPromocao retult = new ProdutoPromocao();
                // FirstOrDefault yields null when no active promotion has this code or its type or
                // store row is missing from the joins. The item DAO stores that null as
                // item.promocao.
                retult = Query<ProdutoPromocao>(sqlQuery).FirstOrDefault();

                return retult;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Only suppresses finalization and releases nothing here, so the using blocks around this
        /// DAO free no resources of their own.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

    }
}
