/*
 * Keeps SolnonexMedia records through a connection held by a ContextPdvMobile created per
 * instance. Each record carries a numeric codigo and a string idGuid. A record is tied to another
 * record either by the tabela and codigoTabela pair or by idGuidTabela, and the two internal
 * queries list the records attached that way. InsertOrUpdateAsync matches existing rows by idGuid,
 * not by codigo, and copies the stored codigo into the incoming object before updating. All
 * queries run synchronously inside completed tasks, and Dispose closes the connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class SolnonexMediaDao : IDisposable
    {

        /// <summary>
        /// One context per instance, released in Dispose.
        /// </summary>
        ContextPdvMobile context;
        public SolnonexMediaDao()
        {
            context = new ContextPdvMobile();
        }
        public SolnonexMediaDao(string pathDatabase)
        {
            context = new ContextPdvMobile(pathDatabase);
        }
        /// <summary>
        /// DeleteAll returns the number of rows removed, so this reports true for any count;
        /// an empty table or several rows both give true.
        /// </summary>
        public async Task<bool> DeleteAllAsync()
        {
            int codigo = context.db.DeleteAll<SolnonexMedia>();
            if (codigo >= 0) { return await System.Threading.Tasks.Task.FromResult(true); };
            return await System.Threading.Tasks.Task.FromResult(false);
        }
        /// <summary>
        /// True only when Delete reports exactly one affected row; a record not in the table gives
        /// false.
        /// </summary>
        public async Task<bool> DeleteAsync(SolnonexMedia r)
        {
            int codigo = context.db.Delete(r);
            if (codigo.Equals(1)) { return await System.Threading.Tasks.Task.FromResult(true); };
            return await System.Threading.Tasks.Task.FromResult(false);
        }

        /// <summary>
        /// Lookup by numeric codigo; the task carries null when no row matches.
        /// </summary>
        public async Task<SolnonexMedia> GetAsync(int codigo)
        {
            try
            {
                return await Task.FromResult(context.db.Table<SolnonexMedia>().FirstOrDefault(r => r.codigo == codigo));
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Lookup by idGuid, the key InsertOrUpdateAsync also matches on; null when absent.
        /// </summary>
        public async Task<SolnonexMedia> GetAsync(string idGuid)
        {
            try
            {
                return await Task.FromResult(context.db.Table<SolnonexMedia>().FirstOrDefault(r => r.idGuid == idGuid));
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// All records regardless of which table row they belong to.
        /// </summary>
        public async Task<List<SolnonexMedia>> GetListAsync()
        {
            List<SolnonexMedia> list = context.db.Table<SolnonexMedia>().ToList();
            return await Task.FromResult(list);
        }

        /// <summary>
        /// Returns the same object; the count from Insert is not used.
        /// </summary>
        public async Task<SolnonexMedia> InsertAsync(SolnonexMedia r)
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
        /// <summary>
        /// InsertAll returns the number of rows inserted, so true only when every item of the list
        /// was inserted; the second argument wraps the insert in one transaction.
        /// </summary>
        public async Task<bool> InsertAsync(List<SolnonexMedia> r)
        {
            try
            {
                int id = context.db.InsertAll(r, true);
                return await Task.FromResult(id == r.Count ? true : false);
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        public async Task<SolnonexMedia> InsertOrUpdateAsync(SolnonexMedia r)
        {
            try
            {
                // The stored row is searched by idGuid, so a record arriving with a different or
                // unset codigo still finds its row.
                SolnonexMedia exit = null;

                if (exit == null)
                    exit = context.db.Table<SolnonexMedia>().FirstOrDefault(c => c.idGuid == r.idGuid);

                if (exit != null)
                {
                    // Copies the stored codigo into r so that Update writes over the row found by
                    // idGuid; e.g. an incoming codigo of 0 becomes the stored 42 before updating.
                    r.codigo = exit.codigo;
                    context.db.Update(r);
                }
                else
                {
                    context.db.Insert(r);
                }

                // The returned object is r itself, with codigo taken from the stored row whenever
                // one matched.
                return r;
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Closes and disposes the connection; the instance must not be used afterwards.
        /// </summary>
        public void Dispose()
        {
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }



        //Acessorios

        internal async Task<List<SolnonexMedia>> GetListTabela(string tabela, int codigoTabela)
        {
            try
            {

                // Records attached to one row of another table: both the table name and that row's
                // number must match; no match gives an empty list.
                return await Task.FromResult(context.db.Table<SolnonexMedia>().Where(r => r.tabela == tabela && r.codigoTabela == codigoTabela).ToList());
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }



        /// <summary>
        /// Records attached by the guid of the owning row instead of the tabela and codigoTabela
        /// pair; no match gives an empty list.
        /// </summary>
        internal async Task<List<SolnonexMedia>> GetListIdGuidTabela(string idGuidTabela)
        {
            try
            {

                return await Task.FromResult(context.db.Table<SolnonexMedia>().Where(r => r.idGuidTabela == idGuidTabela).ToList());
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
    }
}
