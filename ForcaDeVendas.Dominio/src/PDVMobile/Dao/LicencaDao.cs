/*
 * Persists Licenca records in SQLite through an owned ContextPdvMobile, and looks a licence up by
 * codigo, by idDispositivo or by chave. It implements only IDisposable, so callers use it directly
 * rather than through IDataActionDb. Two upserts exist: UpdateAsync matches on codigo and
 * InserUpdateForChaveAsync on chave; both print failures to the console and return false. All work
 * runs synchronously behind completed Tasks, and Dispose closes the connection.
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
    public class LicencaDao : IDisposable
    {
        /// <summary>
        /// Assigned once in a constructor and shared by every method until Dispose.
        /// </summary>
        readonly private ContextPdvMobile context;
        public LicencaDao()
        {
            context = new ContextPdvMobile();
        }

        public LicencaDao(string pathDatabase)
        {
            context = new ContextPdvMobile(pathDatabase);
        }

        public async Task<bool> DeleteAllAsync()
        {
            var result = context.db.DeleteAll<Licenca>();
            if (result.Equals(1))
                return await Task.FromResult(true);
            else
                return await Task.FromResult(false);
        }

        /// <summary>
        /// True when exactly one row was removed for r's primary key.
        /// </summary>
        public async Task<bool> DeleteAsync(Licenca r)
        {
            var result = context.db.Delete(r);
            if (result.Equals(1))
                return await Task.FromResult(true);
            else
                return await Task.FromResult(false);
        }

        public async Task<List<Licenca>> GetListAsync()
        {
            var result = context.db.Table<Licenca>().ToList();
            return await Task.FromResult(result);
        }

        public async Task<Licenca> InsertAsync(Licenca r)
        {
            try
            {
                // Returns the same instance, so values the insert sets on it reach the caller.
                var result = context.db.Insert(r);
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Upsert by codigo: update when a stored licence has r's codigo, insert otherwise; an
        /// exception is printed to the console and turned into false.
        /// </summary>
        public async Task<bool> UpdateAsync(Licenca r)
        {
            try
            {
                var exit = context.db.Table<Licenca>().FirstOrDefault(c => c.codigo == r.codigo);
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
                System.Console.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Matches on chave instead of codigo. When a licence with that chave exists, its codigo is
        /// copied onto r so the update lands on the stored row even if r arrived with another
        /// codigo. Example: stored row codigo 5, chave K; an incoming r with codigo 0 and chave K
        /// is written with codigo 5. No match inserts r.
        /// </summary>
        public async Task<bool> InserUpdateForChaveAsync(Licenca r)
        {
            try
            {
                var exit = context.db.Table<Licenca>().FirstOrDefault(c => c.chave == r.chave);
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
                System.Console.WriteLine(ex.Message);
                return false;
            }
        }

        public void Dispose()
        {
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }

        public async Task<Licenca> GetAsync(int id)
        {
            try
            {
                // Returns null when no licence has that codigo.
                return await Task.FromResult(context.db.Table<Licenca>().Where(r => r.codigo == id).FirstOrDefault());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Finds the first licence registered for the given device identifier, or null when none is
        /// stored.
        /// </summary>
        public async Task<Licenca> GetAsync(String idDispositivo)
        {
            try
            {
                return await Task.FromResult(context.db.Table<Licenca>().Where(r => r.idDispositivo == idDispositivo).FirstOrDefault());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> InsertAsync(List<Licenca> r)
        {
            try
            {
                var result = context.db.InsertAll(r, true);
                return await Task.FromResult(result == 1 ? true : false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
