/*
 * Reads and writes Parametro rows through the connection held by a ContextPdvMobile, which each
 * instance creates in its constructor from either the default setup or a given database path.
 * Every method runs its query synchronously before returning. The value is then wrapped in an
 * already completed task, so awaiting never waits on pending database work. Rows are found by
 * codigo, by store number or by store token, and UpdateAsync inserts when no row with the same
 * codigo exists. Dispose closes and disposes the connection, and nothing may be called on the
 * instance afterwards.
 */
using ForcaDeVendas.Dominio.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using s = System;
using ForcaDeVendas.Dominio.PDVMobile.Models;
namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class ParametrosDao:IDataActionDb<Parametro>
    {
        /// <summary>
        /// Created per instance, so two DAOs never share a connection; released only in Dispose.
        /// </summary>
        ContextPdvMobile context;
        public ParametrosDao()
        {
            context = new ContextPdvMobile();
        }
        /// <summary>
        /// Builds the context from the given database path instead of the parameterless context
        /// constructor.
        /// </summary>
        public ParametrosDao(string pathDatabase)
        {
            context = new ContextPdvMobile(pathDatabase);
        }
        /// <summary>
        /// True only when Delete reports exactly one affected row, so an object whose row is not in
        /// the table gives false instead of throwing.
        /// </summary>
        public async s.Threading.Tasks.Task<bool> DeleteAsync(Parametro r)
        {
            int codigo = context.db.Delete(r);
            if (codigo.Equals(1)) { return await Task.FromResult(true); };
            return await Task.FromResult(false);
        }

        /// <summary>
        /// The result is true once the table has been cleared, whatever row count DeleteAll
        /// returns.
        /// </summary>
        public async s.Threading.Tasks.Task<bool> DeleteAllAsync()
        {
            int codigo = context.db.DeleteAll<Parametro>();
            if (codigo >= 0) { return await Task.FromResult(true); };
            return await Task.FromResult(false);
        }

        public async s.Threading.Tasks.Task<Parametro> GetAsync(int id)
        {
            try
            {
                // FirstOrDefault yields null when no row has this codigo, and the task then
                // carries null.
                return await Task.FromResult(context.db.Table<Parametro>().FirstOrDefault(r => r.codigo == id));
            }
            catch (s.Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// All parameters of one store matched by codigoloja; an unknown store yields an empty
        /// list, never null.
        /// </summary>
        public async s.Threading.Tasks.Task<List<Parametro>> GetLisParametrosAsyn(int codigoLoja)
        {
            try
            {
                List<Parametro> list = context.db.Table<Parametro>().Where(r => r.codigoloja == codigoLoja).ToList();
                return await Task.FromResult(list);
            }
            catch (s.Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// The same lookup keyed by tokenLoja instead of the store number; no match gives an empty
        /// list.
        /// </summary>
        public async s.Threading.Tasks.Task<List<Parametro>> GetLisParametrosAsyn(string tokenLoja)
        {
            try
            {
                List<Parametro> list = context.db.Table<Parametro>().Where(r => r.tokenLoja == tokenLoja).ToList();
                return await Task.FromResult(list);
            }
            catch (s.Exception ex)
            {

                throw ex;
            }
        }

        public async s.Threading.Tasks.Task<List<Parametro>> GetListAsync()
        {
            List<Parametro> list = context.db.Table<Parametro>().ToList();
            return await Task.FromResult(list);
        }

        /// <summary>
        /// Pages through the table by key: rows with codigo above id, ascending, at most max of
        /// them. With codigos 5, 11, 12, 20, 30, id 10 and max 3 give 11, 12, 20, and the next call
        /// passes 20 to get 30.
        /// </summary>
        public async s.Threading.Tasks.Task<List<Parametro>> GetListMaxAsync(int id, int max)
        {
            List<Parametro> list = context.db.Table<Parametro>().Where(r => r.codigo > id).OrderBy(r => r.codigo).Take(max).ToList();
            return await Task.FromResult(list);
        }



        /// <summary>
        /// Returns the same object it was given; the row count from Insert is not used.
        /// </summary>
        public async s.Threading.Tasks.Task<Parametro> InsertAsync(Parametro r)
        {
            try
            {

                int id = context.db.Insert(r);
                return await Task.FromResult(r);
            }
            catch (s.Exception ex)
            {

                throw ex;
            }
        }


        /// <summary>
        /// True only when every item was inserted, since InsertAll returns the number of rows
        /// inserted in its transaction.
        /// </summary>
        public async s.Threading.Tasks.Task<bool> InsertAsync(List<Parametro> r)
        {
            try
            {
                int id = context.db.InsertAll(r, true);
                return await Task.FromResult(id == r.Count ? true : false);
            }
            catch (s.Exception ex)
            {

                throw ex;
            }
        }

        public s.Threading.Tasks.Task save()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Upsert keyed on codigo: an existing row with that codigo is updated, otherwise r is
        /// inserted. The result is true whenever no exception is raised, whichever branch ran.
        /// </summary>
        public async s.Threading.Tasks.Task<bool> UpdateAsync(Parametro r)
        {
            try
            {
                Parametro exit = context.db.Table<Parametro>().FirstOrDefault(c => c.codigo == r.codigo);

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
            catch (s.Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Closes and then disposes the connection; later calls on this instance would use a closed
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
