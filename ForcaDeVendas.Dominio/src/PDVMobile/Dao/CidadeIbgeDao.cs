/*
 * Reads and writes CidadeIbge rows in the PDV Mobile SQLite database over the connection of a
 * ContextPdvMobile owned by each instance. The work runs synchronously, and each method returns an
 * already completed Task. Rows are inserted exactly as given, without the normalization the Cidade
 * DAO applies. Name lookups compare upper-cased text and strip no accents, so an accented spelling
 * does not match an unaccented one. Upserts key on codigo, and Dispose closes the connection for
 * good.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ForcaDeVendas.Dominio.Interfaces;
using ForcaDeVendas.Dominio.PDVMobile.Models;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class CidadeIbgeDao : IDataActionDb<CidadeIbge>, IDisposable
    {
        private ContextPdvMobile context;

        public CidadeIbgeDao()
        {
            context = new ContextPdvMobile();
        }

        public CidadeIbgeDao(string pathDatabase)
        {
            context = new ContextPdvMobile(pathDatabase);
        }

        public async Task<bool> DeleteAsync(CidadeIbge r)
        {
            int codigo = context.db.Delete(r);

            // True only when Delete reports exactly one row removed by key; a row that is not in
            // the table gives false.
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
            int codigo = context.db.DeleteAll<CidadeIbge>();

            if (codigo >= 0)
            {
                return await Task.FromResult(true);
            }

            return await Task.FromResult(false);
        }

        public async Task<CidadeIbge> GetAsync(int id)
        {
            try
            {
                return await Task.FromResult(context.db.Table<CidadeIbge>().FirstOrDefault(r => r.codigo == id));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<CidadeIbge>> GetListAsync()
        {
            var list = context.db.Table<CidadeIbge>().ToList();
            return await Task.FromResult(list);
        }
        /// <summary>
        /// Key-ordered paging: it returns at most max rows with codigo above id. Feeding back the
        /// last codigo received continues from where the previous page ended.
        /// </summary>
        public async Task<List<CidadeIbge>> GetListMaxAsync(int id, int max)
        {
            var list = context.db.Table<CidadeIbge>().Where(r => r.codigo > id).OrderBy(r => r.codigo).Take(max).ToList();
            return await Task.FromResult(list);
        }

        public async Task<CidadeIbge> InsertAsync(CidadeIbge r)
        {
            try
            {
                // The row is written unchanged and the Insert count is ignored; the same object is
                // returned.
                var id = context.db.Insert(r);
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<CidadeIbge> GetCodigoMunicipioAsync(string Municipio)
        {
            try
            {
                // Exact equality on Municipio with no upper-casing, unlike the name lookups,
                // returning the first match or null.
                var cidadeIbge = context.db.Table<CidadeIbge>().FirstOrDefault(r => r.Municipio == Municipio);
                return await Task.FromResult(cidadeIbge);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<CidadeIbge> GetNomeAsync(string cidadeNome, string estado)
        {
            try
            {
                // Both Uf and NomeMunicipio must equal the given values once each side is
                // upper-cased, so "São Paulo" matches "SÃO PAULO" but not "SAO PAULO". It returns
                // the first match or null.
                var cidadeIbge = context.db.Table<CidadeIbge>().FirstOrDefault(r => r.Uf.ToUpper() == estado.ToUpper() && r.NomeMunicipio.ToUpper() == cidadeNome.ToUpper());
                return await Task.FromResult(cidadeIbge);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<CidadeIbge>> GetNomeAsync(string NomeMunicipio)
        {
            try
            {
                // Substring match on the upper-cased municipality name that returns all matches,
                // or an empty list.
                var cidadeIbge = context.db.Table<CidadeIbge>().Where(r => r.NomeMunicipio.ToUpper().Contains(NomeMunicipio.ToUpper())).ToList();
                return await Task.FromResult(cidadeIbge);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// True only when every row in the list was inserted, since InsertAll returns the count
        /// inserted.
        /// </summary>
        public async Task<bool> InsertAsync(List<CidadeIbge> r)
        {
            try
            {
                var id = context.db.InsertAll(r, true);
                return await Task.FromResult(id == r.Count ? true : false); ;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> UpdateAsync(CidadeIbge r)
        {
            try
            {
                // Upserts by codigo: it updates an existing row with that codigo or inserts a new
                // one, and returns true unless an exception propagates.
                var exit = context.db.Table<CidadeIbge>().FirstOrDefault(c => c.codigo == r.codigo);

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
        /// Closes and disposes the connection of this instance's own context.
        /// </summary>
        public void Dispose()
        {
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
