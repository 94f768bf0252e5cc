/*
 * Gives the same delete, read and insert operations as the typed DAOs for any entity type T that
 * has a parameterless constructor, holding its own ContextPdvMobile. Lookups by key cast each row
 * to EntidadeBase and compare its id, so GetAsync and InsertOrUpdateAsync need T to derive from
 * EntidadeBase. GetAsync, the list InsertAsync and InsertOrUpdateAsync are virtual so that a
 * subclass can replace them. Dispose closes the connection and must be the last call.
 */
using ForcaDeVendas.Dominio.Interfaces;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class DaoGenericAbstract<T> where T : new()
    {
        private ContextPdvMobile context;

        /// <summary>
        /// Opens the context with its default setting; the other constructor takes a database path.
        /// </summary>
        public DaoGenericAbstract()
        {
            this.context = new ContextPdvMobile();
        }
        public DaoGenericAbstract(string pathDatabase)
        {
            this.context = new ContextPdvMobile(pathDatabase);
        }




        public async Task<bool> DeleteAsync(T r)
        {
            var codigo = context.db.Delete(r);
            // True only when Delete reports exactly one row removed.
            if (codigo.Equals(1))
                return await Task.FromResult(true);
            return await Task.FromResult(false);
        }

        /// <summary>
        /// Like the typed DAOs, true once the table has been cleared, whatever the row count.
        /// </summary>
        public async Task<bool> DeleteAllAsync()
        {
            var codigo = context.db.DeleteAll<T>();

            if (codigo >= 0)
                return await Task.FromResult(true);
            return await Task.FromResult(false);
        }

        public virtual async Task<T> GetAsync(int id)
        {
            try
            {
                // SingleOrDefault gives the default of T when no row has this id and throws when
                // more than one does, so id must be unique in the table.
                var retorno = context.db.Table<T>().SingleOrDefault(rf => ((EntidadeBase)Convert.ChangeType(rf, typeof(T))).id == id);

                return await Task.FromResult(retorno);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<T>> GetListAsync()
        {

            var list = context.db.Table<T>().ToList();
            return await Task.FromResult(list);
        }


        public async Task<T> InsertAsync(T r)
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

        public virtual async Task<bool> InsertAsync(List<T> r)
        {
            try
            {

                // Unlike the typed DAOs, the count InsertAll returns is not compared with the list
                // size; the result is true whenever no exception is raised.
                this.context.db.InsertAll(r, true);
                return await Task.FromResult(true);

            }
            catch (Exception ex)
            {
                throw ex;
            }

        }


        /// <summary>
        /// Looks for a stored row whose id equals r's id; when one exists the entity is written
        /// with Update, otherwise r is inserted, and r is returned in both cases.
        /// </summary>
        public virtual async Task<T> InsertOrUpdateAsync(T r)
        {
            try
            {
                EntidadeBase verifica = (EntidadeBase)Convert.ChangeType(r, typeof(T));

                // Throws, like GetAsync, when two stored rows share the id.
                var retorno = context.db.Table<T>().SingleOrDefault(rf => ((EntidadeBase)Convert.ChangeType(rf, typeof(T))).id == verifica.id);

                if (retorno != null)
                {
                    T insetOrUpdate = (T)Convert.ChangeType(verifica, typeof(T));
                    verifica.id = ((EntidadeBase)Convert.ChangeType(retorno, typeof(T))).id;
                    verifica.id = ((EntidadeBase)Convert.ChangeType(retorno, typeof(T))).id;
                    context.db.Update(insetOrUpdate);
                }
                else
                {
                    
                    
                    context.db.Insert(r);
                }

                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Closes and disposes the connection; nothing else may run on this instance afterwards.
        /// </summary>
        public void Dispose()
        {
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
