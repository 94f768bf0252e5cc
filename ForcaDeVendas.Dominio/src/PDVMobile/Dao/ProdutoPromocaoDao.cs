/*
 * Stores and reads promotions in a local database and wraps each synchronous database call in an
 * already completed task, so callers can await it. Each instance owns one context, opened either
 * on a default database or on a given path, and closes it in Dispose, so instances belong in a
 * using block. Listing all promotions also fills each promotion's item list through a
 * ProdutoPromocaoItemDao opened on the same path. That item DAO in turn attaches a separately
 * loaded copy of the promotion to every item. Single reads and filtered lists return promotions
 * without their items.
 */
using ForcaDeVendas.Dominio.Interfaces;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class ProdutoPromocaoDao : IDataActionDb<ProdutoPromocao>, IDisposable
    {
        /// <summary>
        /// This is the DAO's own connection, and every method uses it; Dispose closes it, so no
        /// method may be called after disposing.
        /// </summary>
        private ContextPdvMobile context;

        public ProdutoPromocaoDao()
        {
            context = new ContextPdvMobile();
        }

        public ProdutoPromocaoDao(string pathDatabase)
        {
            context = new ContextPdvMobile(pathDatabase);
        }
        public async Task<bool> DeleteAsync(ProdutoPromocao r)
        {
            // Success means exactly one row was affected; a record with no matching key gives zero
            // and so returns false.
            int codigo = context.db.Delete(r);
            if (codigo.Equals(1))
            {
                return await Task.FromResult(true);
            }
            else
            {
                return await Task.FromResult(false);
            }
        }

        public async Task<bool> DeleteAllAsync()
        {
            int codigo = context.db.DeleteAll<ProdutoPromocao>();
            // Any non-negative count counts as success, so clearing an already empty table returns
            // true.
            if (codigo >= 0)
            {
                return await Task.FromResult(true);
            }
            else
            {
                return await Task.FromResult(false);
            }
        }

        public async Task<ProdutoPromocao> GetAsync(int id)
        {
            try
            {
                // Returns null when no promotion has that codigo; the promotion's items are not
                // loaded here.
                return await Task.FromResult(context.db.Table<ProdutoPromocao>().FirstOrDefault(r => r.codigo == id));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<ProdutoPromocao>> GetListAsync()
        {
            List<ProdutoPromocao> retuList = context.db.Table<ProdutoPromocao>().ToList();
            // Items are read from this instance's database.
            using (ProdutoPromocaoItemDao itemDao = new ProdutoPromocaoItemDao(context.db.DatabasePath))
            {
                foreach (ProdutoPromocao item in retuList)
                {
                    // GetListAllAsync finishes synchronously, so Result does not block. It keeps
                    // only items with ativo "S", and each item gets its own promotion copy rather
                    // than a reference to this item.
                    item.listItemsPromocao = itemDao.GetListAllAsync(item.codigo).Result;
                }
            }

            return await Task.FromResult(retuList);
        }

        public async Task<List<ProdutoPromocao>> GetListAllForLojaAsync(int codigoLoja)
        {
            // Returns only the store's active promotions (ativo "S"), without their item lists.
            List<ProdutoPromocao> retuList = context.db.Table<ProdutoPromocao>().Where(r => r.codigoLoja == codigoLoja && r.ativo == "S").ToList();
            return await Task.FromResult(retuList);
        }

        public async Task<List<ProdutoPromocao>> GetListMaxAsync(int id, int max)
        {
            // Key-based paging: with id 0 and max 50 it returns the 50 smallest codigos above 0,
            // and passing the last codigo received fetches the next page. Inactive promotions are
            // included.
            List<ProdutoPromocao> list = context.db.Table<ProdutoPromocao>().Where(r => r.codigo > id).OrderBy(r => r.codigo).Take(max).ToList();

            return await Task.FromResult(list);
        }

        public async Task<List<ProdutoPromocao>> GetListSearchAsync(int codigoLoja, string valor)
        {
            try
            {
                var sqlQuery = "SELECT * from ProdutoPromocao WHERE ativo='S' AND codigoLoja = ? AND nome like ? ORDER by codigo";
                // The value is wrapped as "%valor%" so the name can match anywhere, e.g. "leite"
                // finds "Promo leite integral"; the value is passed as a parameter instead of
                // being joined into the SQL text.
                List<ProdutoPromocao> retuList = context.db.Query<ProdutoPromocao>(sqlQuery, codigoLoja, "%" + valor + "%").OrderBy(r => r.codigo).ToList();
                return await Task.FromResult(retuList);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<ProdutoPromocao> InsertAsync(ProdutoPromocao r)
        {
            try
            {
                int id = context.db.Insert(r);
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> InsertAsync(List<ProdutoPromocao> r)
        {
            try
            {
                int id = context.db.InsertAll(r);
                // Returns true only when the reported row count equals the list size, e.g. 3 rows
                // for a 3-item list.
                return await Task.FromResult(id == r.Count ? true : false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Each method writes to the database at once, so there is nothing to flush here.
        /// </summary>
        public Task save()
        {
            return Task.CompletedTask;
        }

        public async Task<bool> UpdateAsync(ProdutoPromocao r)
        {
            try
            {
                // Upsert keyed on codigo: an existing row is overwritten with all of r's fields,
                // otherwise r is inserted. The result is true unless the call throws.
                var exit = context.db.Table<ProdutoPromocao>().FirstOrDefault(c => c.codigo == r.codigo);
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

        public void Dispose()
        {
            // Closes and then disposes the connection this instance owns.
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
