/*
 * Reads and writes ProdutoMix rows in the local PDV mobile database and, for the search and list
 * queries, fills each product with its store prices from PrecoProdutoDao. Every method runs its
 * query synchronously on the calling thread and wraps the result in an already-completed Task. All
 * methods share one connection that the constructor opens and Dispose closes, so create the DAO,
 * call it, then dispose it. Methods that attach prices open their own PrecoProdutoDao inside a
 * using block, which disposes it once its prices have been read.
 */
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.Interfaces;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class ProdutosMixDao : IDataActionDb<ProdutoMix>, IDisposable
    {
        /// <summary>
        /// Opened by either constructor and used by every method; Dispose closes it, so the
        /// instance cannot be reused afterwards.
        /// </summary>
        private ContextPdvMobile context = null;
        public ProdutosMixDao()
        {
            context = new ContextPdvMobile();
        }
        /// <summary>
        /// Opens the context on the given database path instead of the default one.
        /// </summary>
        public ProdutosMixDao(string databasePathExterno)
        {
            context = new ContextPdvMobile(databasePathExterno);
        }

        /// <summary>
        /// Delete returns the number of rows removed; only exactly one counts as success, so a row
        /// that was not found yields false.
        /// </summary>
        public async Task<bool> DeleteAsync(ProdutoMix r)
        {
            int codigo = context.db.Delete(r);
            if (codigo.Equals(1))
            {
                return await Task.FromResult(true);
            }
            return await Task.FromResult(false);
        }


        /// <summary>
        /// DeleteAll returns the number of rows removed; any count, zero included, means the
        /// delete succeeded and yields true.
        /// </summary>
        public async Task<bool> DeleteAllAsync()
        {
            int codigo = context.db.DeleteAll<ProdutoMix>();
            if (codigo >= 0)
            {
                return await Task.FromResult(true);
            }
            return await Task.FromResult(false);
        }

        /// <summary>
        /// Returns null when no row has this codigo.
        /// </summary>
        public async Task<ProdutoMix> GetAsync(int id)
        {
            try
            {
                return await Task.FromResult(context.db.Table<ProdutoMix>()
                    .FirstOrDefault(r => r.codigo == id));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Matches on codigo equal to the first argument and on codigoLoja; the found product gets
        /// a one-element price list for that store.
        /// </summary>
        public async Task<ProdutoMix> GetAsync(int codigoCliente, int codigoLoja)
        {
            try
            {
                // FirstOrDefault yields null when nothing matches, and null is then returned.
                var produto = context.db.Table<ProdutoMix>()
                    .FirstOrDefault(r => r.codigo == codigoCliente && r.codigoLoja == codigoLoja);
                if (produto == null)
                {
                    return null;
                }
                using (var prodLojasDao = new PrecoProdutoDao())
                {
                    // Blocks on the price lookup with .Result instead of awaiting it.
                    var preco = prodLojasDao.GetAsync(codigoLoja, produto.codigo).Result;
                    var precoProdutos = new List<PrecoProduto>();
                    precoProdutos.Add(preco);
                    produto.listPrecoLojas = precoProdutos;
                }
                return await Task.FromResult(produto);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<ProdutoMix>> GetListAsync()
        {
            var list = context.db.Table<ProdutoMix>().ToList();
            return await Task.FromResult(list);
        }

        /// <summary>
        /// Returns active rows whose codigoLoja is in the given list, ordered by codigo in memory
        /// after the query.
        /// </summary>
        public async Task<List<ProdutoMix>> GetListForLojaAllAsync(List<int> codigoLojaList)
        {
            try
            {
                // Builds the IN list by hand; for the list [5, 8] it becomes '5',8, and an empty
                // list leaves the IN clause empty.
                var lojasIn = string.Empty;
                for (int i = 0; i < codigoLojaList.Count; i++)
                {
                    if (i == 0)
                    {
                        lojasIn = string.Format("'{0}'", codigoLojaList[i]);
                    }
                    else
                        lojasIn = string.Format("{0},{1}", lojasIn, codigoLojaList[i]);
                };

                var sqlQuery = string.Format("SELECT * FROM ProdutosMix WHERE codigoLoja IN ({0}) AND ativo='S'", lojasIn);
                var list = context.db.Query<ProdutoMix>(sqlQuery).OrderBy(r => r.codigo).ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Searches active products of one store and branch by prefix on most text fields, then
        /// attaches the prices of every result in a single batched lookup.
        /// </summary>
        public async Task<List<ProdutoMix>> GetListSearchAsync(string serach, int codigoLoja, int codigoRamo)
        {
            try
            {
                int codigoProduto = Converters.ToInt32(serach);
                var parametros = new List<object>();
                // The trailing % makes each LIKE a prefix match: "abc" matches "abcde" but not
                // "xabc".
                var inicio = serach + "%";
                // Store and branch codes are ints, so they are formatted straight into the SQL;
                // the search text is only ever bound through ? placeholders.
                var where = string.Format("codigoLoja = {0} AND codigoRamo = {1} AND ativo='S' ", codigoLoja, codigoRamo);
                where = where + "AND (nome LIKE ? ";
                parametros.Add(inicio);
                where = where + " OR codigoBarra LIKE ? ";
                parametros.Add(inicio);
                where = where + " OR codigoBarra2 LIKE ? ";
                parametros.Add(inicio);
                where = where + " OR codigoBarra3 LIKE ? ";
                parametros.Add(inicio);
                where = where + " OR aplicacao LIKE ? ";
                parametros.Add(inicio);
                where = where + " OR alternativo LIKE ? ";
                parametros.Add(inicio);
                where = where + " OR alternativoAdicional LIKE ? ";
                // alternativoAdicional alone gets a contains pattern, %text%, instead of a prefix.
                parametros.Add("%" + serach + "%");
                // When the text converts to a positive number, an exact codigo test is added; it
                // uses no placeholder, so the parameter list still matches the ? marks in order.
                if (codigoProduto > 0)
                {
                    where = string.Format(where + " OR codigo = {0}", codigoProduto);
                }
                where = where + " OR original LIKE ?) ";
                parametros.Add(inicio);
                where = string.Format(where + " ORDER BY nome");
                var sqlQuery = "SELECT * FROM ProdutosMix WHERE " + where;
                // Eight parameters bind to the eight ? marks in order, and any change to the
                // clauses must keep both lists aligned.
                var list = context.db.Query<ProdutoMix>(sqlQuery, parametros.ToArray()).ToList();
                if (list.Count > 0)
                {
                    var ids = new List<int>();
                    list.ForEach(r =>
                    {
                        ids.Add(r.codigo);
                    });
                    var listPrecoLojas = new List<PrecoProduto>();
                    using (var prodLojasDao = new PrecoProdutoDao())
                    {
                        // One price query covers all result codes for the branch instead of one
                        // query per product.
                        listPrecoLojas = await prodLojasDao.GetForRamoAsync(ids, codigoRamo);
                    }
                    list.ForEach(r =>
                    {
                        // Each product keeps only its own prices, sorted by store; prices for
                        // product 7 in stores 3 and 1 end up as [store 1, store 3].
                        r.listPrecoLojas = new List<PrecoProduto>(listPrecoLojas
                            .Where(p => p.produtoCodigo == r.codigo)
                            .OrderBy(a => a.codigoLoja));
                    });
                }

                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads the client's mix rows for one store and branch and returns them as Produto objects
        /// with prices attached.
        /// </summary>
        public async Task<List<Produto>> GetListMaisVendidoPorClienteAsync(long codigoCliente, int codigoLoja, int codigoRamo)
        {
            var listMix = context.db.Table<ProdutoMix>()
                .Where(r => r.codigoCliente == codigoCliente && r.codigoLoja == codigoLoja && r.codigoRamo == codigoRamo).OrderBy(r => r.codigo)
                .ToList();
            // Serializing to JSON and back copies every property whose name matches between
            // ProdutoMix and Produto; fields without a match keep their defaults.
            var json = JsonConvert.SerializeObject(listMix);
            List<Produto> list = JsonConvert.DeserializeObject<List<Produto>>(json);
            if (list.Count > 0)
            {
                var ids = new List<int>();
                list.ForEach(r =>
                {
                    ids.Add(r.codigo);
                });
                var listPrecoLojas = new List<PrecoProduto>();
                using (var prodLojasDao = new PrecoProdutoDao())
                {
                    listPrecoLojas = await prodLojasDao.GetForRamoAsync(ids, codigoRamo);
                }
                list.ForEach(r =>
                {
                    r.listPrecoLojas = new List<PrecoProduto>(listPrecoLojas
                        .Where(p => p.produtoCodigo == r.codigo)
                        .OrderBy(a => a.codigoLoja));
                });
            }
            return await Task.FromResult(list);
        }

        /// <summary>
        /// Exact match on each field, nome included.
        /// </summary>
        public async Task<List<ProdutoMix>> GetListSearchEqualsAsync(string serach, int codigoLoja, int codigoRamo)
        {
            try
            {
                // A null search becomes an empty string so each of the nine placeholders still
                // gets a value.
                var valor = serach ?? string.Empty;
                var sqlQuery = string.Format("SELECT * FROM ProdutosMix WHERE codigoLoja = {0} AND " +
                    " codigoRamo = {1} AND ativo='S' AND (nome = ? OR codigo = ? OR " +
                    "codigoBarra = ? OR codigoBarra2 = ? OR codigoBarra3 = ? OR " +
                    "alternativo = ? OR aplicacao = ? OR " +
                    "alternativoAdicional = ? OR original = ?) ORDER BY nome", codigoLoja, codigoRamo);

                var list = context.db.Query<ProdutoMix>(sqlQuery, valor,
                    valor, valor, valor, valor, valor, valor, valor, valor).ToList();
                if (list.Count > 0)
                {
                    var ids = new List<int>();
                    list.ForEach(r =>
                    {
                        ids.Add(r.codigo);
                    });
                    var listPrecoLojas = new List<PrecoProduto>();
                    using (var prodLojasDao = new PrecoProdutoDao())
                    {
                        listPrecoLojas = await prodLojasDao.GetForRamoAsync(ids, codigoRamo);
                    }
                    list.ForEach(r =>
                    {
                        r.listPrecoLojas = new List<PrecoProduto>(listPrecoLojas
                            .Where(p => p.produtoCodigo == r.codigo)
                            .OrderBy(a => a.codigoLoja));
                    });
                }

                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Key-based paging: rows with codigo above id, ascending, at most max; passing the last
        /// codigo of one page as id fetches the next, so id 100 with max 50 gives the next 50 codes
        /// after 100.
        /// </summary>
        public async Task<List<ProdutoMix>> GetListMaxAsync(int id, int max)
        {
            var list = context.db.Table<ProdutoMix>().Where(r => r.codigo > id).OrderBy(r => r.codigo).Take(max)
                .ToList();
            return await Task.FromResult(list);
        }
        /// <summary>
        /// Returns the same object that was passed in; the row count from Insert is not used.
        /// </summary>
        public async Task<ProdutoMix> InsertAsync(ProdutoMix r)
        {
            try
            {
                var id = context.db.Insert(r);
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// InsertAll runs in a transaction and returns the count inserted. The result is true when
        /// every item of the list was inserted.
        /// </summary>
        public async Task<bool> InsertAsync(List<ProdutoMix> r)
        {
            try
            {
                // The second argument runs the whole list in one transaction.
                var id = context.db.InsertAll(r, true);
                return await Task.FromResult(id == r.Count ? true : false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Updates the row with the same codigo, or inserts it when none exists; it returns true
        /// whenever no exception is thrown.
        /// </summary>
        public async Task<bool> UpdateAsync(ProdutoMix r)
        {
            try
            {
                var exit = context.db.Table<ProdutoMix>().FirstOrDefault(c => c.codigo == r.codigo);
                if (exit != null)
                {
                    r.codigo = exit.codigo;
                    context.db.Update(r);
                }
                else
                {
                    context.db.Insert(r);
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Closes and disposes the shared connection; any later call on this instance uses a closed
        /// connection.
        /// </summary>
        public void Dispose()
        {
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
