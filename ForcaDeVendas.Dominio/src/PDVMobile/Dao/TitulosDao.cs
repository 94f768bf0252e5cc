/*
 * Stores and queries Titulo records over a ContextPdvMobile connection and implements
 * IDataActionDb<Titulo>. Besides lookup by codigo, full listing and pages ordered by codigo, it
 * reads titles by client in three ways. These are all rows of one codigoCliente ordered by
 * vencimento, all rows for a set of client codes through a built IN clause, and one summed row per
 * client filtered by name or code. Writes cover single and bulk insert, delete, clearing the
 * table, and an update that inserts when the codigo is absent. Work runs synchronously and returns
 * completed tasks, and Dispose closes the connection the instance owns.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

using ForcaDeVendas.Dominio.PDVMobile.Models;
using ForcaDeVendas.Dominio.Interfaces;

namespace ForcaDeVendas.Dominio.PDVMobile.Dao
{
    public class TitulosDao : IDataActionDb<Titulo>, IDisposable
    {
        /// <summary>
        /// Set by either constructor and shared by every method until Dispose closes it.
        /// </summary>
        private ContextPdvMobile context;


        public TitulosDao()
        {
            context = new ContextPdvMobile();

        }

        /// <summary>
        /// databasePathExterno is handed to ContextPdvMobile in place of its default location.
        /// </summary>
        public TitulosDao(string databasePathExterno)
        {
            context = new ContextPdvMobile(databasePathExterno);

        }

        #region Metodos Assincrono




        public async Task<bool> DeleteAsync(Titulo r)
        {
            int codigo = context.db.Delete(r);
            // True only when exactly one row was removed.
            if (codigo.Equals(1))
            {
                return await Task.FromResult(true);
            }
            return await Task.FromResult(false);
        }

        /// <summary>
        /// Returns true once the table has been cleared, whatever the number of rows removed.
        /// </summary>
        public async Task<bool> DeleteAllAsync()
        {
            int codigo = context.db.DeleteAll<Titulo>();
            if (codigo >= 0)
            {
                return await Task.FromResult(true);
            }
            return await Task.FromResult(false);
        }

        public async Task<Titulo> GetAsync(int id)
        {
            try
            {
                // Returns null when no row has this codigo.
                Titulo r = context.db.Table<Titulo>()
                    .FirstOrDefault(t => t.codigo == id);
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<Titulo>> GetTituloPorClienteAsync(int codigoCliente)
        {
            try
            {
                // A client with no titles gives an empty list. Rows come back ordered by
                // vencimento, earliest first.
                List<Titulo> list =  context.db.Table<Titulo>()
                                     .Where(r => r.codigoCliente == codigoCliente)
                                     .OrderBy(r => r.vencimento).ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<Titulo>> GetTituloPorClienteAsync(List<int>codigoList)
        {
            try
            {
                // An empty list returns a new empty list without touching the database. A null
                // list throws here.
                if(codigoList.Count == 0)
                {
                    return new List<Titulo>();
                }
                string sqlIds = string.Empty;
                // Builds a comma-separated list of quoted codes, so [5, 7] becomes '5','7' and the
                // query ends in IN ('5','7'). The values are ints, so the text holds only digits
                // and possibly a minus sign.
                for(int i=0;i<codigoList.Count;i++)
                {
                    if (i == 0)
                    {
                        sqlIds = $"'{codigoList[i]}'";
                    }
                    else
                    {
                        sqlIds = $"{sqlIds},'{codigoList[i]}'";
                    }
                }
                string sqlQuery = $"SELECT * FROM Titulos WHERE codigoCliente IN ({sqlIds})";
                List<Titulo> list = context.db.Query<Titulo>(sqlQuery).ToList();
                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        public async Task<List<Titulo>> GetTituloPorClienteAsync(string valeu)
        {
            try
            {
                // Yields one row per codigoCliente, with totalDebito summed over all of that
                // client's rows.
                string sqlQuery = $"SELECT id, codigo, codigoCliente, nomeCliente, codigoLoja, origem, vencimento, sum(totalDebito) totalDebito  FROM Titulos";
                string whereQuery = string.Empty;
                object[] args = new object[0];

                // With text present, nomeCliente matches it anywhere but codigoCliente must start
                // with it. For example, "12" matches names containing 12 and client codes 12 or
                // 123, but not 312. Null or empty text lists every client.
                if (!string.IsNullOrEmpty(valeu))
                {
                    whereQuery = "WHERE nomeCliente like ? OR codigoCliente like ? GROUP BY codigoCliente ORDER BY nomeCliente ASC";
                    args = new object[] { $"%{valeu}%", $"{valeu}%" };
                }
                else
                {
                    whereQuery = $"GROUP BY codigoCliente ORDER BY nomeCliente ASC";
                }
                // A space separates the clause from the column list. args stays empty when the
                // clause has no placeholders.
                sqlQuery += $" {whereQuery}";
                List<Titulo> litTitulos = context.db.Query<Titulo>(sqlQuery, args).ToList();
                return await Task.FromResult(litTitulos);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public async Task<List<Titulo>> GetListAsync()
        {
            List<Titulo> list = context.db.Table<Titulo>().ToList();
            return await Task.FromResult(list);
        }

        public async Task<List<Titulo>> GetListMaxAsync(int id, int max)
        {
            // Keyset paging works as in TabelaPrecoDao: rows with codigo above id, ascending, at
            // most max. Pass the last codigo received to get the next page.
            List<Titulo> list = context.db.Table<Titulo>().Where(r => r.codigo > id)
                .OrderBy(r => r.codigo)
                .Take(max)
                .ToList();
            return await Task.FromResult(list);
        }


        public async Task<Titulo> InsertAsync(Titulo r)
        {
            try
            {
                // The count is discarded, and the caller's own instance is returned.
                int id = context.db.Insert(r);
                return await Task.FromResult(r);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// True only when the insert count equals the list size.
        /// </summary>
        public async Task<bool> InsertAsync(List<Titulo> r)
        {
            try
            {
                int id = context.db.InsertAll(r);
                return await Task.FromResult((id == r.Count) ? true : false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<bool> UpdateAsync(Titulo r)
        {
            try
            {
                // The lookup is by codigo, so copying codigo back changes nothing. It only chooses
                // between Update and Insert.
                Titulo exit = context.db.Table<Titulo>().FirstOrDefault(c => c.codigo == r.codigo);
                if (exit != null)
                {
                    r.codigo = exit.codigo;
                    context.db.Update(r);
                }
                else
                {
                    context.db.Insert(r);
                }
                // True whenever nothing threw, whether the row was updated or inserted.
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        public void Dispose()
        {
            // Closes and then disposes the connection, and suppresses finalization because nothing
            // is left to release.
            context.db.Close();
            context.db.Dispose();
            GC.SuppressFinalize(this);
        }

    }
}
