/*
 * Reads and writes UsuarioErp rows through the db connection of a ContextPdvMobile, which each
 * instance creates in its constructor and closes in Dispose. Every method runs its query
 * synchronously on that connection and wraps the result with Task.FromResult, so awaiting gives an
 * already-completed task and the database work happens on the caller's thread. Besides basic
 * lookups, inserts and deletes, the class pages by ascending codigo, upserts by codigo and matches
 * a login by tokenLoja, upper-cased nome and the value Erp.Senha returns for the password. An
 * instance must not be used after Dispose.
 */
using ForcaDeVendas.Dominio.Interfaces;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ForcaDeVendas.Dominio.Helpers;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class UsuariosDao : IDataActionDb<UsuarioErp>, System.IDisposable
    {
        /// <summary>
        /// Owned by this instance: each constructor creates its own context, and Dispose closes and
        /// disposes its db connection.
        /// </summary>
        private ContextPdvMobile context;

        #region Construtores

        public UsuariosDao()
        {
            this.context = new ContextPdvMobile();
        }
        /// <summary>
        /// Opens the context on the database at pathDatabase instead of the default one used by the
        /// parameterless constructor.
        /// </summary>
        public UsuariosDao(string pathDatabase)
        {
            this.context = new ContextPdvMobile(pathDatabase);
        }
        #endregion


        #region Funcoes Basicas
        /// <summary>
        /// Returns true only when Delete reports exactly one affected row; a count of 0 gives false
        /// instead of throwing.
        /// </summary>
        public async Task<bool> DeleteAsync(UsuarioErp r)
        {
            int codigo = this.context.db.Delete(r);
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
        /// DeleteAll returns the number of rows removed, so any non-negative count, including zero
        /// for an empty table, reports true.
        /// </summary>
        public async Task<bool> DeleteAllAsync()
        {
            int codigo = this.context.db.DeleteAll<UsuarioErp>();
            if (codigo >= 0)
            {
                return await Task.FromResult(true);
            }
            else
            {
                return await Task.FromResult(false);
            }
        }

        public async Task<UsuarioErp> GetAsync(int id)
        {
            try
            {
                // FirstOrDefault yields null when no row has this codigo, so callers must check
                // for null.
                return await Task.FromResult(this.context.db.Table<UsuarioErp>().FirstOrDefault(r => r.codigo == id));
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
        public async Task<List<UsuarioErp>> GetListAsync()
        {
            List<UsuarioErp> r = this.context.db.Table<UsuarioErp>().ToList();
            return await Task.FromResult(r);
            
        }
        public async Task<List<UsuarioErp>> GetListAsync(int codigoLoja)
        {
            // Filters by codigoLoja and returns an empty list, not null, when no row matches.
            List<UsuarioErp> r = this.context.db.Table<UsuarioErp>().Where(r => r.codigoLoja == codigoLoja).ToList();
            return await Task.FromResult(r);
        }
        public async Task<List<UsuarioErp>> GetListAsync(string tokenLoja)
        {
            List<UsuarioErp> r = this.context.db.Table<UsuarioErp>().Where(r => r.tokenLoja == tokenLoja).ToList();
            return await Task.FromResult(r);
        }

        /// <summary>
        /// Pages by key: it returns up to max rows whose codigo is strictly greater than id, in
        /// ascending codigo order. With codigos 1 to 10, id 3 and max 4, the result is 4, 5, 6 and
        /// 7, and passing 7 next returns 8, 9 and 10. A max of 0 gives an empty list.
        /// </summary>
        public async Task<List<UsuarioErp>> GetListMaxAsync(int id, int max)
        {
            List<UsuarioErp> r = this.context.db.Table<UsuarioErp>().Where(r => r.codigo > id).OrderBy(r => r.codigo).Take(max).ToList();
            return await Task.FromResult(r);
        }

        public async Task<UsuarioErp> InsertAsync(UsuarioErp r)
        {
            try
            {
                int id = this.context.db.Insert(r);
                // Returns the same instance that was passed in rather than re-reading the stored
                // row.
                return await Task.FromResult(r);

            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// InsertAll returns the count of rows inserted, so this is true when every item was inserted.
        /// </summary>
        public async Task<bool> InsertAsync(List<UsuarioErp> r)
        {
            try
            {
                int id = this.context.db.InsertAll(r);
                return await Task.FromResult((id == r.Count) ? true : false);

            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> UpdateAsync(UsuarioErp r)
        {
            try
            {
                // Works as an upsert keyed on codigo: an existing row is overwritten with r, and
                // otherwise r is inserted. The method returns true on either path and signals
                // failure only by throwing.
                UsuarioErp exit = this.context.db.Table<UsuarioErp>().FirstOrDefault(c => c.codigo == r.codigo);
                if (exit != null)
                {
                    r.codigo = exit.codigo;
                    this.context.db.Update(r);
                }
                else {
                    this.context.db.Insert(r);
                }
                return true;

            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        #endregion
        #region Funcoes customizadas
        public async Task<UsuarioErp> GetAsync(string tokenLoja, string nome, string senha)
        {
            try
            {
                // ToList loads the whole table before filtering, so ToUpper and Erp.Senha run in
                // memory for every row. Only the stored nome is upper-cased, so the nome argument
                // must arrive upper-case: a stored Maria matches only MARIA. SingleOrDefault
                // returns null when nothing matches and throws when two rows match.
                return await Task.FromResult(this.context.db.Table<UsuarioErp>().ToList().SingleOrDefault(r => r.tokenLoja == tokenLoja && r.nome.ToUpper() == nome && r.senha == Erp.Senha(senha)));

            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
        public async Task<UsuarioErp> GetSupervisorAsync(string tokenLoja, string nome, string senha)
        {
            try
            {
                // Uses the same predicate as GetAsync above, so for the same arguments it returns
                // the same user.
                return await Task.FromResult(this.context.db.Table<UsuarioErp>().ToList().SingleOrDefault(r => r.tokenLoja == tokenLoja && r.nome.ToUpper() == nome && r.senha == Erp.Senha(senha)));

            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        public void Dispose()
        {
            // Closes and then disposes the connection, so any later call on this instance reaches
            // a closed connection.
            this.context.db.Close();
            this.context.db.Dispose();
            System.GC.SuppressFinalize(this);
        }
        #endregion

    }
}
