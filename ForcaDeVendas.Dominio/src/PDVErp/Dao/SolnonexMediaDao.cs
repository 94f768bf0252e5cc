/*
 * Handles rows of FORCA_VENDA_SOLNONEX_MEDIA mapped to SolnonexMedia. Reads build SQL text from
 * the shared sql select, and string arguments go through EscapeSql first. DeleteAsync instead uses
 * a parameterised command on its own SqlConnection built from DatabasePath. InsertOrUpdateAsync
 * looks the record up by idGuid and store. It then either takes a new CODIGO from
 * GerarSequenciaErp and inserts, or reuses the stored code and updates, and calls save in both
 * cases.
 */
using Dapper;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;


namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class SolnonexMediaDao : ContextPdvErp, IDisposable
    {
        /// <summary>
        /// codloja is selected a second time under the alias codigoLoja so that it fills the
        /// model's codigoLoja property, alongside all raw columns from *.
        /// </summary>
        string sql = @"SELECT codloja codigoLoja,* FROM FORCA_VENDA_SOLNONEX_MEDIA  WITH (NOLOCK)";
       
        public SolnonexMediaDao()
        {
        }

        /// <summary>
        /// Doubles single quotes so the value fits inside a quoted SQL literal, e.g. O'Neil becomes
        /// O''Neil; a null input returns null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value?.Replace("'", "''");
        }

        public async Task<SolnonexMedia> GetAsync(int id)
        {
            try
            {
                // SingleOrDefault returns null when no row has this CODIGO and throws when more
                // than one does.
                SolnonexMedia cliente = Query<SolnonexMedia>(sql + $" WHERE CODIGO={id}").SingleOrDefault();
                return await Task.FromResult(cliente);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<SolnonexMedia> GetAsync(string id)
        {
            try
            {
                SolnonexMedia cliente = Query<SolnonexMedia>(sql + $" WHERE idGuid='{EscapeSql(id)}'").SingleOrDefault();
                return await Task.FromResult(cliente);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> DeleteAsync(SolnonexMedia r)
        {
            try
            {
                int result = 0;
                using (var connection = new SqlConnection(DatabasePath))
                {
                    // idGuid is bound as the @idGuid parameter; ExecuteAsync returns the number of
                    // rows removed.
                    result = await connection.ExecuteAsync("DELETE FROM FORCA_VENDA_SOLNONEX_MEDIA WHERE idGuid=@idGuid", new { idGuid = r.idGuid });
                }

                // True only when exactly one row was deleted; zero rows, or several rows sharing
                // the idGuid, both give false.
                if (result.Equals(1))
                {
                    return await Task.FromResult(true);
                }
                else
                {
                    return await Task.FromResult(false);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<SolnonexMedia>> GetListSearchAsync(string nome)
        {
            try
            {
                var troca = new List<SolnonexMedia>();

                string busca = EscapeSql(nome);
                // NOME matches anywhere in the text, while the other columns match by prefix. For
                // example, searching 12 finds codes 12 and 120, and any name containing 12.
                string sqlQuery = sql + $"WHERE NOME LIKE '%{busca}%' OR CODIGO LIKE '{busca}%' OR cnpjCpf LIKE '{busca}%' OR RAZAO LIKE '{busca}%' OR CIDADE LIKE '{busca}%' ORDER BY NOME";
                troca = Query<SolnonexMedia>(sqlQuery).ToList();
                return await Task.FromResult(troca);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<SolnonexMedia>> GetListAll()
        {
            try
            {
                List<SolnonexMedia> troca = new List<SolnonexMedia>();
                string sqlQuery = sql;
                troca = Query<SolnonexMedia>(sqlQuery).ToList();

                // Sorting by nome happens in memory after the unordered query returns.
                return await Task.FromResult(troca.OrderBy(r => r.nome).ToList());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void Dispose()
        {
            save();
            GC.SuppressFinalize(this);

        }

        public async Task<SolnonexMedia> InsertOrUpdateAsync(SolnonexMedia r)
        {
            try
            {
                // The existing record is identified by idGuid together with store, so the same
                // idGuid in another store counts as new; more than one match throws.
                var exit = find<SolnonexMedia>(sql + $" WHERE idGuid='{EscapeSql(r.idGuid)}' AND codLoja={r.codigoLoja}").SingleOrDefault();

                if (exit == null)
                {
                    // A new CODIGO comes from the ERP sequence keyed by table, column and store.
                    r.codigo = (int)new GerarSequenciaErp().IncrementaSequenciaErp("FORCA_VENDA_SOLNONEX_MEDIA", "CODIGO", r.codigoLoja);
                    insert(r);
                }
                else
                {
                    // Keeping the stored code makes the update target the existing row;
                    // dataAlteracao is stamped only on this path, not on insert.
                    r.codigo = exit.codigo;
                    r.dataAlteracao = DateTime.Now;
                    update(r);
                }

                // save runs after either insert or update so the change is committed before the
                // record is returned with its code filled in.
                save();
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<SolnonexMedia>> GetListTabela(string tabela, int codigoTabela)
        {
            try
            {
                // Returns the media attached to one record of another table, identified by table
                // name and that record's code.
                var troca = Query<SolnonexMedia>($"{sql} WHERE tabela='{EscapeSql(tabela)}' AND codigoTabela={codigoTabela} ").ToList();
                return await Task.FromResult(troca);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<SolnonexMedia>> GetListIdGuidTabela(string idGuidTabela)
        {
            try
            {
                // Same lookup keyed by the owning record's guid instead of its code.
                var troca = Query<SolnonexMedia>($"{sql} WHERE idGuidTabela='{EscapeSql(idGuidTabela)}'").ToList();
                return await Task.FromResult(troca);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<int> MaxId()
        {
            try
            {
                // Takes MAX over id, not over CODIGO. On an empty table MAX yields NULL, which is
                // passed to Converters.ToInt32 as is.
                return Converters.ToInt32(FindObject("SELECT MAX(id) FROM FORCA_VENDA_SOLNONEX_MEDIA WITH (NOLOCK)"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
