/*
 * Reads, deletes and upserts prospect stage rows in FORCA_VENDA_PROSPECT_ESTAGIO, scoped by store
 * code through the codLoja column. Lookups and searches use the Query helper inherited from
 * ContextPdvErp with formatted SQL and doubled quotes. Deletion opens its own SqlConnection on
 * DatabasePath and runs a parameterized Dapper command. InsertOrUpdateAsync opens a separate
 * DbRecord and saves inside it, so unlike ProspectDao, Dispose here performs no save.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Dapper;
using System.Data.SqlClient;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class ProspectEstagioDao : ContextPdvErp, IDisposable
    {
        private string sql = "SELECT * ";
        public ProspectEstagioDao()
        {

        }

        public async Task<ProspectEstagio> GetAsync(int id, int codigoLoja)
        {
            try
            {
                // SingleOrDefault yields null when no row has this CODIGO in the store and throws
                // on more than one.
                ProspectEstagio cliente = Query<ProspectEstagio>(string.Format(sql + "FROM FORCA_VENDA_PROSPECT_ESTAGIO WITH (NOLOCK) WHERE CODIGO={0} AND codLoja = {1}", id, codigoLoja)).SingleOrDefault();
                return await Task.FromResult(cliente);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public async Task<ProspectEstagio> GetAsync(string id, int codigoLoja)
        {
            try
            {
                ProspectEstagio cliente = Query<ProspectEstagio>(string.Format(sql + "FROM FORCA_VENDA_PROSPECT_ESTAGIO WITH (NOLOCK) WHERE idGuid='{0}' AND codLoja = {1}", id?.Replace("'", "''"), codigoLoja)).SingleOrDefault();
                return await Task.FromResult(cliente);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        internal async Task<bool> DeleteAsync(ProspectEstagio r)
        {
            try
            {
                var codigo = 0;
                // DatabasePath serves as the connection string; the connection is closed when the
                // using block ends.
                using (var connection = new SqlConnection(DatabasePath))
                {
                    // Values travel as Dapper parameters, so no quote doubling is needed;
                    // ExecuteAsync returns the number of rows affected.
                    codigo = await connection.ExecuteAsync("DELETE FROM FORCA_VENDA_PROSPECT_ESTAGIO WHERE idGuid=@idGuid AND codLoja=@codLoja", new { idGuid = r.idGuid, codLoja = r.codigoLoja });
                }
                // Only a single deleted row counts as success; zero or several rows give false.
                if (codigo.Equals(1))
                {
                    return await Task.FromResult(true);
                }
                return await Task.FromResult(false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public async Task<List<ProspectEstagio>> GetListSearchAsync(string nome)
        {
            try
            {
                List<ProspectEstagio> list = new List<ProspectEstagio>();
                nome = nome?.Replace("'", "''");
                // The term is searched anywhere in NOME and as a prefix in CODIGO, cnpjCpf, RAZAO
                // and CIDADE, with rows ordered by NOME in SQL.
                var sqlQuery = string.Format(sql + "FROM FORCA_VENDA_PROSPECT_ESTAGIO WITH (NOLOCK) WHERE NOME LIKE '%{0}%' OR CODIGO LIKE '{1}%' OR cnpjCpf LIKE '{2}%' OR RAZAO LIKE '{3}%' OR CIDADE LIKE '{4}%' ORDER BY NOME",
                    nome, nome, nome, nome, nome);
                list = Query<ProspectEstagio>(sqlQuery).ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public async Task<List<ProspectEstagio>> GetListAll()
        {
            try
            {
                List<ProspectEstagio> list = new List<ProspectEstagio>();
                var sqlQuery = sql + "FROM FORCA_VENDA_PROSPECT_ESTAGIO WITH (NOLOCK)";
                list = Query<ProspectEstagio>(sqlQuery).ToList();
                // All stage rows, across every store, are sorted by nome in memory.
                return await Task.FromResult(list.OrderBy(r => r.nome).ToList());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public void Dispose()
        {
            // Only suppresses finalization; writes are saved inside InsertOrUpdateAsync instead.
            GC.SuppressFinalize(this);
        }

        public async Task<ProspectEstagio> InsertOrUpdateAsync(ProspectEstagio r)
        {
            try
            {
                // A separate DbRecord on the same DatabasePath handles the lookup, the write and
                // the save.
                using (var db = new DbRecord(DatabasePath, null))
                {
                    ProspectEstagio exit = db.find<ProspectEstagio>(string.Format(sql + "FROM FORCA_VENDA_PROSPECT_ESTAGIO WITH (NOLOCK) WHERE idGuid='{0}' AND codLoja={1}", r.idGuid?.Replace("'", "''"), r.codigoLoja)).SingleOrDefault();
                    if (exit == null)
                    {
                        // A missing record gets the next CODIGO from the ERP sequence for this
                        // table and store.
                        r.codigo = (int)(new GerarSequenciaErp().IncrementaSequenciaErp("FORCA_VENDA_PROSPECT_ESTAGIO", "CODIGO", r.codigoLoja));
                        db.insert(r);
                    }
                    else
                    {
                        // An existing record keeps its stored code and gets a fresh dataAlteracao.
                        r.codigo = exit.codigo;
                        r.dataAlteracao = DateTime.Now;
                        db.update(r);
                    }
                    // save runs inside the using block, before db is disposed.
                    db.save();
                }
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
