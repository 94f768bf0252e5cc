/*
 * Reads and writes Empresa rows over a private ContextPdvMobile opened with its default setting or
 * on a given database path. Every read filters on sincronizar == true, so rows stored with it
 * false never come back from the lookups, the list or the paging, though DeleteAllAsync and
 * UpdateAsync still reach them. Rows are found by token or by codigo, listed and paged in codigo
 * order, and inserted singly or as a list. Each async method runs synchronously and wraps its
 * result in Task.FromResult, and Dispose closes the connection, so it must be the last call.
 */
using ForcaDeVendas.Dominio.Interfaces;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class EmpresaDao : IDataActionDb<Empresa>, IDisposable
    {
        private ContextPdvMobile context;

        public EmpresaDao()
        {
            this.context = new ContextPdvMobile();
        }

        /// <summary>
        /// Opens the context on the given database path instead of the default one.
        /// </summary>
        public EmpresaDao(string pathDatabase)
        {
            this.context = new ContextPdvMobile(pathDatabase);
        }
       

        public async Task<bool> DeleteAsync(Empresa r)
        {
            var codigo = context.db.Delete(r);
            // True only when exactly one row was deleted.
            if (codigo.Equals(1))
                return await Task.FromResult(true);
            return await Task.FromResult(false);

        }
        public async Task<bool> DeleteAllAsync()
        {
            var codigo = context.db.DeleteAll<Empresa>();
            if (codigo >= 0)
                return await Task.FromResult(true);
            return await Task.FromResult(false);
        }

        public async Task<Empresa> GetAsync(string token)
        {
            try
            {
                // Null when no row has this token with sincronizar set; when several do, only the
                // first is returned.
                return await Task.FromResult(context.db.Table<Empresa>().FirstOrDefault(r => r.token == token && r.sincronizar == true));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<Empresa> GetAsync(int id)
        {
            try
            {
                // A row with this codigo but sincronizar false gives null, just as a missing row
                // does.
                return await Task.FromResult(context.db.Table<Empresa>().FirstOrDefault(r => r.codigo == id && r.sincronizar == true));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public async Task<List<Empresa>> GetListAsync()
        {
            // Ordered by codigo, whereas the other full lists in these DAOs come back in table
            // order.
            var list = context.db.Table<Empresa>().Where(r=> r.sincronizar == true).OrderBy(r=>r.codigo).ToList();
            return await Task.FromResult(list);
        }

        public async Task<List<Empresa>> GetListMaxAsync(int id, int max)
        {
            // Rows with sincronizar false are skipped and do not count toward max: with codigos 1,
            // 2 and 3, where 2 has sincronizar false, id 0 and max 2 give 1 and 3.
            var list = context.db.Table<Empresa>().Where(r => r.codigo > id && r.sincronizar == true).OrderBy(r => r.codigo).Take(max).ToList();
            return await Task.FromResult(list);
        }

        public async Task<Empresa> InsertAsync(Empresa r)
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

        /// <summary>
        /// InsertAll returns the row count, so true only when every row in the list was inserted.
        /// </summary>
        public async Task<bool> InsertAsync(List<Empresa> r)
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

        public async Task<bool> UpdateAsync(Empresa r)
        {
            try
            {
                // This lookup ignores sincronizar, so a stored row with it false is updated rather
                // than inserted again.
                var exit = context.db.Table<Empresa>().FirstOrDefault(c => c.codigo == r.codigo);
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
                // Errors reach the caller; no false is returned on failure.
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
