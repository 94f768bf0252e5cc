/*
 * Looks up users in USUARIONEW together with their store's TOKEN_API_MOBILE, read from EMPRESA by
 * CODLOJA. Each method adds a WHERE clause, or none, to the shared sql select and returns
 * UsuarioErp rows; the name-and-password lookups return the first match or null. Text arguments
 * have their single quotes doubled before they are placed in the SQL.
 */
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ForcaDeVendas.Dominio.PDVErp.Dao
{
    public class UsuariosDao : ContextPdvErp, IDisposable
    {
        /// <summary>
        /// The INNER JOIN drops users whose CODLOJA has no EMPRESA row. EFISCAL becomes 1 for 'S'
        /// or 's' and 0 for anything else, including NULL. Parts are joined with a bare \r, which
        /// SQL Server reads as whitespace.
        /// </summary>
        string sql = "SELECT U.CODIGO codigo, U.CODFUNC codigoFuncionario, U.CODLOJA codigoLoja,\r" +
                        "U.NOME nome, U.SENHA senha, \r" +
                        "CASE\r" +
                        "WHEN U.EFISCAL = 'S' THEN 1\r" +
                        "WHEN U.EFISCAL = 's' THEN 1\r" +
                        "ELSE 0\r" +
                        "END efiscal,\r" +
                        "U.ACESSO acesso,\r" +
                        "U.ACESSO2 acesso2, U.ACESSO3 acesso3, U.ACESSO4 acesso4, U.ACESSO5 acesso5, E.TOKEN_API_MOBILE tokenLoja FROM \r" +
                        "USUARIONEW U WITH (NOLOCK)\r" +
                        "INNER JOIN EMPRESA E WITH (NOLOCK) ON E.CODIGO = U.CODLOJA ";
        public UsuariosDao()
        {

        }

        /// <summary>
        /// Busca usuario atraves do nome e senha
        /// </summary>
        /// <param name="nome">Nome de acesso</param>
        /// <param name="senha">Senha de acesso</param>
        /// <returns></returns>
        public async Task<UsuarioErp> GetAsync(string tokenLoja, string nome, string senha)
        {
            try
            {
                // Filters on store token, user name and SENHA. The stored SENHA is compared with
                // what Erp.Senha returns for the given password, not with the password itself, and
                // a null argument becomes '' in the SQL.
                string sqlQuery = $"{sql} WHERE E.TOKEN_API_MOBILE = '{tokenLoja?.Replace("'", "''")}' AND U.NOME ='{nome?.Replace("'", "''")}' AND U.SENHA='{Erp.Senha(senha)?.Replace("'", "''")}'";

                List<UsuarioErp> listRet = find<UsuarioErp>(sqlQuery);
                // When several rows match, only the first is returned; null means no user for that
                // store, name and password.
                if (listRet.Count > 0)
                {
                    return listRet[0];
                }

                return null;
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Builds the same query as GetAsync and likewise returns the first match or null.
        /// </summary>
        public async Task<UsuarioErp> GetSupervisorAsync(string tokenLoja, string nome, string senha)
        {
            try
            {
                string sqlQuery = $"{sql} WHERE E.TOKEN_API_MOBILE = '{tokenLoja?.Replace("'", "''")}' AND U.NOME ='{nome?.Replace("'", "''")}' AND U.SENHA='{Erp.Senha(senha)?.Replace("'", "''")}'";
                    

                List<UsuarioErp> listRet = find<UsuarioErp>(sqlQuery);
                if (listRet.Count > 0)
                {
                    return listRet[0];
                }

                return null;
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        public async Task<List<UsuarioErp>> GetListAsync(string tokenLoja)
        {
            try
            {
                // All users of the store with this token, in no guaranteed order; a null token
                // becomes ''.
                string sqlQuery = $"{sql} WHERE E.TOKEN_API_MOBILE = '{tokenLoja?.Replace("'", "''")}'";
                List<UsuarioErp> listRet = find<UsuarioErp>(sqlQuery);

                return listRet;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<UsuarioErp>> GetListAllAsync()
        {
            try
            {
                // No WHERE clause: every user that has an EMPRESA row, across all stores.
                List<UsuarioErp> listRet = Query<UsuarioErp>(sql);

                return listRet;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The body only suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
