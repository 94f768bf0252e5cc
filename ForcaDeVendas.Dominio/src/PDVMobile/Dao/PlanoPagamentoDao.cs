/*
 * Reads and writes PlanoPagamento rows through the db handle of a ContextPdvMobile, opened at its
 * default location or at a database path the caller gives. Every method runs its query
 * synchronously and wraps the result in a completed Task, so awaiting it does not move the work
 * off the caller's thread. Lookups go by id, by the codigoLoja and codigoPrazo pair, by
 * codigoLoja, by customer through a join with ClienteFormaPagamento, or in pages ordered by
 * codigo. Writes cover single and batch inserts, an update-or-insert and deletes, and Dispose
 * closes the connection, after which the instance should not be used.
 */
using ForcaDeVendas.Dominio.Interfaces;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class PlanoPagamentoDao : IDataActionDb<PlanoPagamento>, IDisposable
    {
        /// <summary>
        /// Each constructor creates a new ContextPdvMobile for this instance, and Dispose closes
        /// the db it exposes.
        /// </summary>
        ContextPdvMobile context;
        public PlanoPagamentoDao()
        {
            this.context = new ContextPdvMobile();
        }

        public PlanoPagamentoDao(string pathDatabse)
        {
            this.context = new ContextPdvMobile(pathDatabse);
        }

        /// <summary>
        /// Returns true only when Delete reports exactly one row; a count of 0 gives false.
        /// </summary>
        public async Task<bool> DeleteAsync(PlanoPagamento r)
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
            // DeleteAll returns how many rows were removed, so this reports true for any count,
            // including an empty table or a table with several rows.
            var codigo = context.db.DeleteAll<PlanoPagamento>();
            if (codigo >= 0)
            {
                return await Task.FromResult(true);
            }
            else
            {
                return await Task.FromResult(false);
            }
        }

        /// <summary>
        /// Matches on id, not codigo, and returns null when no row has that id.
        /// </summary>
        public async Task<PlanoPagamento> GetAsync(int id)
        {
            try
            {
                return await Task.FromResult(context.db.Table<PlanoPagamento>().FirstOrDefault(r => r.id == id));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// SingleOrDefault returns null when nothing matches and throws when more than one row
        /// shares the same codigoLoja and codigoPrazo, so the pair is expected to be unique in the
        /// table.
        /// </summary>
        public async Task<PlanoPagamento> GetAsync(int codigoLoja, int codigoPrazo)
        {
            try
            {
                return await Task.FromResult(context.db.Table<PlanoPagamento>().SingleOrDefault(r => r.codigoLoja == codigoLoja && r.codigoPrazo == codigoPrazo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Loads every row for codigoLoja first; when modoOff is true a second in-memory filter
        /// keeps only rows whose vendaExterna is "S". Example: 5 rows for codigoLoja 2, 3 of them
        /// with "S", gives 3 rows in off mode and 5 otherwise.
        /// </summary>
        public async Task<List<PlanoPagamento>> GetListAsync(int codigoLoja, bool modoOff = false)
        {
            List<PlanoPagamento> formasPagamento = context.db.Table<PlanoPagamento>().Where(r => (r.codigoLoja == codigoLoja)).ToList();

            if (modoOff)
                formasPagamento = formasPagamento.Where(r => r.vendaExterna == "S").ToList();

            return await Task.FromResult(formasPagamento);
        }

        public async Task<List<PlanoPagamento>> GetForClienteAsync(int codigoCliente, int codigoLoja)
        {
            try
            {
                // The placeholders bind in order: the first ? takes codigoCliente and the second
                // codigoLoja. The join links P.codigo to C.codigoForma, so only plans listed for
                // that customer come back, sorted by nome; a plan listed twice for the same
                // customer appears twice.
                var sqlQuery = "SELECT P.* " +
                               "FROM PlanoPagamentos P " +
                               "INNER JOIN ClienteFormaPagamento C " +
                               "ON P.codigo = C.codigoForma " +
                               "WHERE C.codigoCliente=? AND P.codigoLoja =? " +
                               "ORDER BY P.nome";
                var list = context.db.Query<PlanoPagamento>(sqlQuery, codigoCliente, codigoLoja).ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<PlanoPagamento>> GetListAsync()
        {
            var r = context.db.Table<PlanoPagamento>().ToList();
            return await Task.FromResult(r);
        }

        /// <summary>
        /// Keyset paging: up to max rows whose codigo is greater than id, in ascending codigo
        /// order, so passing the last codigo of one page fetches the next. Example: codigos 1 to
        /// 10, id 4 and max 3 give 5, 6 and 7.
        /// </summary>
        public async Task<List<PlanoPagamento>> GetListMaxAsync(int id, int max)
        {
            var r = context.db.Table<PlanoPagamento>().Where(r => r.codigo > id).OrderBy(r => r.codigo).Take(max).ToList();
            return await Task.FromResult(r);
        }

        /// <summary>
        /// Returns the same instance that was passed in, so the caller sees whatever state it holds
        /// after the insert; a failure surfaces only as an exception.
        /// </summary>
        public async Task<PlanoPagamento> InsertAsync(PlanoPagamento r)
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

        public async Task<bool> InsertAsync(List<PlanoPagamento> r)
        {
            try
            {
                // InsertAll returns the number of rows inserted, so the result is true when every
                // item was inserted. The true argument runs the whole batch in a single transaction.
                var id = context.db.InsertAll(r, true);
                // Example: a list of 4 that inserts 4 rows gives true; an empty list compares 0
                // with 0 and also gives true.
                return await Task.FromResult(id == r.Count ? true : false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Always throws NotSupportedException, so no caller can rely on it to persist anything.
        /// </summary>
        public Task save()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Update-or-insert keyed on id: when a row with r.id exists, r takes that row's codigo
        /// before Update, so the stored codigo is kept even if the caller changed it; otherwise r
        /// is inserted. Returns true in both branches without checking how many rows were affected.
        /// </summary>
        public async Task<bool> UpdateAsync(PlanoPagamento r)
        {
            try
            {
                var exit = context.db.Table<PlanoPagamento>().FirstOrDefault(c => c.id == r.id);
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
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Closes and then disposes the db; the instance should not be used after this.
        /// </summary>
        public void Dispose()
        {
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
