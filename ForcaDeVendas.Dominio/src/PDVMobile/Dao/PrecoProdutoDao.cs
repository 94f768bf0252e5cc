/*
 * Serves PrecoProduto rows from the db handle of a ContextPdvMobile, which can point at a database
 * path supplied by the caller. Reads go by produtoCodigo, by codigoLoja with produtoCodigo, or by
 * produtoCodigo with codigoRamo for one product or a list of them; the list form builds a
 * parameterized IN clause. Writes are single and batch inserts, deletes, and an update-or-insert
 * matched on codigoLoja and produtoCodigo that reuses the stored id. All methods run synchronously
 * and return completed Tasks, and Dispose closes the connection.
 */
using ForcaDeVendas.Dominio.Interfaces;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class PrecoProdutoDao : IDataActionDb<PrecoProduto>, IDisposable
    {
        /// <summary>
        /// Owned by this instance: built by either constructor and closed in Dispose.
        /// </summary>
        ContextPdvMobile context;
        public PrecoProdutoDao()
        {
            this.context = new ContextPdvMobile();
        }
        public PrecoProdutoDao(string databasePathExterno)
        {
            this.context = new ContextPdvMobile(databasePathExterno);
        }

        /// <summary>
        /// True only when exactly one row is reported deleted.
        /// </summary>
        public async Task<bool> DeleteAsync(PrecoProduto r)
        {
            var codigo = context.db.Delete(r);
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
            // DeleteAll reports how many rows it removed, so any non-negative count, including 0
            // for an empty table, gives true.
            var codigo = context.db.DeleteAll<PrecoProduto>();
            if (codigo >= 0)
            {
                return await Task.FromResult(true);
            }
            else
            {
                return await Task.FromResult(false);
            }
        }

        public async Task<PrecoProduto> GetAsync(int id)
        {
            try
            {
                // Matches produtoCodigo, not id; when several rows share the product, for example
                // under different codigoLoja values, the first one found is returned, with no
                // ordering applied.
                return await Task.FromResult(context.db.Table<PrecoProduto>().FirstOrDefault(r => r.produtoCodigo == id));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<PrecoProduto>> GetForRamoAsync(int codigoProduto, int codigoRamo)
        {
            try
            {
                // Returns every row for that product and codigoRamo, or an empty list when none
                // match.
                var lit = context.db.Table<PrecoProduto>().Where(r => r.produtoCodigo == codigoProduto && r.codigoRamo == codigoRamo).ToList();

                return await Task.FromResult(lit);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<PrecoProduto>> GetForRamoAsync(List<int> litCodigos, int codigoRamo)
        {
            try
            {
                // One ? is added per product code, so the values are bound as parameters instead
                // of being written into the SQL text. Example: codes 7, 9 and 12 give "?,?,?" and
                // args 7, 9, 12, then codigoRamo.
                string sqlIds = string.Empty;
                var args = new List<object>();
                for(int i = 0; i < litCodigos.Count; i++)
                {
                    if (i == 0)
                    {
                        sqlIds = "?";
                    }
                    else
                    {
                        sqlIds = string.Format("{0},?", sqlIds);
                    }
                    args.Add(litCodigos[i]);
                }
                // codigoRamo is added last because it binds to the final ? after the IN list.
                args.Add(codigoRamo);

                // With an empty litCodigos, sqlIds stays empty, so the IN list has no placeholders
                // and args holds only codigoRamo.
                var sql = string.Format("SELECT * FROM PrecosProduto WHERE produtoCodigo IN ({0}) AND codigoRamo=?", sqlIds);

                var result = context.db.Query<PrecoProduto>(sql, args.ToArray()).ToList();
                return await Task.FromResult(result);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<PrecoProduto>> GetListAsync()
        {
            var r = context.db.Table<PrecoProduto>().ToList();
            return await Task.FromResult(r);
        }

        public async Task<List<PrecoProduto>> GetListMaxAsync(int id, int max)
        {
            // Returns up to max rows whose produtoCodigo is greater than id, taken in ascending id
            // order.
            var r = context.db.Table<PrecoProduto>().Where(r => r.produtoCodigo > id).OrderBy(r => r.id).Take(max).ToList();
            return await Task.FromResult(r);
        }

        public async Task<PrecoProduto> InsertAsync(PrecoProduto r)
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

        public async Task<bool> InsertAsync(List<PrecoProduto> r)
        {
            try
            {
                var id = context.db.InsertAll(r, true);
                // True when the inserted count equals the list size, so an empty list gives true.
                return await Task.FromResult(id == r.Count ? true : false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public Task save()
        {
            // Always throws NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Matches an existing row by codigoLoja and produtoCodigo and copies its id into r before
        /// Update, so r carries the stored id. Example: a stored row with id 40 for codigoLoja 1
        /// and produto 500, and an incoming r with id 0 for the same pair, leads to Update with id
        /// 40. A new pair is inserted. The result is true in both branches.
        /// </summary>
        public async Task<bool> UpdateAsync(PrecoProduto r)
        {
            try
            {
                var exit = context.db.Table<PrecoProduto>().FirstOrDefault(c => (c.codigoLoja == r.codigoLoja && c.produtoCodigo == r.produtoCodigo));
                if (exit != null)
                {
                    r.id = exit.id;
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
            // Closes, then disposes, the db; the instance should not be used after Dispose.
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Uses the same codigoLoja and produtoCodigo match as UpdateAsync and returns null when no
        /// row exists for the pair. Writes the exception message to the console before rethrowing.
        /// </summary>
        public async Task<PrecoProduto> GetAsync(int codigoLoja, int produtoCodigo)
        {
            try
            {
                var exit = context.db.Table<PrecoProduto>().FirstOrDefault(c => (c.codigoLoja == codigoLoja && c.produtoCodigo == produtoCodigo));
                return await Task.FromResult(exit);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw ex;
            }
        }
    }
}
