/*
 * Stores and reads ConfiguracaoErp rows through a private ContextPdvMobile, opened either with its
 * default setting or on a given database path. Each async method runs synchronously on context.db
 * and wraps its result in Task.FromResult. Besides the lookup by codigo and keyset paging, rows
 * can be fetched by codigoLoja or by tokenLoja, and inserted one at a time or as a whole list.
 * UpdateAsync upserts by codigo and lets failures propagate to the caller. Dispose closes the
 * connection, so it must be the last call.
 */
using ForcaDeVendas.Dominio.Interfaces;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class ConfiguracaoDao : IDataActionDb<ConfiguracaoErp>, IDisposable
    {
        private ContextPdvMobile context;

        public ConfiguracaoDao()
        {
            this.context = new ContextPdvMobile();
        }

        /// <summary>
        /// Opens the context on the given database path instead of the default one.
        /// </summary>
        public ConfiguracaoDao(string pathDatabase)
        {
            this.context = new ContextPdvMobile(pathDatabase);

        }
        
        public async Task<bool> DeleteAsync(ConfiguracaoErp r)
        {
            var codigo = context.db.Delete(r);
            // True only when exactly one row was deleted; an entity with no stored match gives
            // false.
            if (codigo.Equals(1))
                return await Task.FromResult(true);
            return await Task.FromResult(false);
        }

        /// <summary>
        /// Returns true once the table has been cleared; zero rows or several rows both give
        /// true.
        /// </summary>
        public async Task<bool> DeleteAllAsync()
        {
            var codigo = context.db.DeleteAll<ConfiguracaoErp>();

            if (codigo >= 0)
                return await Task.FromResult(true);
            return await Task.FromResult(false);
        }

        public async Task<ConfiguracaoErp> GetAsync(int id)
        {
            try
            {
                // Null when no row has this codigo.
                return await Task.FromResult(context.db.Table<ConfiguracaoErp>().FirstOrDefault(r => r.codigo == id));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<ConfiguracaoErp>> GetForLojaAsync(int codigoLoja)
        {
            try
            {
                // Every row with this codigoLoja; an empty list, never null, when none match.
                return await Task.FromResult(context.db.Table<ConfiguracaoErp>().Where(r => r.codigoLoja == codigoLoja).ToList());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<ConfiguracaoErp>> GetForLojaAsync(string tokenLoja)
        {
            try
            {
                // Same as the overload above, but matched on tokenLoja.
                return await Task.FromResult(context.db.Table<ConfiguracaoErp>().Where(r => r.tokenLoja == tokenLoja).ToList());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<ConfiguracaoErp>> GetListAsync()
        {
            var list = context.db.Table<ConfiguracaoErp>().ToList();
            return await Task.FromResult(list);
        }


        public async Task<List<ConfiguracaoErp>> GetListMaxAsync(int id, int max)
        {
            // Up to max rows with codigo above id, in ascending codigo, so the last codigo of one
            // page serves as the id for the next.
            var list = context.db.Table<ConfiguracaoErp>().Where(r => r.codigo > id).OrderBy(r => r.codigo).Take(max).ToList();
            return await Task.FromResult(list);
        }

        public async Task<ConfiguracaoErp> InsertAsync(ConfiguracaoErp r)
        {
            try
            {
                // The caller gets back the instance it passed in; the value Insert returns is not
                // used.
                var id = this.context.db.Insert(r);
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> InsertAsync(List<ConfiguracaoErp> r)
        {
            try
            {
                var id = this.context.db.InsertAll(r, true);
                // InsertAll returns the count inserted, so the result is true only when every row
                // in the list was inserted.
                return await Task.FromResult(id == r.Count ? true : false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public Task save()
        {
            throw new NotImplementedException();
        }

        public async Task<bool> UpdateAsync(ConfiguracaoErp r)
        {
            try
            {
                // Upsert keyed on codigo: an existing row is updated, otherwise r is inserted.
                var exit = context.db.Table<ConfiguracaoErp>().FirstOrDefault(c => c.codigo == r.codigo);
                if (exit != null)
                {
                    r.codigo = exit.codigo;
                    context.db.Update(r);
                }
                else
                    context.db.Insert(r);

                return true;
            }
            catch (Exception ex)
            {
                // Unlike ConexaoDao.UpdateAsync, errors reach the caller instead of turning into
                // false.
                throw ex;
            }
        }
        /// <summary>
        /// Closes and disposes the connection; the DAO cannot be used afterwards.
        /// </summary>
        public void Dispose()
        {
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
