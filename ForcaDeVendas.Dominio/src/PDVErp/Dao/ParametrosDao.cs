/*
 * Flattens store configuration from the ERP database into one list of Parametro records.
 * GetLisParametrosAllAsyn reads PARAMETROS and CONFIGDIFERIDO through AddReader, which turns every
 * column of every row into its own record. It then adds PARAMETROS2 rows, mapped one record per
 * row, and tags each source with a tipoTabela of 1, 3 or 2. Every source is joined to EMPRESA, so
 * each record carries its store's tokenLoja. All work runs synchronously, and the finished list is
 * wrapped in a completed task.
 */
using ForcaDeVendas.Dominio.Attributes;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    [Preserve(AllMembers = true)]
    public class ParametrosDao : IDisposable
    {

        /// <summary>
        /// Supplies the connection string and the Query mapper; the constructor creates it once per
        /// instance.
        /// </summary>
        ContextPdvErp context;

        public ParametrosDao()
        {
            context = new ContextPdvErp();
        }


        public async Task<List<Parametro>> GetLisParametrosAllAsyn()
        {
            try
            {
                string queryParametros = @"SELECT E.TOKEN_API_MOBILE tokenLoja,* FROM PARAMETROS WITH (NOLOCK) INNER JOIN EMPRESA E WITH (NOLOCK) ON E.CODIGO = PARAMETROS.CODLOJA ";

                string queryConfigDiferido = @"SELECT E.TOKEN_API_MOBILE tokenLoja,* FROM CONFIGDIFERIDO C WITH (NOLOCK) INNER JOIN EMPRESA E WITH (NOLOCK) ON E.CODIGO = C.CODLOJA";

                // Records are appended in turn, so the result holds PARAMETROS records first, then
                // CONFIGDIFERIDO, then PARAMETROS2.
                List<Parametro> list = new List<Parametro>();
                using (SqlConnection db = new SqlConnection(context.DatabasePath))
                {
                    db.Open();
                    // Each reader is disposed before the next command runs, because a
                    // SqlConnection without multiple active result sets accepts only one open
                    // reader at a time.
                    using (SqlDataReader readerParametros = new SqlCommand(queryParametros, db).ExecuteReader())
                    {
                        AddReader(readerParametros, list, 1);
                    }

                    using (SqlDataReader readerConfigDiferido = new SqlCommand(queryConfigDiferido, db).ExecuteReader())
                    {
                        AddReader(readerConfigDiferido, list, 3);
                    }

                    // ESTATUS maps to 1 only for 'SIM', 'sim' or 'Sim'; any other spelling, such
                    // as 'sIM', and null both give 0. The aliases must match Parametro's property
                    // names for the mapper.
                    string query = @"SELECT P.CODIGO codigo, P.CODLOJA codigoLoja, P.DESCDETALHADA detalhe,
                                        CASE 
                                        WHEN  P.ESTATUS = 'SIM' THEN 1
                                        WHEN  P.ESTATUS = 'sim' THEN 1
                                        WHEN  P.ESTATUS = 'Sim' THEN 1
                                        WHEN  P.ESTATUS is null THEN 0
                                        ELSE 0
                                        END status,
                                        P.DESCINTERNA flags,E.TOKEN_API_MOBILE tokenLoja
                                        FROM PARAMETROS2 P WITH (NOLOCK)
                                        INNER JOIN EMPRESA E WITH (NOLOCK) ON E.CODIGO = P.CODLOJA";
                    // This query goes through the context's Query, not through the open connection
                    // db.
                    List<Parametro> retorno = context.Query<Parametro>(query).ToList();

                    foreach (Parametro item in retorno)
                    {
                        item.tipoTabela = 2;
                        list.Add(item);
                    }

                    db.Close();
                }

                foreach (Parametro item in list)
                {
                    // Runs over every record, including the ones AddReader built, which never set
                    // detalhe.
                    item.detalhe = FormataString.ConvertEncondingErp(item.detalhe);
                }

                return await Task.FromResult(list);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #region Private Metodos

        /// <summary>
        /// Adds one record per column per row: a row with 12 columns adds 12 records. These include
        /// the CODLOJA and tokenLoja columns themselves and the EMPRESA columns brought in by
        /// SELECT *. flags holds the upper-cased column name and valor the value as text.
        /// </summary>
        private void AddReader(IDataReader reader, List<Parametro> list, int tipoTabela)
        {
            while (reader.Read())
            {
                // The store code and token are read once per row and copied into that row's column
                // records. GetOrdinal throws IndexOutOfRangeException if the query has no CODLOJA
                // or tokenLoja column, and Convert.ToInt32 throws on a DBNull code.
                int codigoloja = Convert.ToInt32(reader.GetValue(reader.GetOrdinal("CODLOJA")));
                string tokenLoja = reader.GetValue(reader.GetOrdinal("tokenLoja")).ToString();

                for (int i = 0; i < reader.FieldCount; i++)
                {
                    Parametro r = new Parametro();

                    r.codigoloja = codigoloja;
                    r.tipoTabela = tipoTabela;
                    r.flags = reader.GetName(i).ToUpper();
                    r.valor = reader.GetValue(i).ToString();
                    r.tokenLoja = tokenLoja;
                    list.Add(r);
                }
            }
        }

        #endregion

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
