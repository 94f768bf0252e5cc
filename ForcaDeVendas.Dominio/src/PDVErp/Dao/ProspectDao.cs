/*
 * Reads and writes prospect rows in FORCA_VENDA_PROSPECT through the query, find, insert, update,
 * executSql and save helpers inherited from ContextPdvErp. Each query is built by formatting
 * values into SQL text after the shared "SELECT * " prefix, with single quotes in text values
 * doubled, and reads use the NOLOCK table hint. The async methods run their work synchronously and
 * wrap the result with Task.FromResult. InsertOrUpdateAsync does not call save itself; Dispose
 * does.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Dominio.Helpers;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class ProspectDao : ContextPdvErp, IDisposable
    {
        /// <summary>
        /// Shared column prefix; every lookup appends its own FROM and WHERE clause to it.
        /// </summary>
        private string sql = "SELECT * ";
        public ProspectDao()
        {

        }

        public async Task<Prospect> GetAsync(int id)
        {
            try
            {
                // SingleOrDefault gives null when no row has this CODIGO and throws when more than
                // one does.
                Prospect cliente = Query<Prospect>(string.Format(sql + "FROM FORCA_VENDA_PROSPECT WITH (NOLOCK) WHERE CODIGO={0}", id)).SingleOrDefault();
                return await Task.FromResult(cliente);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public async Task<Prospect> GetAsync(string id)
        {
            try
            {
                // Doubling quotes turns an id such as a'b into a''b, so it stays inside the SQL
                // string literal.
                Prospect cliente = find<Prospect>(string.Format(sql + "FROM FORCA_VENDA_PROSPECT WITH (NOLOCK) WHERE idGuid='{0}'", id?.Replace("'", "''"))).SingleOrDefault();
                return await Task.FromResult(cliente);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public async Task<bool> DeleteAsync(Prospect r)
        {
            try
            {
                var codigo = 0;
                codigo = executSql(string.Format("DELETE FROM FORCA_VENDA_PROSPECT WHERE idGuid='{0}'", r.idGuid?.Replace("'", "''")));
                // True only when executSql returns exactly 1; a result of 0 or of several rows
                // gives false.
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
        public async Task<Prospect> GetCnpjCpfAsync(string cnpjCpf)
        {
            try
            {
                // Returns the matched prospect directly instead of going through Task.FromResult.
                Prospect retorno = Query<Prospect>(string.Format(sql + "FROM FORCA_VENDA_PROSPECT WITH (NOLOCK) WHERE cnpjCpf='{0}'", cnpjCpf?.Replace("'", "''"))).SingleOrDefault();
                return retorno;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public async Task<List<Prospect>> GetListMaxAsync(int codigoCliente, int max)
        {
            try
            {
                List<Prospect> list = new List<Prospect>();
                // TOP cuts the rows in SQL before the sort by nome, so with max 50 and
                // codigoCliente 100, at most 50 rows with CODIGO of 100 or more are fetched and
                // only those are ordered.
                list = Query<Prospect>(string.Format("SELECT TOP {0} * FROM FORCA_VENDA_PROSPECT WITH (NOLOCK) WHERE CODIGO>={1}", max, codigoCliente)).ToList();
                return await Task.FromResult(list.OrderBy(r => r.nome).ToList());

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public async Task<List<Prospect>> GetListSearchAsync(string nome)
        {
            try
            {
                List<Prospect> list = new List<Prospect>();
                nome = nome?.Replace("'", "''");
                // The one term fills all five slots: NOME matches it anywhere, while CODIGO,
                // cnpjCpf, RAZAO and CIDADE match it only as a prefix, so "Silva" finds "Ana
                // Silva" by name but not by razao unless the razao starts with it.
                var sqlQuery = string.Format(sql + "FROM FORCA_VENDA_PROSPECT WITH (NOLOCK) WHERE NOME LIKE '%{0}%' OR CODIGO LIKE '{1}%' OR cnpjCpf LIKE '{2}%' OR RAZAO LIKE '{3}%' OR CIDADE LIKE '{4}%' ORDER BY NOME",
                    nome, nome, nome, nome, nome);
                list = Query<Prospect>(sqlQuery).ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public async Task<List<Prospect>> GetListAll(string tokenLoja)
        {
            try
            {
                List<Prospect> list = new List<Prospect>();
                // A null tokenLoja joins as an empty string, so the filter becomes tokenLoja = ''
                // and matches only empty tokens.
                var sqlQuery = sql + "FROM FORCA_VENDA_PROSPECT WITH (NOLOCK) WHERE tokenLoja = '" + tokenLoja?.Replace("'", "''") + "'";
                list = Query<Prospect>(sqlQuery).ToList();
                return await Task.FromResult(list.OrderBy(r => r.nome).ToList());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public async Task<List<Prospect>> GetListAll()
        {
            try
            {
                List<Prospect> list = new List<Prospect>();
                // Fetches every row with no filter and sorts by nome in memory.
                var sqlQuery = sql + "FROM FORCA_VENDA_PROSPECT WITH (NOLOCK)";
                list = Query<Prospect>(sqlQuery).ToList();
                return await Task.FromResult(list.OrderBy(r => r.nome).ToList());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public async Task<Prospect> InsertOrUpdateAsync(Prospect r)
        {
            try
            {
                // Matches on both idGuid and codLoja, so the same idGuid under another store
                // counts as a new record.
                Prospect exit = find<Prospect>(string.Format(sql + "FROM FORCA_VENDA_PROSPECT WITH (NOLOCK) WHERE idGuid='{0}' AND codLoja={1}", r.idGuid?.Replace("'", "''"), r.codigoLoja)).SingleOrDefault();
                if (exit == null)
                {
                    // A new record gets the next CODIGO from the ERP sequence for this table,
                    // column and store.
                    r.codigo = (int)(new GerarSequenciaErp().IncrementaSequenciaErp("FORCA_VENDA_PROSPECT", "CODIGO", r.codigoLoja));
                    insert(r);
                }
                else
                {
                    // The stored code replaces whatever codigo the caller set, and dataAlteracao
                    // is stamped only on this update path.
                    r.codigo = exit.codigo;
                    r.dataAlteracao = DateTime.Now;
                    update(r);
                }
                // Returns the same instance it was given, with codigo now filled in.
                return await Task.FromResult(r);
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
                // The MAX(id) scalar passes through Converters.ToInt32 to become the result.
                return Converters.ToInt32(FindObject("SELECT MAX(id) FROM FORCA_VENDA_PROSPECT WITH (NOLOCK)"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public void Dispose()
        {
            // Runs the inherited save before finalization is suppressed.
            save();
            GC.SuppressFinalize(this);
        }
    }
}
