/*
 * Reads and writes FormaPagamento rows, which carry an id, a codigo and a codigoloja.
 * GetAsync(int) and UpdateAsync key on id, GetAsync(codigoLoja, codigo) keys on the pair of
 * codigoloja and codigo, and GetListMaxAsync pages on codigo, so callers must pass the matching
 * key to each method. Lists cover either the whole table or a single codigoloja. As in the other
 * DAOs, the work runs synchronously on a private ContextPdvMobile wrapped in Task.FromResult, and
 * Dispose must be the last call.
 */
using ForcaDeVendas.Dominio.Interfaces;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class FormaPagamentoDao : IDataActionDb<FormaPagamento>, IDisposable
    {
        private ContextPdvMobile context;

        public FormaPagamentoDao()
        {
            this.context = new ContextPdvMobile();
        }

        /// <summary>
        /// Opens the context on the given database path instead of the default one.
        /// </summary>
        public FormaPagamentoDao(string pathDatabase)
        {
            this.context = new ContextPdvMobile(pathDatabase);

        }
        

        public async Task<bool> DeleteAsync(FormaPagamento r)
        {
            var codigo = context.db.Delete(r);
            // True only when exactly one row was deleted.
            if (codigo.Equals(1))
                return await Task.FromResult(true);
            return await Task.FromResult(false);
        }

        public async Task<bool> DeleteAllAsync()
        {
            var codigo = context.db.DeleteAll<FormaPagamento>();
            if (codigo >= 0)
                return await Task.FromResult(true);
            return await Task.FromResult(false);
        }

        public async Task<FormaPagamento> GetAsync(int id)
        {
            try
            {
                // Keyed on id, not on codigo as in the other typed DAOs; null when no row has this
                // id.
                return await Task.FromResult(context.db.Table<FormaPagamento>().FirstOrDefault(r =>r.id == id));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<FormaPagamento> GetAsync(int codigoLoja, int codigo)
        {
            try
            {
                // Null when no row matches; SingleOrDefault throws when the pair of codigoloja and
                // codigo occurs more than once, so that pair must be unique.
                return await Task.FromResult(context.db.Table<FormaPagamento>().SingleOrDefault(r => r.codigoloja == codigoLoja && r.codigo == codigo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<FormaPagamento>> GetListAsync(int codigoLoja)
        {
            // Empty list, never null, when this codigoLoja has no rows.
            var list = context.db.Table<FormaPagamento>().Where(r => r.codigoloja == codigoLoja).ToList();
            return await Task.FromResult(list);
        }
        public async Task<List<FormaPagamento>> GetListAsync()
        {
            var list = context.db.Table<FormaPagamento>().ToList();
            return await Task.FromResult(list);
        }


        public async Task<List<FormaPagamento>> GetListMaxAsync(int id, int max)
        {
            // Pages on codigo even though the single lookup uses id: with codigos 2, 4 and 6, id 2
            // and max 5 give 4 and 6.
            var list = context.db.Table<FormaPagamento>().Where(r => r.codigo > id).OrderBy(r => r.codigo).Take(max).ToList();
            return await Task.FromResult(list);
        }

        public async Task<FormaPagamento> InsertAsync(FormaPagamento r)
        {
            try
            {
                // The caller gets back the instance it passed in.
                var id = this.context.db.Insert(r);
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// True when every row of the list was inserted.
        /// </summary>
        public async Task<bool> InsertAsync(List<FormaPagamento> r)
        {
            try
            {
                var id = this.context.db.InsertAll(r, true);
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

        public async Task<bool> UpdateAsync(FormaPagamento r)
        {
            try
            {
                // Matches on id; when a row is found, r.codigo is replaced with the stored codigo
                // before the update, so an update never changes a row's codigo.
                var exit = context.db.Table<FormaPagamento>().FirstOrDefault(c => c.id == r.id);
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
                // Errors reach the caller rather than turning into false.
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
