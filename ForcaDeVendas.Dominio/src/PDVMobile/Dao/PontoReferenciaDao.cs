/*
 * Stores and reads PontoReferencia rows, each carrying a pedidoCodigo, through the db handle of a
 * ContextPdvMobile created for each instance. Methods run their queries synchronously and return
 * completed Tasks. Rows are read by codigo, by pedidoCodigo or in pages ordered by codigo. Writes
 * include single and batch inserts, an update-or-insert keyed on codigo, and two deletes: one by
 * entity and one that first looks the row up by pedidoCodigo.
 */
using ForcaDeVendas.Dominio.Interfaces;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class PontoReferenciaDao : IDataActionDb<PontoReferencia>, IDisposable
    {
        /// <summary>
        /// Set by either constructor to a new ContextPdvMobile, and closed by Dispose.
        /// </summary>
        ContextPdvMobile context;
        public PontoReferenciaDao()
        {
            this.context = new ContextPdvMobile();
        }

        public PontoReferenciaDao(string pathDatabse)
        {
            this.context = new ContextPdvMobile(pathDatabse);
        }

        public async Task<bool> DeleteAllAsync()
        {
            // True when the delete-all completes, whether the table held zero, one or several
            // rows.
            var codigo = context.db.DeleteAll<PontoReferencia>();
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
        /// True only when Delete reports exactly one row removed.
        /// </summary>
        public async Task<bool> DeleteAsync(PontoReferencia r)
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

        /// <summary>
        /// The id argument is compared with codigo, so callers pass a codigo here; null when none
        /// matches.
        /// </summary>
        public async Task<PontoReferencia> GetAsync(int id)
        {
            try
            {
                return await Task.FromResult(context.db.Table<PontoReferencia>().FirstOrDefault(r => r.codigo == id));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the first row whose pedidoCodigo equals id, or null; no ordering is applied, so
        /// if several rows share that pedidoCodigo the one returned is not fixed here.
        /// </summary>
        public async Task<PontoReferencia> GetForPedidoAsync(int id)
        {
            try
            {
                return await Task.FromResult(context.db.Table<PontoReferencia>().FirstOrDefault(r => r.pedidoCodigo == id));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<PontoReferencia>> GetListAsync()
        {
            var r = context.db.Table<PontoReferencia>().ToList();
            return await Task.FromResult(r);
        }

        /// <summary>
        /// Up to max rows with codigo greater than id, ascending by codigo. Example: codigos 3, 8,
        /// 11 and 15 with id 8 and max 2 give 11 and 15.
        /// </summary>
        public async Task<List<PontoReferencia>> GetListMaxAsync(int id, int max)
        {
            var r = context.db.Table<PontoReferencia>().Where(r => r.codigo > id).OrderBy(r => r.codigo).Take(max).ToList();
            return await Task.FromResult(r);
        }

        public async Task<PontoReferencia> InsertAsync(PontoReferencia r)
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

        public Task save()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Update-or-insert keyed on codigo: a row with the same codigo is updated, otherwise r is
        /// inserted. The result is true whenever no exception escapes.
        /// </summary>
        public async Task<bool> UpdateAsync(PontoReferencia r)
        {
            try
            {
                var exit = context.db.Table<PontoReferencia>().FirstOrDefault(c => c.codigo == r.codigo);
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
        /// Deletes by pedidoCodigo rather than by entity: finds the first matching row and deletes
        /// it. Returns false when no row matches or the delete count is not 1, and removes at most
        /// one row per call even if several share the pedidoCodigo.
        /// </summary>
        public async Task<bool> DeleteAsync(int pedidoId)
        {
            try
            {
                var exit = context.db.Table<PontoReferencia>().FirstOrDefault(c => c.pedidoCodigo == pedidoId);
                if (exit == null)
                {
                    return await Task.FromResult(false);
                }
                else
                {
                    var codigo = context.db.Delete(exit);
                    if (codigo.Equals(1))
                    {
                        return await Task.FromResult(true);
                    }
                    else
                    {
                        return await Task.FromResult(false);
                    }

                }
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> InsertAsync(List<PontoReferencia> r)
        {
            try
            {
                // Inside one transaction. The result is true only when every row in the list was
                // inserted.
                var id = context.db.InsertAll(r, true);
                // Example: a 3-item list with 3 rows inserted gives true; an empty list gives true
                // as well, since 0 equals 0.
                return await Task.FromResult(id == r.Count ? true : false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Closes and then disposes the db connection; the instance is not usable afterwards.
        /// </summary>
        public void Dispose()
        {
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
