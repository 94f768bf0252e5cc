using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    /// <summary>
    /// Product reads of the phone's database (table Produtos), each product with its store prices.
    /// Each instance opens its own ContextPdvMobile and must be disposed.
    /// </summary>
    public class ProdutosDao : IDisposable
    {
        private ContextPdvMobile context = null;
        public ProdutosDao()
        {
            context = new ContextPdvMobile();
        }

        /// <summary>
        /// The product of this store with this store's price, or null when it is not there.
        /// </summary>
        public async Task<Produto> GetAsync(int codigoProduto, int codigoLoja)
        {
            var produto = context.db.Table<Produto>()
                .FirstOrDefault(r => r.codigo == codigoProduto && r.codigoLoja == codigoLoja);
            if (produto != null)
            {
                using (var precoDao = new PrecoProdutoDao())
                {
                    var preco = await precoDao.GetAsync(codigoLoja, produto.codigo);
                    produto.listPrecoLojas = new List<PrecoProduto>();
                    if (preco != null)
                        produto.listPrecoLojas.Add(preco);
                }
            }
            return produto;
        }

        public async Task<List<Produto>> GetListAsync()
        {
            return await Task.FromResult(context.db.Table<Produto>().ToList());
        }

        /// <summary>
        /// Active products ('S') of any of the given stores, by code.
        /// </summary>
        public async Task<List<Produto>> GetListForLojaAllAsync(List<int> codigoLojaList)
        {
            var list = context.db.Table<Produto>().Where(r => r.ativo == "S").ToList()
                .Where(r => codigoLojaList.Contains(r.codigoLoja)).OrderBy(r => r.codigo).ToList();
            return await Task.FromResult(list);
        }

        /// <summary>
        /// Prefix search on names, bar codes, application, alternative and original codes,
        /// anywhere in alternativoAdicional, and the exact code when the term is a number.
        /// </summary>
        public async Task<List<Produto>> GetListSearchAsync(string serach, int codigoLoja, int codigoRamo)
        {
            int codigoProduto = Converters.ToInt32(serach);
            var inicio = serach + "%";
            var sqlQuery = "SELECT * FROM Produtos WHERE codigoLoja = ? AND codigoRamo = ? AND ativo='S' AND " +
                "(nome LIKE ? OR codigoBarra LIKE ? OR codigoBarra2 LIKE ? OR codigoBarra3 LIKE ? OR aplicacao LIKE ? " +
                "OR alternativo LIKE ? OR original LIKE ? OR alternativoAdicional LIKE ? OR (? > 0 AND codigo = ?)) ORDER BY nome";
            var list = context.db.Query<Produto>(sqlQuery, codigoLoja, codigoRamo, inicio, inicio, inicio, inicio,
                inicio, inicio, inicio, "%" + serach + "%", codigoProduto, codigoProduto);
            return await ComPrecos(list, codigoRamo);
        }

        /// <summary>
        /// Exact match of the term on the name or any of the codes.
        /// </summary>
        public async Task<List<Produto>> GetListSearchEqualsAsync(string serach, int codigoLoja, int codigoRamo)
        {
            var valor = serach ?? string.Empty;
            var sqlQuery = "SELECT * FROM Produtos WHERE codigoLoja = ? AND codigoRamo = ? AND ativo='S' AND " +
                "(nome = ? OR codigo = ? OR codigoBarra = ? OR codigoBarra2 = ? OR codigoBarra3 = ? OR alternativo = ? " +
                "OR aplicacao = ? OR alternativoAdicional = ? OR original = ?) ORDER BY nome";
            var list = context.db.Query<Produto>(sqlQuery, codigoLoja, codigoRamo,
                valor, valor, valor, valor, valor, valor, valor, valor, valor);
            return await ComPrecos(list, codigoRamo);
        }

        private async Task<List<Produto>> ComPrecos(List<Produto> list, int codigoRamo)
        {
            if (list.Count > 0)
            {
                List<PrecoProduto> precos;
                using (var precoDao = new PrecoProdutoDao())
                {
                    precos = await precoDao.GetForRamoAsync(list.Select(r => r.codigo).ToList(), codigoRamo);
                }
                list.ForEach(r => r.listPrecoLojas = precos.Where(p => p.produtoCodigo == r.codigo)
                    .OrderBy(a => a.codigoLoja).ToList());
            }
            return list;
        }

        /// <summary>
        /// Upsert by product code and store: a product already stored keeps its row.
        /// </summary>
        public async Task<bool> UpdateAsync(Produto r)
        {
            var existe = context.db.Table<Produto>().FirstOrDefault(c => c.codigo == r.codigo && c.codigoLoja == r.codigoLoja);
            if (existe != null)
            {
                r.id = existe.id;
                context.db.Update(r);
            }
            else
            {
                context.db.Insert(r);
            }
            return await Task.FromResult(true);
        }

        public void Dispose()
        {
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
