/*
 * Provides storage operations for TabelaPreco records over a ContextPdvMobile connection and
 * implements IDataActionDb<TabelaPreco>. Reads cover one row by codigo, the whole table, pages
 * ordered by codigo, and LIKE searches on descricao or descricaoSistema. Writes cover single and
 * bulk insert, single delete, clearing the table, and an update that falls back to insert. All
 * work runs synchronously and comes back as a completed task. Dispose closes and releases the
 * connection that the instance owns.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Dominio.Interfaces;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class TabelaPrecoDao : IDataActionDb<TabelaPreco>, IDisposable
    {

        /// <summary>
        /// Set by whichever constructor runs and shared by every method until Dispose closes it.
        /// </summary>
        private ContextPdvMobile context;


        public TabelaPrecoDao()
        {
            context = new ContextPdvMobile();
        }

        public TabelaPrecoDao(string pathDatabase)
        {
            context = new ContextPdvMobile(pathDatabase);
        }

        #region Metodos Assincrono


        public async Task<bool> DeleteAsync(TabelaPreco r)
        {
            int codigo = context.db.Delete(r);
            // True only when exactly one row was removed. A record not present in the table gives
            // 0 and so false.
            if (codigo.Equals(1))
            {
                return await Task.FromResult(true);
            }
            return await Task.FromResult(false);
        }

        /// <summary>
        /// Returns true once the table has been cleared, whatever the number of rows removed.
        /// </summary>
        public async Task<bool> DeleteAllAsync()
        {
            int codigo = context.db.DeleteAll<TabelaPreco>();
            if (codigo >= 0)
            {
                return await Task.FromResult(true);
            }
            return await Task.FromResult(false);
        }

        public async Task<TabelaPreco> GetAsync(int id)
        {
            try
            {
                // Returns null when no row has this codigo.
                TabelaPreco r = context.db.Table<TabelaPreco>()
                    .FirstOrDefault(t => t.codigo == id);
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<TabelaPreco>> GetListAsync()
        {
            List<TabelaPreco> list = context.db.Table<TabelaPreco>().ToList();
            return await Task.FromResult(list);
        }

        public async Task<List<TabelaPreco>> GetListMaxAsync(int id, int max)
        {
            // Keyset paging returns only rows with codigo above id, in ascending order, and at
            // most max of them. For example, id 0 with max 50 returns codigo 1 to 50 when they
            // exist. Passing the last codigo received, 50, fetches the next page, and an empty
            // list means no rows remain.
            List<TabelaPreco> list = context.db.Table<TabelaPreco>().Where(r => r.codigo > id)
                .OrderBy(r => r.codigo)
                .Take(max)
                .ToList();
            return await Task.FromResult(list);
        }

        public async Task<TabelaPreco> InsertAsync(TabelaPreco r)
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



        public async Task<TabelaPreco> GetCampoNameSistemaAsync(string descricaoSistema)
        {
            try
            {
                // The search text is upper-cased, wrapped in % so it can match anywhere, and bound
                // as a parameter, so "vista" becomes "%VISTA%". Every match is loaded, and the
                // first by descricao is returned, or null when nothing matches. A null argument
                // throws before any query runs.
                List<TabelaPreco> list = context.db.Query<TabelaPreco>(
                    "SELECT * FROM TabelaPreco WHERE descricaoSistema LIKE ? order by descricao", $"%{descricaoSistema.ToUpper()}%").ToList();
                return await Task.FromResult(list.FirstOrDefault());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<TabelaPreco>> GetNomeAsync(string descricao)
        {
            try
            {
                // Matches the same way as GetCampoNameSistemaAsync but on descricao, and returns
                // every match ordered by descricao, or an empty list.
                List<TabelaPreco> list = context.db.Query<TabelaPreco>(
                    "SELECT * FROM TabelaPreco WHERE descricao LIKE ? order by descricao", $"%{descricao.ToUpper()}%").ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        /// <summary>
        /// True only when the insert count equals the list size.
        /// </summary>
        public async Task<bool> InsertAsync(List<TabelaPreco> r)
        {
            try
            {
                int id = context.db.InsertAll(r);
                // The result is true only when InsertAll reports as many rows as the list holds.
                return await Task.FromResult((id == r.Count) ? true : false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> UpdateAsync(TabelaPreco r)
        {
            try
            {
                // The lookup is by codigo, so the copy below assigns the value r already has. The
                // lookup only decides between Update and Insert.
                TabelaPreco exit = context.db.Table<TabelaPreco>().FirstOrDefault(c => c.codigo == r.codigo);
                if (exit != null)
                {
                    r.codigo = exit.codigo;
                    context.db.Update(r);
                }
                else
                {
                    context.db.Insert(r);
                }
                // True whenever nothing threw, whether the row was updated or inserted.
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        public void Dispose()
        {
            // Closes and then disposes the connection. No method should run on this instance
            // afterwards.
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }

    }
}
