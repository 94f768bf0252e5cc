/*
 * Reads and writes SolnonexValidador rows, keyed by id, through a connection held by a
 * ContextPdvMobile created per instance from the default setup or a database path. It implements
 * IDataActionDb and adds a search on usuario through a parameterized SQL query. Each method runs
 * synchronously and wraps its result in a completed task. The boolean results of DeleteAllAsync
 * and the list InsertAsync compare the reported row count with 1, unlike the sibling DAOs, which
 * compare with 0 or the list size. Dispose closes the connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ForcaDeVendas.Dominio.Interfaces;
using s = System;
using ForcaDeVendas.Dominio.PDVMobile.Models;
namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class SolnonexValidadorDao : IDataActionDb<SolnonexValidador>
    {
        /// <summary>
        /// Owned by this instance and released in Dispose.
        /// </summary>
        ContextPdvMobile context;
        public SolnonexValidadorDao()
        {
            context = new ContextPdvMobile();
        }
        public SolnonexValidadorDao(string pathDatabase)
        {
            context = new ContextPdvMobile(pathDatabase);
        }
        /// <summary>
        /// True only when exactly one row was deleted; a validator not in the table gives false.
        /// </summary>
        public async s.Threading.Tasks.Task<bool> DeleteAsync(SolnonexValidador r)
        {
            int codigo = context.db.Delete(r);
            if (codigo.Equals(1)) { return await System.Threading.Tasks.Task.FromResult(true); };
            return await System.Threading.Tasks.Task.FromResult(false);
        }

        /// <summary>
        /// True only when DeleteAll reports exactly one removed row. Any other count, such as 0 for
        /// an empty table or 3 for three rows, gives false.
        /// </summary>
        public async s.Threading.Tasks.Task<bool> DeleteAllAsync()
        {
            int codigo = context.db.DeleteAll<SolnonexValidador>();
            if (codigo.Equals(1)) { return await System.Threading.Tasks.Task.FromResult(true); };
            return await System.Threading.Tasks.Task.FromResult(false);
        }

        /// <summary>
        /// Lookup by id; the task carries null when no validator has it.
        /// </summary>
        public async s.Threading.Tasks.Task<SolnonexValidador> GetAsync(int id)
        {
            try
            {
                return await System.Threading.Tasks.Task.FromResult(context.db.Table<SolnonexValidador>().FirstOrDefault(r => r.id == id));
            }
            catch (s.Exception ex)
            {

                throw ex;
            }
        }

        public async s.Threading.Tasks.Task<List<SolnonexValidador>> GetListAsync()
        {
            List<SolnonexValidador> list = context.db.Table<SolnonexValidador>().ToList();
            return await System.Threading.Tasks.Task.FromResult(list);
        }

        /// <summary>
        /// Pages by id: rows with id above the given one, ascending, at most max. With ids 2, 4, 9,
        /// id 2 and max 1 give 4.
        /// </summary>
        public async s.Threading.Tasks.Task<List<SolnonexValidador>> GetListMaxAsync(int id, int max)
        {
            List<SolnonexValidador> list = context.db.Table<SolnonexValidador>().Where(r => r.id > id).OrderBy(r => r.id).Take(max).ToList();
            return await System.Threading.Tasks.Task.FromResult(list);
        }



        /// <summary>
        /// Returns the object it was given; the count from Insert is not used.
        /// </summary>
        public async s.Threading.Tasks.Task<SolnonexValidador> InsertAsync(SolnonexValidador r)
        {
            try
            {
                int id = context.db.Insert(r);
                return await System.Threading.Tasks.Task.FromResult(r);
            }
            catch (s.Exception ex)
            {

                throw ex;
            }
        }


        /// <summary>
        /// Validators whose usuario holds the term; the term is uppercased and wrapped in %
        /// wildcards, and a null term throws.
        /// </summary>
        public async s.Threading.Tasks.Task<List<SolnonexValidador>> GetNomeAsync(string serach)
        {
            try
            {
                // The term is bound through the ? placeholder rather than concatenated into the
                // SQL text; e.g. "ana" is sent as "%ANA%".
                List<SolnonexValidador> list = context.db.Query<SolnonexValidador>("SELECT * FROM SolnonexValidador WHERE usuario LIKE ?", "%" + serach.ToUpper() + "%").ToList();
                return await System.Threading.Tasks.Task.FromResult(list);
            }
            catch (s.Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// True only when InsertAll reports exactly one row, so inserting a list of three
        /// validators gives false even when all three are stored.
        /// </summary>
        public async s.Threading.Tasks.Task<bool> InsertAsync(List<SolnonexValidador> r)
        {
            try
            {
                int id = context.db.InsertAll(r,true);
                return await System.Threading.Tasks.Task.FromResult(id == 1 ? true : false);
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
        /// Upsert keyed on id: an existing validator with that id is updated, otherwise r is
        /// inserted; returns true whenever nothing throws.
        /// </summary>
        public async s.Threading.Tasks.Task<bool> UpdateAsync(SolnonexValidador r)
        {
            try
            {
                SolnonexValidador exit = context.db.Table<SolnonexValidador>().FirstOrDefault(c => c.id == r.id);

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
            catch (s.Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Closes and disposes the connection; later calls on this instance would use a closed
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
