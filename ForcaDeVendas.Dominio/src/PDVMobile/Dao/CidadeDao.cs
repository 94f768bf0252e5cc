/*
 * Stores and reads Cidade rows in the PDV Mobile SQLite database through the db connection of a
 * ContextPdvMobile that each instance creates and owns. Every method runs its query synchronously
 * and returns an already completed Task, so awaiting it never yields. Inserts normalize the city
 * name and fill the country fields before writing. The name searches normalize their input the
 * same way, so they match what was stored. Dispose closes the connection, so the instance cannot
 * be used afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.Interfaces;
using ForcaDeVendas.Dominio.PDVMobile.Models;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class CidadeDao : IDataActionDb<Cidade>, IDisposable
    {
        private readonly ContextPdvMobile context;

        public CidadeDao()
        {
            context = new ContextPdvMobile();
        }

        /// <summary>
        /// Opens the context on the database file at pathDatabase instead of the database the
        /// parameterless ContextPdvMobile constructor uses.
        /// </summary>
        public CidadeDao(string pathDatabase)
        {
            context = new ContextPdvMobile(pathDatabase);
        }

        public async Task<bool> DeleteAsync(Cidade r)
        {
            int codigo = context.db.Delete(r);

            // Delete removes by the row's key and returns the count removed, so the result is true
            // only when exactly one row went and false when none matched.
            if (codigo.Equals(1))
            {
                return await Task.FromResult(true);
            }

            return await Task.FromResult(false);
        }

        /// <summary>
        /// Reports true once the table has been cleared, whatever the number of rows removed.
        /// </summary>
        public async Task<bool> DeleteAllAsync()
        {
            int codigo = context.db.DeleteAll<Cidade>();

            if (codigo >= 0)
            {
                return await Task.FromResult(true);
            }

            return await Task.FromResult(false);
        }

        public async Task<Cidade> GetAsync(int id)
        {
            try
            {
                return await Task.FromResult(context.db.Table<Cidade>().FirstOrDefault(r => r.codigo == id));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<Cidade>> GetListAsync()
        {
            var list = context.db.Table<Cidade>().ToList();
            return await Task.FromResult(list);
        }
        /// <summary>
        /// Pages through cities by key: it returns the rows with codigo above id, in ascending
        /// order, and at most max of them. With id 100 and max 50 it returns up to 50 rows above
        /// 100, and passing the last codigo received fetches the next page.
        /// </summary>
        public async Task<List<Cidade>> GetListMaxAsync(int id, int max)
        {
            var list = context.db.Table<Cidade>().Where(r => r.codigo > id).OrderBy(r => r.codigo).Take(max).ToList();
            return await Task.FromResult(list);
        }

        public async Task<Cidade> InsertAsync(Cidade cidade)
        {
            try
            {
                // The name is passed through FormataString.RemoveAccents and upper-cased, the same
                // steps GetNomeAsync applies to its search text.
                var nomeCidade = FormataString.RemoveAccents(cidade.nome).ToUpper();
                cidade.nome = nomeCidade;
                // Every inserted city gets the fixed country code 1058 and the name BRASIL,
                // overwriting whatever the caller set.
                cidade.codigo_pais = 1058;
                cidade.nome_pais = "BRASIL";
                // A zero IBGE link is stored as -1, and any other value, for example 42, is kept
                // as it is.
                cidade.cod_cidade_ibge_fk = cidade.cod_cidade_ibge_fk ==0 ? -1 : cidade.cod_cidade_ibge_fk;
                // The Insert count is not checked, and the caller gets back the same object it
                // passed, now modified.
                var id = context.db.Insert(cidade);
                return await Task.FromResult(cidade);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public async Task<Cidade> GetNomeAsync(string nome, string estado)
        {
            try
            {
                nome = FormataString.RemoveAccents(nome).ToUpper();
                estado = FormataString.RemoveAccents(estado).ToUpper();
                // With % on both sides the LIKE makes these partial matches, so several cities can
                // qualify and only the first row returned is kept. SQLite's LIKE also ignores
                // ASCII case.
                var list = context.db.Query<Cidade>("SELECT * FROM Cidade WHERE nome LIKE ? AND estado LIKE ?", $"%{nome.ToUpper()}%", $"%{estado.ToUpper()}%").ToList();
                return await Task.FromResult(list.FirstOrDefault());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<Cidade>> GetSingaUfAsync(string estado)
        {
            try
            {
                // Matches estado exactly after upper-casing it and orders the result by name;
                // there is no accent stripping here, unlike in the name searches.
                var list = context.db.Query<Cidade>("SELECT * FROM Cidade WHERE estado = ? ORDER BY NOME", estado.ToUpper()).ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<Cidade>> GetNomeAsync(string serach)
        {
            try
            {
                serach = FormataString.RemoveAccents(serach).ToUpper();
                // Returns every city whose stored name contains the normalized search text, or an
                // empty list when none does.
                var list = context.db.Query<Cidade>("SELECT * FROM Cidade WHERE nome LIKE ?", $"%{serach.ToUpper()}%").ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> InsertAsync(List<Cidade> r)
        {
            try
            {
                // InsertAll runs inside a transaction and returns the number inserted, so true
                // only when every row in the list was inserted.
                var id = context.db.InsertAll(r, true);
                return await Task.FromResult(id == r.Count ? true : false); ;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Upserts by codigo: it updates when a row with that codigo exists and inserts otherwise.
        /// It reports true whenever no exception is thrown.
        /// </summary>
        public async Task<bool> UpdateAsync(Cidade r)
        {
            try
            {
                var exit = context.db.Table<Cidade>().FirstOrDefault(c => c.codigo == r.codigo);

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
        /// Closes and disposes the connection that belongs to this instance's own context.
        /// </summary>
        public void Dispose()
        {
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
