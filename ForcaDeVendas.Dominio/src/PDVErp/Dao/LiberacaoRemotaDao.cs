/*
 * Handles remote release requests kept in the REMOTO table: InsertAsync numbers and stores a
 * request, GetAsync looks for its answered copy, and Delete removes it. GetAsync and Delete find a
 * request by the same key columns. The object passed to them must therefore carry the same
 * USUARIOPDV, PDV, DATASOLI, CODIGOCLI, CODIGO and CODLOJA as the stored row. Text values pass
 * through EscapeSql, and dates are written in yyyy-MM-dd HH:mm:ss form.
 */
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVErp.Models;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class LiberacaoRemotaDao : ContextPdvErp, IDisposable
    {
        public LiberacaoRemotaDao()
        {
        }

        /// <summary>
        /// Doubles single quotes so the value stays inside its SQL literal. A null value returns
        /// null, which interpolates as empty text.
        /// </summary>
        private static string EscapeSql(object value)
        {
            return value?.ToString().Replace("'", "''");
        }

        public async Task<REMOTO> GetAsync(REMOTO r)
        {
            try
            {
                REMOTO retorno = new REMOTO();

                // The first-purchase date is filled before the lookup, so the caller's object is
                // changed even when no answered row is found.
                r.PRIMCOMPRA = GetPrimeiraCompraAsync(r);
                // Only rows with RESPONDIDO = 'SIM' count, and DATASOLI must match to the second.
                // When nothing matches, null is returned.
                string sqlQuery = $"SELECT * FROM REMOTO WHERE USUARIOPDV = '{EscapeSql(r.USUARIOPDV)}' AND PDV = '{EscapeSql(r.PDV)}' AND RESPONDIDO = 'SIM' AND DATASOLI = '{r.DATASOLI.ToString("yyyy-MM-dd HH:mm:ss")}' AND CODIGOCLI = {r.CODIGOCLI} AND CODIGO = {r.CODIGO} AND FLAG = '{EscapeSql(r.FLAG)}' AND CODLOJA = {r.CODLOJA}";
                retorno = Query<REMOTO>(sqlQuery).SingleOrDefault();

                return await Task.FromResult(retorno);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private DateTime? GetPrimeiraCompraAsync(REMOTO r)
        {
            try
            {
                // Picks the earliest EMISSAO among this client's NVENDA2 rows in the same store
                // that have O_V = '2'.
                string sqlQuery = $"SELECT TOP(1) EMISSAO FROM NVENDA2 WITH(NOLOCK) WHERE CODCLIENTE = {r.CODIGOCLI} AND O_V = '2' AND CODLOJA  = {r.CODLOJA} ORDER BY EMISSAO";
                // The as cast turns any result that is not a DateTime, null included, into null.
                DateTime? primeiraCompra = FindObject(sqlQuery) as DateTime?;

                return primeiraCompra;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Unlike GetAsync, this does not check FLAG or RESPONDIDO, so the row is removed whether
        /// or not it has been answered.
        /// </summary>
        public void Delete(REMOTO r)
        {
            try
            {
                // The date and the separate HORASOLI text both have to match exactly. executSql
                // runs in a transaction, which save() commits (ending this DAO's connection).
                string sqlQuery = $"DELETE FROM REMOTO WHERE USUARIOPDV = '{EscapeSql(r.USUARIOPDV)}' AND PDV = '{EscapeSql(r.PDV)}' AND DATASOLI = '{r.DATASOLI.ToString("yyyy-MM-dd HH:mm:ss")}' AND CODIGOCLI = {r.CODIGOCLI} AND CODIGO = {r.CODIGO} AND CODLOJA = {r.CODLOJA} AND HORASOLI = '{EscapeSql(r.HORASOLI)}'";
                executSql(sqlQuery);
                save();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<REMOTO> InsertAsync(REMOTO r)
        {
            try
            {
                GerarSequenciaErp geraSequencia = new GerarSequenciaErp();
                // SEQUENCIA is taken from the store's REMOTO counter first, because GeraCodigo
                // derives CODIGO from it. Both calls need CODLOJA as an int, so a value that
                // Convert.ToInt32 cannot read throws here.
                r.SEQUENCIA = geraSequencia.IncrementaSequenciaErp("REMOTO", "SEQUENCIA", Convert.ToInt32(r.CODLOJA));
                r.CODIGO = geraSequencia.GeraCodigo(r.SEQUENCIA, Convert.ToInt32(r.CODLOJA));
                // A context of its own: save() ends the connection, and this DAO is still used
                // afterwards to read and delete the request.
                using (var db = new ContextPdvErp()) { db.insert(r); db.save(); }
                // Returns the caller's object carrying the new SEQUENCIA and CODIGO, which
                // GetAsync and Delete need in order to match the row.
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

    }
}
