/*
 * Reads and writes Cliente rows through a ContextPdvMobile connection that the constructor opens
 * and Dispose closes; each query runs synchronously and returns an already completed task. Lookups
 * go by codigo or cnpjCpf, paged reads go by ascending codigo, and one filter picks rows not yet
 * flagged as synced. The search methods run SQL against the Clientes table, re-sort the results by
 * codigo in memory and attach each client's titles through a TitulosDao. UpdateAsync acts as an
 * upsert that prefers the API code over codigo to find the stored row.
 */
using ForcaDeVendas.Dominio.Interfaces;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class ClientesDao : IDisposable
    {
        private ContextPdvMobile context;

        public ClientesDao()
        {
            context = new ContextPdvMobile();
        }

        public ClientesDao(string pathDatabase)
        {
            context = new ContextPdvMobile(pathDatabase);
        }

        public async Task<bool> DeleteAllAsync()
        {
            // Any non-negative deleted count is success, so clearing an empty table returns true.
            var codigo = context.db.DeleteAll<Cliente>();

            if (codigo >= 0)
            {
                return await Task.FromResult(true);
            }

            return await Task.FromResult(false);
        }

        public async Task<bool> DeleteAsync(Cliente r)
        {
            // Returns true only when exactly one row was removed; 0 means r matched no row.
            var codigo = context.db.Delete(r);

            if (codigo.Equals(1))
            {
                return await Task.FromResult(true);
            }

            return await Task.FromResult(false);
        }

        /// <summary>
        /// Returns the first client whose cnpjCpf equals the argument exactly, or null.
        /// GetCnpjCpfAsync runs the same query.
        /// </summary>
        public async Task<Cliente> GetForCnpjCpfAsync(string cnpjCpf)
        {
            try
            {
                var r = context.db.Table<Cliente>().Where(r => r.cnpjCpf == cnpjCpf).FirstOrDefault();
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<Cliente> GetAsync(long id)
        {
            try
            {
                var r = context.db.Table<Cliente>().Where(r => r.codigo == id).FirstOrDefault();
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<Cliente>> GetListAsync()
        {
            var list = context.db.Table<Cliente>().ToList();

             return await Task.FromResult(list);
        }

        public async Task<List<Cliente>> GetListNovoAsync()
        {
            // Selects rows that have sincronizadoErp set to false and codigoClienteApi still 0;
            // both conditions must hold.
            var list = context.db.Table<Cliente>().Where(r => r.sincronizadoErp == false&& r.codigoClienteApi == 0).ToList();

            return await Task.FromResult(list);
        }

        internal async Task<Cliente> GetCnpjCpfAsync(string cnpjCpf)
        {
            try
            {
                var r = context.db.Table<Cliente>().Where(r => r.cnpjCpf == cnpjCpf).FirstOrDefault();
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<Cliente>> GetListMaxAsync(int id, int max)
        {
            // This is key-set paging by codigo. Example: id 100 and max 50 return up to 50 clients
            // with codigo above 100, in ascending order.
            var list = context.db.Table<Cliente>().Where(r => r.codigo > id).OrderBy(r => r.codigo).Take(max).ToList();

            return await Task.FromResult(list);
        }

        public async Task<Cliente> InsertAsync(Cliente r)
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

        public async Task<bool> InsertAsync(List<Cliente> r)
        {
            try
            {
                var id = context.db.InsertAll(r);

                return await Task.FromResult(id == r.Count ? true : false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> UpdateAsync(Cliente r)
        {
            try
            {
                Cliente exit = null;
                // The lookup by codigoClienteApi runs only when r carries an API code (> 0). If r
                // has none, or no row has that code, the local codigo is used. Example: with
                // codigoClienteApi 0, the method goes straight to the codigo lookup.
                if (r.codigoClienteApi > 0)
                    exit = context.db.Table<Cliente>().Where(c => c.codigoClienteApi == r.codigoClienteApi).FirstOrDefault();
                
                if (exit == null)
                    exit = context.db.Table<Cliente>().Where(c => c.codigo == r.codigo).FirstOrDefault();

                if (exit != null)
                {
                    // Copying the stored codigo into r makes Update rewrite the row that was
                    // found, even when the match came from the API code and r arrived with another
                    // codigo.
                    r.codigo = exit.codigo;
                    context.db.Update(r);
                }
                else
                    context.db.Insert(r);

                return true;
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

        public async Task<List<Cliente>> GetListSearchAsync(string valor)
        {
            try
            {
                // nome matches anywhere in the text, while cnpjCpf, codigo, razao and cidade match
                // only as prefixes. Example: valor "Ana" becomes "%Ana%" for nome and "Ana%" for
                // the other four columns.
                var sqlQuery = "SELECT * FROM Clientes WHERE nome like ? OR cnpjCpf like ? OR codigo like ? OR razao LIKE ? OR cidade LIKE ? ORDER BY nome";
                var prefixo = valor + "%";

                // The arguments must follow the order of the five placeholders. The in-memory
                // OrderBy re-sorts the list by codigo; because LINQ OrderBy is stable, only ties
                // keep the SQL nome order.
                var list = context.db.Query<Cliente>(sqlQuery, "%" + valor + "%", prefixo, prefixo, prefixo, prefixo).OrderBy(r => r.codigo).ToList();
                using (var prodLojasDao = new TitulosDao())
                {
                    // Sets listTitulos on each client from TitulosDao, looked up by the client's
                    // codigo.
                    list.ForEach(async r =>
                    {
                        r.listTitulos = await prodLojasDao.GetTituloPorClienteAsync(r.codigo);
                    });
                }
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        public async Task<List<Cliente>> GetListQueryAsync(string valor)
        {
            try
            {
                // valor is inserted verbatim as the whole WHERE condition, so the caller supplies
                // SQL text, and no parameters are bound.
                var sqlQuery = string.Format("SELECT * FROM Clientes WHERE {0} ORDER BY nome",valor);

                var list = context.db.Query<Cliente>(sqlQuery).OrderBy(r => r.codigo).ToList();
                using (var prodLojasDao = new TitulosDao())
                {
                    list.ForEach(async r =>
                    {
                        r.listTitulos = await prodLojasDao.GetTituloPorClienteAsync(r.codigo);
                    });
                }
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        public async Task<List<Cliente>> GetListSearchAsync(string valor, int diaVisita)
        {
            try
            {
                var args = new List<object>();
                // Selects the window of visit days from diaVisita to diaVisita + 7 inclusive; for
                // example, 3 gives days 3 through 10.
                var sqlQuery = string.Format("SELECT * FROM Clientes WHERE diaParaVisita>={0} AND  diaParaVisita<={1} ", diaVisita, diaVisita + 7);

                if (!string.IsNullOrEmpty(valor))
                {
                    // The text filters are joined with OR, so a row qualifies either by falling in
                    // the day window or by matching valor. The five args are added in placeholder
                    // order.
                    sqlQuery = string.Format("{0} OR nome like ? OR cnpjCpf like ? OR codigo like ? OR razao LIKE ? OR cidade LIKE ?",sqlQuery);
                    args.Add("%" + valor + "%");
                    args.Add(valor + "%");
                    args.Add(valor + "%");
                    args.Add(valor + "%");
                    args.Add(valor + "%");
                }

                sqlQuery = string.Format("{0} ORDER BY diaParaVisita ", sqlQuery);

                // When valor is empty there are no placeholders and args is empty. The result is
                // re-sorted by codigo, which replaces the diaParaVisita order.
                var list = context.db.Query<Cliente>(sqlQuery, args.ToArray()).OrderBy(r => r.codigo).ToList();
                using (var prodLojasDao = new TitulosDao())
                {
                    list.ForEach(async r =>
                    {
                        r.listTitulos = await prodLojasDao.GetTituloPorClienteAsync(r.codigo);
                    });
                }
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }

}
