/*
 * Reads and writes Funcionario rows through a ContextPdvMobile owned by each instance,
 * implementing IDataActionDb for that type. Most reads keep only rows with ativo true, so a row
 * with ativo false stays in the table but is not returned by GetAsync, the list methods or the
 * store lookups, while DeleteAsync and UpdateAsync still reach it. The database calls run
 * synchronously and the returned tasks are already complete. Dispose closes the instance's
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Dominio.Interfaces;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class FuncionarioDao : IDataActionDb<Funcionario>
    {
        /// <summary>
        /// Connection owner for every method of this instance; it is created in the constructor and
        /// closed in Dispose.
        /// </summary>
        ContextPdvMobile context;

        public FuncionarioDao()
        {
            context = new ContextPdvMobile();
        }

        /// <summary>
        /// Opens the context on the database file at pathDatabase instead of the context's default.
        /// </summary>
        public FuncionarioDao(string pathDatabase)
        {
            context = new ContextPdvMobile(pathDatabase);
        }

        public async Task<bool> DeleteAsync(Funcionario r)
        {
            int codigo = context.db.Delete(r);
            // True only when exactly one row was deleted; no matching row gives false.
            if (codigo.Equals(1))
            {
                return await Task.FromResult(true);
            }
            return await Task.FromResult(false);
        }

        public async Task<bool> DeleteAllAsync()
        {
            int codigo = context.db.DeleteAll<Funcionario>();
            // A count of 0 from an empty table is still reported as success.
            if (codigo >= 0)
            {
                return await Task.FromResult(true);
            }
            return await Task.FromResult(false);
        }

        public async Task<Funcionario> GetAsync(int id)
        {
            try
            {
                // A row whose codigo exists but whose ativo is false yields null, just as a
                // missing codigo does.
                return await Task.FromResult(context.db.Table<Funcionario>().Where(r => r.codigo == id && r.ativo == true).FirstOrDefault());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<Funcionario>> GetListAsync()
        {
            List<Funcionario> list = context.db.Table<Funcionario>()
                .Where(r => r.ativo == true)
                .ToList();
            return await Task.FromResult(list);
        }

        public async Task<List<Funcionario>> GetListMaxAsync(int id, int max)
        {
            // Key-set paging over active rows only: codes above id, ascending, up to max; inactive
            // rows are skipped, so returned codes can have gaps.
            List<Funcionario> list = context.db.Table<Funcionario>()
                .Where(r => r.codigo > id && r.ativo == true)
                .OrderBy(r => r.codigo)
                .Take(max)
                .ToList();
            return await Task.FromResult(list);
        }

        public async Task<List<Funcionario>> GetCodigoLojaAsync(int codigoLoja)
        {
            try
            {
                // Exact match on codigoloja among active rows, sorted by nome for display.
                List<Funcionario> list = context.db.Table<Funcionario>()
                    .Where(r => r.codigoloja == codigoLoja && r.ativo == true)
                    .OrderBy(r=>r.nome)
                    .ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<Funcionario>> GetLojaAsync(string tokenLoja)
        {
            try
            {
                // Same as the store-code lookup but keyed by tokenLoja, compared by exact
                // equality.
                List<Funcionario> list = context.db.Table<Funcionario>()
                    .Where(r => r.tokenLoja == tokenLoja && r.ativo == true)
                    .OrderBy(r => r.nome)
                    .ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<Funcionario>> GetListSearchAsync(string valor)
        {
            try
            {                
                // nome matches anywhere, while apelido and codigo match only as a prefix: valor
                // "12" binds "%12%", "12%" and "12%".
                string sqlQuery = "SELECT * FROM Funcionarios WHERE ativo=1 AND nome like ? OR apelido like ? OR codigo like ? ORDER BY nome";
                // The in-memory OrderBy on codigo replaces the SQL ORDER BY nome, so the caller
                // receives the list sorted by codigo.
                List<Funcionario> list = context.db.Query<Funcionario>(sqlQuery, "%" + valor + "%", valor + "%", valor + "%").OrderBy(r => r.codigo).ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<Funcionario> InsertAsync(Funcionario r)
        {
            try
            {
                // The Insert count is not used; the same object r is returned.
                int id = context.db.Insert(r);
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> InsertAsync(List<Funcionario> r)
        {
            try
            {
                // True only when the inserted count equals the list size, e.g. 3 of 3.
                int id = context.db.InsertAll(r, true);
                return await Task.FromResult((id == r.Count) ? true : false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> UpdateAsync(Funcionario r)
        {
            try
            {
                // The lookup by codigo has no ativo filter, so an inactive row with that codigo is
                // updated rather than inserted a second time.
                var exit = context.db.Table<Funcionario>().FirstOrDefault(c => c.codigo == r.codigo);

                if (exit != null)
                {
                    r.codigo = exit.codigo;
                    context.db.Update(r);
                }
                else
                {
                    context.db.Insert(r);
                }
                // True for both the update and the insert branch; errors reach the caller as
                // exceptions.
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void Dispose()
        {
            // Releases the connection; the instance is unusable after this.
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
