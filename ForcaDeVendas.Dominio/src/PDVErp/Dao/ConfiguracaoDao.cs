/*
 * Gathers per-store settings from four tables into one flat list of ConfiguracaoErp. Each row
 * carries a flag name, a value, a value type and the store's mobile API token from EMPRESA.
 * GetConfiguracaoAll runs the four queries in list order on one open connection, so the results
 * come grouped by source table in that order. GetDateTime returns the database server's current
 * time instead of the local clock. Both methods run synchronously despite their async signatures.
 */
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class ConfiguracaoDao : IDisposable
    {
        private ContextPdvErp context;

        public ConfiguracaoDao()
        {
            context = new ContextPdvErp();
        }

        public async Task<List<ConfiguracaoErp>> GetConfiguracaoAll()
        {
            List<ConfiguracaoErp> listResult = new List<ConfiguracaoErp>();
            List<string> listSql = new List<string>();

            // This query covers the e-mail message setting. The flag name is the fixed text
            // CONFIG_MENSAGEM_EMAIL and the type is CARACTER.
            listSql.Add("SELECT M.CODIGO, M.CODLOJA, 'CONFIG_MENSAGEM_EMAIL' FLAGS, M.MENS_ENVIO_ORC VALOR, 'CARACTER' tipoValorCampo, E.TOKEN_API_MOBILE tokenLoja FROM INF_CONFIGEMAIL M INNER JOIN EMPRESA E ON E.CODIGO = M.CODLOJA");
            // ISNULL(NULLIF(x,''),'60') turns both NULL and an empty string into '60'. For
            // example, an empty TEMPO_SG_VENPDV comes back as VALOR '60'.
            listSql.Add(@"SELECT CODLOJA, ISNULL(NULLIF(TEMPO_SG_VENPDV, ''), '60') VALOR, 'TEMPO_VENPDV' FLAGS, 'NUMERICO' tipoValorCampo, E.TOKEN_API_MOBILE tokenLoja FROM CONFIG_TEMPO_LIB_REMOTA WITH(NOLOCK) INNER JOIN EMPRESA E WITH (NOLOCK) ON E.CODIGO = CONFIG_TEMPO_LIB_REMOTA.CODLOJA ");
            // The same pattern applies here, with a missing or empty QTE_DECIMAIS defaulting to
            // '2'.
            listSql.Add(@"SELECT CODLOJA, ISNULL(NULLIF(QTE_DECIMAIS, ''), '2') VALOR, 'CASAS_DECIMAIS' FLAGS, 'NUMERICO' tipoValorCampo, E.TOKEN_API_MOBILE tokenLoja FROM CONFIGDECIMAISORC WITH(NOLOCK) INNER JOIN EMPRESA E WITH (NOLOCK) ON E.CODIGO = CONFIGDECIMAISORC.CODLOJA ");
            // In this generic key/value table, the flag name and the value type come from each
            // row's CHAVE and TIPOCAMPO columns.
            listSql.Add(@"SELECT CONFIGURACOES.CODIGO,CODLOJA, CHAVE FLAGS, VALOR1 VALOR, TIPOCAMPO tipoValorCampo,E.TOKEN_API_MOBILE tokenLoja FROM CONFIGURACOES WITH(NOLOCK) INNER JOIN EMPRESA E WITH (NOLOCK) ON E.CODIGO = CONFIGURACOES.CODLOJA ");

            try
            {
                using (SqlConnection sqlConn = new SqlConnection(context.DatabasePath))
                {
                    sqlConn.Open();
                    foreach (string sql in listSql)
                    {
                        // Each reader is disposed before the next command runs, because one
                        // SqlConnection allows only one open reader at a time unless MARS is
                        // enabled.
                        using (SqlDataReader reader = new SqlCommand(sql, sqlConn).ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                ConfiguracaoErp dataRow = new ConfiguracaoErp();
                                // Columns are looked up by name, not by position, because the four
                                // queries list their columns in different orders and two of them
                                // add a CODIGO column that is never read.
                                dataRow.codigoLoja = Convert.ToInt32(reader.GetValue(reader.GetOrdinal("CODLOJA")));
                                // A NULL value arrives as DBNull, and its ToString gives an empty
                                // string, so NULL columns become "" rather than null.
                                dataRow.valor = reader.GetValue(reader.GetOrdinal("VALOR")).ToString();
                                dataRow.tokenLoja = reader.GetValue(reader.GetOrdinal("tokenLoja")).ToString();
                                dataRow.flags = reader.GetValue(reader.GetOrdinal("FLAGS")).ToString();
                                dataRow.tipoValorCampo = reader.GetValue(reader.GetOrdinal("tipoValorCampo")).ToString();
                                listResult.Add(dataRow);
                            }
                        }
                    }
                    sqlConn.Close();
                }
                return listResult;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public async Task<DateTime> GetDateTime()
        {
            try
            {
                using (SqlConnection sqlConn = new SqlConnection(context.DatabasePath))
                {
                    sqlConn.Open();
                    // GETDATE() with no FROM clause returns exactly one row, so the loop returns
                    // on its first pass.
                    using (SqlDataReader reader = new SqlCommand("SELECT GETDATE() DATA_DIA", sqlConn).ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var dataDoLoja = reader.GetValue(reader.GetOrdinal("DATA_DIA"));
                            return Convert.ToDateTime(dataDoLoja);
                        }
                    }
                    sqlConn.Close();
                }
                // The local clock is used only when the reader yields no row.
                return DateTime.Now;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
