/*
 * Stores Nfce records in SQLite through an owned ContextPdvMobile, using CodigoPedidoErp as the
 * key for GetAsync, the upsert and batching. It also finds a record by a four-field match (store,
 * ERP order, NFC-e number and series) or by a partial, upper-cased name and state through raw SQL.
 * Everything runs synchronously behind completed Tasks, failures propagate, and Dispose closes the
 * connection.
 */
using ForcaDeVendas.Dominio.Interfaces;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class NfceDao : IDataActionDb<Nfce>
    {
        private ContextPdvMobile context;
        public NfceDao()
        {
            context = new ContextPdvMobile();
        }

        public NfceDao(string pathDatabase)
        {
            context = new ContextPdvMobile(pathDatabase);
        }
        public async Task<bool> DeleteAsync(Nfce r)
        {
            // True only when exactly one row was removed for r's primary key.
            var result = context.db.Delete(r);
            if (result.Equals(1))
                return await Task.FromResult(true);
            else
                return await Task.FromResult(false);
        }

        public async Task<bool> DeleteAllAsync()
        {
            // True once the table has been cleared, whatever the number of rows removed.
            var result = context.db.DeleteAll<Nfce>();
            if (result >= 0)
                return await Task.FromResult(true);
            else
                return await Task.FromResult(false);
        }

        public async Task<Nfce> GetAsync(int id)
        {
            try
            {
                // id is matched against CodigoPedidoErp; null when no record has it.
                return await Task.FromResult(context.db.Table<Nfce>().Where(r => r.CodigoPedidoErp == id).FirstOrDefault());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<Nfce>> GetListAsync()
        {
            var result = context.db.Table<Nfce>().ToList();
            return await Task.FromResult(result);
        }

        public async Task<Nfce> GetNomeAsync(string nome, string estado)
        {
            try
            {
                // Both terms are upper-cased and wrapped in % so they match anywhere in the
                // column; e.g. "silva" and "sp" become "%SILVA%" and "%SP%". Values go in as ?
                // parameters, not spliced into the SQL. A null nome or estado throws on ToUpper.
                // Only the first returned row is kept, and no ORDER BY fixes which one that is.
                var result = context.db.Query<Nfce>("SELECT * FROM Nfce WHERE nome LIKE ? AND estado LIKE ?", "%" + nome.ToUpper() + "%", "%" + estado.ToUpper() + "%").ToList();
                return await Task.FromResult(result.FirstOrDefault());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<Nfce> FirstAsync(int CodigoLoja, int CodigoPedidoErp, int NumeroNfce, int SerieNfce)
        {
            try
            {
                // All four values must match at once; otherwise null is returned.
                var dataSet = context.db.Table<Nfce>().FirstOrDefault(c =>
                  c.codigoLoja == CodigoLoja
                  && c.CodigoPedidoErp == CodigoPedidoErp
                  && c.NumeroNfce == NumeroNfce
                  && c.SerieNfce == SerieNfce
                  );
                return await Task.FromResult(dataSet);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<Nfce> InsertAsync(Nfce Nfce)
        {
            try
            {
                // Returns the same instance passed in, with whatever the insert set on it.
                var result = context.db.Insert(Nfce);
                return await Task.FromResult(Nfce);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> InsertAsync(List<Nfce> r)
        {
            try
            {
                var result = context.db.InsertAll(r, true);
                // True only when every record in the list was inserted.
                return await Task.FromResult(result == r.Count ? true : false);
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

        /// <summary>
        /// Upsert keyed by CodigoPedidoErp: updates when a record with that value exists, else
        /// inserts. The method is not async, so an exception is thrown directly to the caller
        /// instead of inside a faulted Task.
        /// </summary>
        public Task<bool> UpdateAsync(Nfce r)
        {
            try
            {
                var existente = context.db.Table<Nfce>().FirstOrDefault(c => c.CodigoPedidoErp == r.CodigoPedidoErp);
                if (existente != null)
                {
                    r.CodigoPedidoErp = existente.CodigoPedidoErp;
                    context.db.Update(r);
                }
                else
                {
                    context.db.Insert(r);
                }
                return Task.FromResult(true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void Dispose()
        {
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }
        public async Task<List<Nfce>> GetListMaxAsync(int id, int max)
        {
            // Up to max records with CodigoPedidoErp above id, ascending; e.g. id 0, max 100 gives
            // the first hundred, and the last CodigoPedidoErp returned starts the next batch.
            var result = context.db.Table<Nfce>().Where(r => r.CodigoPedidoErp > id).OrderBy(r => r.CodigoPedidoErp).Take(max).ToList();
            return await Task.FromResult(result);
        }
    }
}
