/*
 * Reads and writes MobileDispositivo records in the SQLite database opened by a private
 * ContextPdvMobile, looking them up by codigo. Every method runs synchronously and returns a
 * completed Task. Unlike ItensPedidoDao, its UpdateAsync rethrows failures rather than returning
 * false. Dispose closes the connection the instance owns.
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
    public class LiberacaoMobileDao : IDataActionDb<MobileDispositivo>
    {
        private ContextPdvMobile context;
        public LiberacaoMobileDao()
        {
            context = new ContextPdvMobile();
        }

        public LiberacaoMobileDao(string pathDatabase)
        {
            context = new ContextPdvMobile(pathDatabase);
        }
        /// <summary>
        /// Deletion is matched by the object's primary key; true only when exactly one row was
        /// removed.
        /// </summary>
        public async Task<bool> DeleteAsync(MobileDispositivo r)
        {
            var result = context.db.Delete(r);
            if (result.Equals(1))
                return await Task.FromResult(true);
            else
                return await Task.FromResult(false);
        }

        public async Task<bool> DeleteAllAsync()
        {
            // True when the delete completes, whatever the number of rows removed.
            var result = context.db.DeleteAll<MobileDispositivo>();
            if (result >= 0)
                return await Task.FromResult(true);
            else
                return await Task.FromResult(false);
        }

        public async Task<MobileDispositivo> GetAsync(int id)
        {
            try
            {
                // Returns null when no device has that codigo.
                return await Task.FromResult(context.db.Table<MobileDispositivo>().Where(r => r.codigo == id).FirstOrDefault());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public async Task<List<MobileDispositivo>> GetListAsync()
        {
            var result = context.db.Table<MobileDispositivo>().ToList();
            return await Task.FromResult(result);
        }

        public async Task<List<MobileDispositivo>> GetListMaxAsync(int id, int max)
        {
            // Returns at most max devices with codigo greater than id, ascending; e.g. id 100, max
            // 20 yields codigo 101 onward, up to 20 rows. The list is empty once id is at or past
            // the largest codigo.
            var result = context.db.Table<MobileDispositivo>().Where(r => r.codigo > id).OrderBy(r => r.codigo).Take(max).ToList();
            return await Task.FromResult(result);
        }

        public async Task<MobileDispositivo> InsertAsync(MobileDispositivo r)
        {
            try
            {
                // Returns the same object that was inserted, with whatever the insert set on it.
                var result = context.db.Insert(r);
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> InsertAsync(List<MobileDispositivo> r)
        {
            try
            {
                var result = context.db.InsertAll(r, true);
                // The count is compared with the list size, so true only when every element was inserted.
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
        /// Updates the stored row with r's codigo, or inserts r when none exists; exceptions
        /// propagate to the caller.
        /// </summary>
        public async Task<bool> UpdateAsync(MobileDispositivo r)
        {
            try
            {
                var exit = context.db.Table<MobileDispositivo>().FirstOrDefault(c => c.codigo == r.codigo);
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

        public void Dispose()
        {
            // After the connection is closed, further calls on this instance fail.
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
