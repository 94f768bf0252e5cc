/*
 * Puts one of two SQL executors behind a single set of insert, update, delete, query and raw-SQL
 * calls. The constructor creates ExecutaSQLOrmLite when Configuracoes.RuntimePlatformIos is set
 * and ExecutaSQLDapper otherwise. Every data method checks the same flag to pick which field to
 * forward to. Work runs through the executor's _transacao: save commits it and releases the
 * executor, and Dispose rolls back whatever transaction is still held. The expected order is
 * construct, issue calls, save, then Dispose; after save or Dispose both fields are null.
 */
using System;
using System.Collections.Generic;

namespace ForcaDeVendas.Dominio.Helpers
{
    public class DbRecord : IDisposable
    {
        /// <summary>
        /// The constructor sets at most one of these two fields, chosen by the platform flag at
        /// construction time.
        /// </summary>
        ExecutaSQLDapper executaSQLDapper;
        ExecutaSQLOrmLite executaSQLOrmLite;

        /// <summary>
        /// A null or empty conexao throws before the try, so that exception reaches the caller
        /// unwrapped. A failure while creating an executor is rethrown as a new Exception that
        /// keeps only the original message.
        /// </summary>
        public DbRecord(string conexao, string ormLiteStringConexao)
        {
            if (string.IsNullOrEmpty(conexao))
                throw new Exception("String de conexão vazia.");

            try
            {
                // This is checked before the platform branch, so off-line mode leaves both fields
                // null on any platform. save and Dispose tolerate that through their null checks.
                if (Configuracoes.modoOffLine)
                {
                    Console.WriteLine("Sai da conexão com o banco SqlServer, a aplicação está no modo off-line.");
                    return;
                }
                if (Configuracoes.RuntimePlatformIos)
                {
                    executaSQLOrmLite = new ExecutaSQLOrmLite(conexao, ormLiteStringConexao);
                }
                else
                {
                    executaSQLDapper = new ExecutaSQLDapper(conexao);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Não foi possível se conectar ao banco de dados.\nMotivo: {0}", ex.Message));
            }
        }

        public int insert<T>(T entidade)
        {
            try
            {
                // The flag is read again on every call rather than checking which field is set, so
                // it must stay the same between construction and use.
                if (Configuracoes.RuntimePlatformIos)
                {
                    return executaSQLOrmLite.Insert(entidade);
                }
                return executaSQLDapper.Insert(entidade);
                
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        public int insert<T>(T entidade, string whereClause, object[] whereValues)
        {
            try
            {
                if (Configuracoes.RuntimePlatformIos)
                {
                    return executaSQLOrmLite.Insert(entidade, whereClause, whereValues);
                }
                return executaSQLDapper.Insert(entidade, whereClause, whereValues);
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Inserts the items one at a time with the same where clause and values for each. If one
        /// item fails, the earlier ones are not undone here; that is left to save's rollback or to
        /// Dispose.
        /// </summary>
        public void insert<T>(List<T> entidade, string whereClause, object[] whereValues)
        {
            try
            {
                if (Configuracoes.RuntimePlatformIos)
                {
                    foreach (var item in entidade)
                    {
                        executaSQLOrmLite.Insert(item, whereClause, whereValues);
                    }
                }
                else
                {
                    foreach (var item in entidade)
                    {
                        executaSQLDapper.Insert(item, whereClause, whereValues);
                    }
                }

            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        public void insert<T>(List<T> entidades)
        {
            try
            {
                if (Configuracoes.RuntimePlatformIos)
                {
                    foreach (var item in entidades)
                    {
                        executaSQLOrmLite.Insert(item);
                    }
                }
                else
                {
                    foreach (var item in entidades)
                    {
                        executaSQLDapper.Insert(item);
                    }
                }

            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        public int delete<T>(string whereClause, object[] whereValues) where T : new()
        {
            try
            {
                if (Configuracoes.RuntimePlatformIos)
                {
                    return executaSQLOrmLite.Delete<T>(whereClause, whereValues);
                }
                return executaSQLDapper.Delete<T>(whereClause, whereValues);
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        public int update<T>(T entidade)
        {
            try
            {
                if (Configuracoes.RuntimePlatformIos)
                {
                    return executaSQLOrmLite.Update(entidade);
                }
                return executaSQLDapper.Update(entidade);
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Same item-by-item loop as the list inserts, with no batching. A failure stops the loop,
        /// and earlier updates wait for save or Dispose.
        /// </summary>
        public void update<T>(List<T> entidades)
        {
            try
            {
                if (Configuracoes.RuntimePlatformIos)
                {
                    foreach (var item in entidades)
                    {
                        executaSQLOrmLite.Update(item);
                    }
                }
                else
                {
                    foreach (var item in entidades)
                    {
                        executaSQLDapper.Update(item);
                    }
                }

            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        public int update<T>(T entidade, string whereClause, object[] whereValues)
        {
            try
            {
                if (Configuracoes.RuntimePlatformIos)
                {
                    return executaSQLOrmLite.Update(entidade, whereClause, whereValues);
                }
                return executaSQLDapper.Update(entidade, whereClause, whereValues);

            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        public void update<T>(List<T> entidade, string whereClause, object[] whereValues)
        {
            try
            {
                if (Configuracoes.RuntimePlatformIos)
                {

                    foreach (var item in entidade)
                    {
                        executaSQLOrmLite.Update(item, whereClause, whereValues);
                    }

                }
                else
                {
                    foreach (var item in entidade)
                    {
                        executaSQLDapper.Update(item, whereClause, whereValues);
                    }
                }

            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Commits and releases the Dapper executor first, then the OrmLite one, nulling each so
        /// that a later save or Dispose skips it. If a commit or Dispose throws, the catch rolls
        /// back only executors that are still non-null. For example, a failing Dapper commit leaves
        /// executaSQLDapper set, so its transaction is rolled back before the exception is
        /// rethrown.
        /// </summary>
        public void save()
        {
            try
            {
                if (executaSQLDapper != null)
                {
                    executaSQLDapper._transacao?.Commit();

                    executaSQLDapper.Dispose();

                    executaSQLDapper = null;
                }
                if (executaSQLOrmLite != null)
                {
                    executaSQLOrmLite._transacao?.Commit();

                    executaSQLOrmLite.Dispose();

                    executaSQLOrmLite = null;
                }
            }
            catch (Exception exc)
            {
                if (executaSQLDapper != null)
                {
                    executaSQLDapper._transacao?.Rollback();
                }
                if (executaSQLOrmLite != null)
                {
                    executaSQLOrmLite._transacao?.Rollback();
                }
                throw exc;
            }
        }

        /// <summary>
        /// All filter parts are optional, default to null and are passed unchanged to the chosen
        /// executor's Find.
        /// </summary>
        public List<T> find<T>(string whereClause = null, object[] whereValues = null, string groupBy = null, string orderBy = null, string top = null) where T : new()
        {
            try
            {

                if (Configuracoes.RuntimePlatformIos)
                {
                    return executaSQLOrmLite.Find<T>(whereClause, whereValues, groupBy, orderBy, top);
                }
                return executaSQLDapper.Find<T>(whereClause, whereValues, groupBy, orderBy, top);


            }
            catch (Exception exc)
            {
                throw exc;
            }
        }
        public List<T> find<T>(string query) where T : new()
        {
            try
            {
                if (Configuracoes.RuntimePlatformIos)
                {
                    return executaSQLOrmLite.Find<T>(query);
                }
                return executaSQLDapper.Find<T>(query);

            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        public List<T> all<T>() where T : new()
        {
            try
            {
                if (Configuracoes.RuntimePlatformIos)
                {
                    return executaSQLOrmLite.SelectAll<T>();
                }
                return executaSQLDapper.SelectAll<T>();

            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Query, FindObject and executSql pass raw SQL text unchanged to SqlQuery, FindObject and
        /// ExecutSql of the chosen executor and return their results as they come.
        /// </summary>
        public List<T> Query<T>(string query) where T : new()
        {
            try
            {
                if (Configuracoes.RuntimePlatformIos)
                {
                    return executaSQLOrmLite.SqlQuery<T>(query);
                }
                return executaSQLDapper.SqlQuery<T>(query);


            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        public object FindObject(string query)
        {
            try
            {
                if (Configuracoes.RuntimePlatformIos)
                {
                    return executaSQLOrmLite.FindObject(query);
                }
                return executaSQLDapper.FindObject(query);

            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        public int executSql(string sql)
        {
            try
            {
                if (Configuracoes.RuntimePlatformIos)
                {
                    return executaSQLOrmLite.ExecutSql(sql);
                }
                return executaSQLDapper.ExecutSql(sql);

            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Rolls back any transaction still held and swallows rollback errors, so the executor is
        /// still disposed and nulled. After a successful save both fields are already null and
        /// nothing is rolled back. Without save, the uncommitted work is discarded here.
        /// </summary>
        public void Dispose()
        {
            if (executaSQLDapper != null)
            {
                try
                {
                    executaSQLDapper._transacao?.Rollback();
                }
                catch (Exception)
                {
                }
                executaSQLDapper.Dispose();

                executaSQLDapper = null;
            }
            if (executaSQLOrmLite != null)
            {
                try
                {
                    executaSQLOrmLite._transacao?.Rollback();
                }
                catch (Exception)
                {
                }
                executaSQLOrmLite.Dispose();

                executaSQLOrmLite = null;
            }
            GC.SuppressFinalize(this);
        }
    }
}
