/*
 * Stores and reads promotion items in the same kind of local database as ProdutoPromocaoDao and
 * wraps the synchronous calls in completed tasks. Most list reads keep only items with ativo "S".
 * They then attach each item's promotion by opening a ProdutoPromocaoDao and calling its GetAsync
 * with the item's codigoPromocao, one lookup per item. GetListAllAsync opens that helper on this
 * instance's database path, while the other enriching reads use its parameterless constructor and
 * read promotions from that default database. GetListMaxAsync and the write methods leave promocao
 * unset, and each instance owns its context and must be disposed.
 */
using ForcaDeVendas.Dominio.Interfaces;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class ProdutoPromocaoItemDao : IDataActionDb<ProdutoPromocaoItem>, IDisposable
    {
        /// <summary>
        /// This is the connection owned by this DAO; every method uses it, and Dispose closes it.
        /// </summary>
        private ContextPdvMobile context;

        public ProdutoPromocaoItemDao()
        {
            context = new ContextPdvMobile();
        }

        public ProdutoPromocaoItemDao(string pathDatabase)
        {
            context = new ContextPdvMobile(pathDatabase);
        }
        public async Task<bool> DeleteAsync(ProdutoPromocaoItem r)
        {
            // Success means exactly one row was affected; a record with no matching codigo returns
            // false.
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
            // Any non-negative count counts as success, including clearing an empty table.
            int codigo = context.db.DeleteAll<ProdutoPromocaoItem>();
            if (codigo >= 0)
            {
                return await Task.FromResult(true);
            }
            else
            {
                return await Task.FromResult(false);
            }
        }

        public async Task<ProdutoPromocaoItem> GetAsync(int id)
        {
            try
            {
                // Looks up the item by codigo regardless of ativo, so an inactive item is still
                // returned. A null result skips the promotion lookup.
                var result = context.db.Table<ProdutoPromocaoItem>().FirstOrDefault(r => r.codigo == id);
                if (result != null)
                {
                    using (ProdutoPromocaoDao promocaoDao = new ProdutoPromocaoDao())
                    {
                        // The helper's GetAsync completes synchronously, so Result does not block.
                        // promocao stays null if codigoPromocao matches no promotion.
                        result.promocao = promocaoDao.GetAsync(result.codigoPromocao).Result;
                    }
                }
                return await Task.FromResult(result);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<ProdutoPromocaoItem>> GetListAllAsync(int codigoPromocao)
        {
            try
            {
                // Returns the active items of one promotion; ProdutoPromocaoDao.GetListAsync calls
                // this for each promotion to fill its list.
                List<ProdutoPromocaoItem> retuList = context.db.Table<ProdutoPromocaoItem>().Where(r => r.codigoPromocao == codigoPromocao && r.ativo == "S").ToList();
                // The helper is opened on this instance's path, so items and their promotion come
                // from the same database file.
                using (ProdutoPromocaoDao promocaoDao = new ProdutoPromocaoDao(context.db.DatabasePath))
                {
                    foreach (ProdutoPromocaoItem item in retuList)
                    {
                        // All items here share one codigoPromocao, so each item receives its own
                        // separately read copy of the same promotion.
                        item.promocao = promocaoDao.GetAsync(item.codigoPromocao).Result;
                    }
                }
                return await Task.FromResult(retuList);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<ProdutoPromocaoItem>> GetListAsync()
        {
            // Returns every active item across all stores and promotions.
            List<ProdutoPromocaoItem> retuList = context.db.Table<ProdutoPromocaoItem>().Where(r => r.ativo == "S").ToList();
            using (ProdutoPromocaoDao promocaoDao = new ProdutoPromocaoDao())
            {
                foreach (ProdutoPromocaoItem item in retuList)
                {
                    item.promocao = promocaoDao.GetAsync(item.codigoPromocao).Result;
                }
            }
            return await Task.FromResult(retuList);
        }

        public async Task<List<ProdutoPromocaoItem>> GetListAllForLojaAsync(int codigoLoja)
        {
            // Returns the active items of one store across all of its promotions.
            List<ProdutoPromocaoItem> retuList = context.db.Table<ProdutoPromocaoItem>().Where(r => r.codigoLoja == codigoLoja && r.ativo == "S").ToList();
            using (ProdutoPromocaoDao promocaoDao = new ProdutoPromocaoDao())
            {
                foreach (ProdutoPromocaoItem item in retuList)
                {
                    item.promocao = promocaoDao.GetAsync(item.codigoPromocao).Result;
                }
            }
            return await Task.FromResult(retuList);
        }

        public async Task<List<ProdutoPromocaoItem>> GetListAllForLojaAsync(int codigoLoja, int codigoPromocao)
        {
            // Narrows the store listing to a single promotion.
            List<ProdutoPromocaoItem> retuList = context.db.Table<ProdutoPromocaoItem>().Where(r => r.codigoLoja == codigoLoja && r.codigoPromocao == codigoPromocao && r.ativo == "S").ToList();
            using (ProdutoPromocaoDao promocaoDao = new ProdutoPromocaoDao())
            {
                foreach (ProdutoPromocaoItem item in retuList)
                {
                    item.promocao = promocaoDao.GetAsync(item.codigoPromocao).Result;
                }
            }
            return await Task.FromResult(retuList);
        }

        public async Task<List<ProdutoPromocaoItem>> GetListMaxAsync(int id, int max)
        {
            // Key-based paging over active items: id 0 with max 100 returns the first 100 active
            // codigos above 0. Inactive rows are skipped and do not count toward max, and promocao
            // is not filled.
            List<ProdutoPromocaoItem> list = context.db.Table<ProdutoPromocaoItem>().Where(r => r.codigo > id && r.ativo == "S").OrderBy(r => r.codigo).Take(max).ToList();

            return await Task.FromResult(list);
        }

        public async Task<ProdutoPromocaoItem> InsertAsync(ProdutoPromocaoItem r)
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

        public async Task<bool> InsertAsync(List<ProdutoPromocaoItem> r)
        {
            try
            {
                int id = context.db.InsertAll(r);
                // Returns true only when the reported row count equals the list size.
                return await Task.FromResult(id == r.Count ? true : false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<ProdutoPromocaoItem>> GetListSearchAsync(int codigoLoja, int codigoPromocao, string valor)
        {
            // The join filters on the promotion's ativo flag, not the item's own, so inactive
            // items of an active promotion can match. The product name is matched with a "%valor%"
            // pattern.
            var sqlQuery = @"SELECT i.* from ProdutoPromocao p
                                            INNER JOIN ProdutoPromocaoItem i ON p.codigo = i.codigoPromocao 
                                            WHERE p.ativo='S' AND i.codigoLoja = ? AND i.codigoPromocao=? AND i.nomeProduto like ? ORDER by p.codigo";
            // The SQL orders by the promotion's codigo, which is one value for a single
            // codigoPromocao, so this sort by item codigo sets the final order.
            var retuList = context.db.Query<ProdutoPromocaoItem>(sqlQuery, codigoLoja, codigoPromocao, "%" + valor + "%").OrderBy(r => r.codigo).ToList();
            using (ProdutoPromocaoDao promocaoDao = new ProdutoPromocaoDao())
            {
                foreach (ProdutoPromocaoItem item in retuList)
                {
                    item.promocao = promocaoDao.GetAsync(item.codigoPromocao).Result;
                }
            }
            return await Task.FromResult(retuList);

        }

        /// <summary>
        /// Writes happen immediately in each method, so there is nothing to flush.
        /// </summary>
        public Task save()
        {
            return Task.CompletedTask;
        }

        public async Task<bool> UpdateAsync(ProdutoPromocaoItem r)
        {
            try
            {
                // Upsert by codigo: an existing row is overwritten with r, otherwise r is
                // inserted. Returns true unless the call throws.
                var exit = context.db.Table<ProdutoPromocaoItem>().FirstOrDefault(c => c.codigo == r.codigo);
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
            // Closes and disposes the owned connection; the instance cannot be used afterwards.
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
