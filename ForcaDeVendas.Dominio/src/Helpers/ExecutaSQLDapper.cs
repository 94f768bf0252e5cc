/*
 * Maps annotated entity classes to SQL Server statements and runs them over one connection opened
 * in the constructor. Insert and Update build their column lists by reflection, skip properties
 * marked Ignore, treat Key properties specially and bind each value as a named parameter. The
 * overloads that take a where clause parse it to find which placeholders to bind from the given
 * values. Every write goes through SqlCommandInt, which begins one transaction on first use and
 * shares it with later commands; on failure DesfazTransacao rolls it back and clears it. Reads map
 * rows with Dapper's Query after swapping a bare * for aliased column names. No method in this
 * class commits the transaction or closes the connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Dapper;
using ForcaDeVendas.Dominio.Annotations;
using ForcaDeVendas.Dominio.Interfaces;
using System.Reflection;
using System.Text;

namespace ForcaDeVendas.Dominio.Helpers
{
    public class ExecutaSQLDapper : IDaoAction, IDisposable
    {
        /// <summary>
        /// Begun on the first write by SqlCommandInt and shared by every later command on this
        /// instance, Find reads included, until DesfazTransacao clears it. It is public, and
        /// nothing in this class commits it.
        /// </summary>
        public SqlTransaction _transacao;
        public SqlConnection _conexao;
        public string StringConexao;

        public ExecutaSQLDapper(string conexao)
        {
            // The connection is opened at once, so the instance holds a live connection for its
            // whole life; Dispose below leaves it open.
            _conexao = new SqlConnection(conexao);
            _conexao.Open();
        }

        public int Insert<T>(T entidade)
        {
            int retorno = 0;
            try
            {
                var propriedades = entidade.GetType().GetProperties();
                StringBuilder colunas = new StringBuilder();
                StringBuilder values = new StringBuilder();

                foreach (var p in propriedades)
                {
                    var ignoreAttribute = (IgnoreAttribute)Attribute.GetCustomAttribute(p, typeof(IgnoreAttribute));
                    var keyAttribute = (KeyAttribute)Attribute.GetCustomAttribute(p, typeof(KeyAttribute));


                    if (ignoreAttribute != null)
                        continue;

                    if (keyAttribute != null && p.GetValue(entidade, null).ToInt32() == 0)
                        continue;

                    colunas.Append(CollumnName(p)).Append(",");
                    values.Append("@this_").Append(CollumnName(p)).Append(",");

                }

                // The table name comes from the static type T, while the columns come from the
                // runtime type of entidade, so the two differ when a derived object is passed as
                // its base type. Remove(Length - 1) drops the trailing comma; when every property
                // is skipped the builder is empty, Remove(-1) throws, and the catch below handles
                // it.
                var sqlInsert = string.Format("INSERT INTO {0} ({1}) VALUES ({2});",
                                             tableName<T>(),
                                             colunas.ToString().Remove(colunas.Length - 1),
                                             values.ToString().Remove(values.Length - 1));
                LogConsole(sqlInsert);
                var command = SqlCommandInt(sqlInsert);

                // This second pass binds every non-ignored property, including a zero Key that the
                // SQL text leaves out; a parameter the text never references goes unused.
                foreach (var p in propriedades)
                {

                    var ignoreAttribute = (IgnoreAttribute)Attribute.GetCustomAttribute(p, typeof(IgnoreAttribute));
                    if (ignoreAttribute != null)
                        continue;

                    // Null property values become DBNull.Value, because AddWithValue with a C#
                    // null sends no value at all rather than SQL NULL.
                    command.Parameters.AddWithValue(new StringBuilder("@this_").Append(CollumnName(p)).ToString(), p.GetValue(entidade, null) ?? DBNull.Value);
                }

                retorno = command.ExecuteNonQuery();

            }
            catch (SqlException ex)
            {
                // Any failure rolls back the shared transaction, which discards earlier writes
                // made through this instance as well. It then throws a plain Exception that
                // carries only the message, so callers lose the SqlException type and its stack.
                DesfazTransacao();
                throw new Exception(string.Format("Ocorreu o seguinte erro: {0}", ex.Message));
            }
            catch (Exception Ex)
            {
                DesfazTransacao();
                throw new Exception(string.Format("Ocorreu o seguinte erro: {0}", Ex.Message));

            }
            return retorno;
        }

        /// <summary>
        /// Builds the same INSERT as the single-argument overload. SetParameters then also binds
        /// the @ placeholders found in whereClause, taking their values from whereValues; the
        /// clause text itself is not added to the SQL.
        /// </summary>
        public int Insert<T>(T entidade, string whereClause, object[] whereValues)
        {
            int retorno = 0;
            try
            {
                var propriedades = entidade.GetType().GetProperties();
                StringBuilder colunas = new StringBuilder();
                StringBuilder values = new StringBuilder();

                foreach (var p in propriedades)
                {
                    var ignoreAttribute = (IgnoreAttribute)Attribute.GetCustomAttribute(p, typeof(IgnoreAttribute));
                    var keyAttribute = (KeyAttribute)Attribute.GetCustomAttribute(p, typeof(KeyAttribute));

                    if (ignoreAttribute != null)
                        continue;

                    if (keyAttribute != null && p.GetValue(entidade, null).ToInt32() == 0)
                        continue;

                    colunas.Append(CollumnName(p)).Append(",");
                    values.Append("@this_").Append(CollumnName(p)).Append(",");
                }

                var sqlInsert = string.Format("INSERT INTO {0} ({1}) VALUES ({2});",
                                             tableName<T>(),
                                             colunas.ToString().Remove(colunas.Length - 1),
                                             values.ToString().Remove(values.Length - 1));
                LogConsole(sqlInsert);
                var command = SqlCommandInt(sqlInsert);

                foreach (var p in propriedades)
                {
                    var ignoreAttribute = (IgnoreAttribute)Attribute.GetCustomAttribute(p, typeof(IgnoreAttribute));

                    if (ignoreAttribute != null)
                        continue;


                    command.Parameters.AddWithValue(new StringBuilder("@this_").Append(CollumnName(p)).ToString(), p.GetValue(entidade, null) ?? DBNull.Value);
                }

                SetParameters<T>(command, whereClause, whereValues);

                retorno = command.ExecuteNonQuery();

            }
            catch (SqlException ex)
            {
                DesfazTransacao();
                throw new Exception(string.Format("Ocorreu o seguinte erro: {0}", ex.Message));
            }
            catch (Exception Ex)
            {
                DesfazTransacao();
                throw new Exception(string.Format("Ocorreu o seguinte erro: {0}", Ex.Message));

            }
            return retorno;
        }

        public int Update<T>(T entidade)
        {
            int retorno = 0;
            try
            {
                var propriedades = entidade.GetType().GetProperties();
                StringBuilder colunas = new StringBuilder();
                StringBuilder whereClause = new StringBuilder();


                foreach (var p in propriedades)
                {

                    var keyAttribute = (KeyAttribute)Attribute.GetCustomAttribute(p, typeof(KeyAttribute));
                    var ignoreAttribute = (IgnoreAttribute)Attribute.GetCustomAttribute(p, typeof(IgnoreAttribute));

                    if (ignoreAttribute != null)
                        continue;

                    if (keyAttribute != null)
                        whereClause.Append(CollumnName(p)).Append(" = ").Append("@").Append(CollumnName(p)).Append(" AND ");

                    else
                        colunas.Append(CollumnName(p)).Append(" = ").Append("@this_").Append(CollumnName(p)).Append(",");


                }

                // Remove(Length - 5) cuts the trailing " AND ", which is five characters. If
                // either builder is empty, Remove gets a negative index and throws, so the entity
                // needs at least one Key column and one non-key column.
                var sqlUpdate = string.Format("UPDATE {0} SET {1} WHERE {2};",
                                            tableName<T>(),
                                            colunas.ToString().Remove(colunas.Length - 1),
                                            whereClause.ToString().Remove(whereClause.Length - 5));
                LogConsole(sqlUpdate);
                var command = SqlCommandInt(sqlUpdate);

                foreach (var p in propriedades)
                {
                    var ignoreAttribute = (IgnoreAttribute)Attribute.GetCustomAttribute(p, typeof(IgnoreAttribute));
                    if (ignoreAttribute != null)
                        continue;

                    var keyAttribute = (KeyAttribute)Attribute.GetCustomAttribute(p, typeof(KeyAttribute));

                    // Key values are bound twice: once as @col for the WHERE, and again as
                    // @this_col by the unconditional line below.
                    if (keyAttribute != null)
                        command.Parameters.AddWithValue(new StringBuilder("@").Append(CollumnName(p)).ToString(), p.GetValue(entidade, null) ?? DBNull.Value);

                    command.Parameters.AddWithValue(new StringBuilder("@this_").Append(CollumnName(p)).ToString(), p.GetValue(entidade, null) ?? DBNull.Value);
                }

                retorno = command.ExecuteNonQuery();
                command.Dispose();
            }
            catch (SqlException ex)
            {
                DesfazTransacao();
                throw new Exception(string.Format("Ocorreu o seguinte erro: {0}", ex.Message));
            }
            catch (Exception Ex)
            {
                DesfazTransacao();
                throw new Exception(string.Format("Ocorreu o seguinte erro: {0}", Ex.Message));

            }
            return retorno;
        }



        /// <summary>
        /// Creates a text command on the shared connection and enlists it in the current
        /// transaction, beginning that transaction if none is open. Every write method goes through
        /// here, so all writes up to a rollback share one transaction.
        /// </summary>
        private SqlCommand SqlCommandInt(string query)
        {
            if (_transacao == null)
                _transacao = _conexao.BeginTransaction();

            var command = new SqlCommand(query, _conexao)
            {
                CommandType = System.Data.CommandType.Text,
                Transaction = _transacao
            };

            return command;
        }

        /// <summary>
        /// The SET list holds every non-ignored, non-key property. The caller's whereClause goes
        /// into the SQL verbatim, and SetParameters binds its @ placeholders from whereValues by
        /// position.
        /// </summary>
        public int Update<T>(T entidade, string whereClause, object[] whereValues)
        {
            int retorno = 0;
            try
            {
                var propriedades = entidade.GetType().GetProperties();
                StringBuilder colunas = new StringBuilder();

                foreach (var p in propriedades)
                {

                    var ignoreAttribute = (IgnoreAttribute)p.GetCustomAttribute(typeof(IgnoreAttribute));

                    if (ignoreAttribute != null || p.GetCustomAttribute(typeof(KeyAttribute)) != null)
                        continue;

                    colunas.Append(CollumnName(p)).Append(" = ").Append("@this_").Append(CollumnName(p)).Append(",");
                }

                var sqlUpdate = string.Format("UPDATE {0} SET {1} WHERE {2};",
                                             tableName<T>(),
                                             colunas.ToString().Remove(colunas.Length - 1),
                                             whereClause);
                LogConsole(sqlUpdate);
                var command = SqlCommandInt(sqlUpdate);

                foreach (var p in propriedades)
                {
                    var ignoreAttribute = (IgnoreAttribute)Attribute.GetCustomAttribute(p, typeof(IgnoreAttribute));
                    if (ignoreAttribute != null)
                        continue;

                    command.Parameters.AddWithValue(new StringBuilder("@this_").Append(CollumnName(p)).ToString(), p.GetValue(entidade, null) ?? DBNull.Value);
                }

                // This runs after the @this_ parameters are added, so a where placeholder must not
                // be named like @this_Column, or it would be added a second time.
                SetParameters<T>(command, whereClause, whereValues);

                retorno = command.ExecuteNonQuery();
                command.Dispose();
            }
            catch (SqlException ex)
            {
                DesfazTransacao();
                throw new Exception(string.Format("Ocorreu o seguinte erro: {0}", ex.Message));
            }
            catch (Exception Ex)
            {
                DesfazTransacao();
                throw new Exception(string.Format("Ocorreu o seguinte erro: {0}", Ex.Message));

            }
            return retorno;
        }

        /// <summary>
        /// Assembles SELECT * FROM table WITH(NOLOCK) and then appends the optional WHERE, GROUP
        /// BY, ORDER BY and TOP pieces from raw strings. The rows are mapped with Dapper inside the
        /// current transaction when one is open.
        /// </summary>
        public List<T> Find<T>(string whereClause, object[] whereValues, string groupBy, string orderBy, string top) where T : new()
        {
            List<T> lista = new List<T>();
            try
            {
                var sql = $"SELECT * FROM {tableName<T>()} WITH(NOLOCK) ";

                if (whereClause != null)
                    sql = string.Format("{0} WHERE {1}", sql, whereClause);

                // With a grouping, the * is replaced by the grouped columns, so returnColluns
                // finds no * afterwards and leaves the select list as those columns. Example:
                // "GROUP BY Nome" gives SELECT Nome FROM T WITH(NOLOCK) GROUP BY Nome.
                if (groupBy is object)
                {
                    var colluns = groupBy.Replace("GROUP", "").Replace("group", "").Replace("BY", "").Replace("by", "").Trim();
                    sql = string.Format("{0} GROUP BY {1}", sql.Replace("*", colluns), colluns);
                }
                sql = returnColluns<T>(sql);

                if (orderBy != null)
                {
                    orderBy = orderBy.Replace("ORDER", "").Replace("order", "").Replace("BY", "").Replace("by", "").Trim();
                    sql = string.Format("{0} ORDER BY {1}", sql, orderBy);
                }

                // TOP is applied last: every "SELECT" is removed from the text and the result is
                // prefixed with SELECT TOP n. Example: "TOP 10" gives SELECT TOP 10 followed by
                // the column list and FROM.
                if (top != null)
                {
                    top = top.Replace("TOP", "").Replace("top", "").Trim();
                    sql = sql.Replace("SELECT", "");
                    sql = string.Format("SELECT TOP {0} {1}", top, sql);
                }
                LogConsole(sql);
                // The transaction must be passed once a write has begun one, because SqlClient
                // rejects a command on a connection with a pending local transaction unless the
                // command is enlisted in it.
                lista = _conexao.Query<T>(sql, transaction: _transacao).ToList();
            }
            catch (SqlException ex)
            {
                // Unlike the write methods, a failed read here leaves the transaction open.
                throw new Exception(string.Format("Ocorreu o seguinte erro: {0}", ex.Message));
            }
            catch (Exception Ex)
            {
                throw new Exception(string.Format("Ocorreu o seguinte erro: {0}", Ex.Message));

            }
            return lista;
        }

        /// <summary>
        /// Runs SQL written by the caller after expanding a " * " into the aliased columns of T.
        /// </summary>
        public List<T> Find<T>(string query) where T : new()
        {
            List<T> lista = new List<T>();
            try
            {
                query = returnColluns<T>(query);
                LogConsole(query);
                lista = _conexao.Query<T>(query, transaction: _transacao).ToList();
            }
            catch (SqlException ex)
            {

                throw new Exception(string.Format("Ocorreu o seguinte erro: {0}", ex.Message));
            }
            catch (Exception Ex)
            {
                throw new Exception(string.Format("Ocorreu o seguinte erro: {0}", Ex.Message));

            }
            return lista;
        }

        /// <summary>
        /// Returns the first column of the first row through ExecuteScalar, which gives null when
        /// there are no rows. It uses the current transaction but never begins one.
        /// </summary>
        public object FindObject(string query)
        {
            object retorno = new object();
            try
            {
                LogConsole(query);

                SqlCommand command = new SqlCommand(query, _conexao)
                {
                    CommandType = System.Data.CommandType.Text,
                    Transaction = _transacao
                };

                retorno = command.ExecuteScalar();
                command.Dispose();

            }
            catch (SqlException ex)
            {

                throw new Exception(string.Format("Ocorreu o seguinte erro: {0}", ex.Message));
            }
            catch (Exception Ex)
            {
                throw new Exception(string.Format("Ocorreu o seguinte erro: {0}", Ex.Message));

            }
            return retorno;
        }

        /// <summary>
        /// The table name starts from T's Table attribute or class name, and is then overridden by
        /// the first property that carries a TableAttribute.
        /// </summary>
        public int Delete<T>(string whereClause, object[] whereValues) where T : new()
        {
            int retorno = 0;
            try
            {
                var propriedades = typeof(T).GetProperties();
                string table = tableName<T>();

                foreach (var p in propriedades)
                {
                    var tableAttribute = (TableAttribute)Attribute.GetCustomAttribute(p, typeof(TableAttribute));
                    if (tableAttribute != null)
                    {
                        table = tableAttribute.PropertyName;
                        break;
                    }
                }

                // whereClause is placed verbatim, and SetParameters binds its placeholders from
                // whereValues in order of appearance.
                var sqlDelete = string.Format("DELETE FROM {0} WHERE {1};", table, whereClause);

                var command = SqlCommandInt(sqlDelete);

                SetParameters<T>(command, whereClause, whereValues);

                retorno = command.ExecuteNonQuery();
                command.Dispose();
            }
            catch (SqlException ex)
            {
                DesfazTransacao();
                throw new Exception(string.Format("Ocorreu o seguinte erro: {0}", ex.Message));
            }
            catch (Exception Ex)
            {
                DesfazTransacao();
                throw new Exception(string.Format("Ocorreu o seguinte erro: {0}", Ex.Message));

            }

            return retorno;
        }

        /// <summary>
        /// Runs any non-query text inside the shared transaction and returns the affected-row count
        /// that SQL Server reports.
        /// </summary>
        public int ExecutSql(string query)
        {
            int retorno = 0;
            try
            {
                LogConsole(query);
                var command = SqlCommandInt(query);

                retorno = command.ExecuteNonQuery();
                command.Dispose();
            }
            catch (SqlException ex)
            {
                DesfazTransacao();
                throw new Exception(string.Format("Ocorreu o seguinte erro: {0}", ex.Message));
            }
            catch (Exception Ex)
            {
                DesfazTransacao();
                throw new Exception(string.Format("Ocorreu o seguinte erro: {0}", Ex.Message));

            }

            return retorno;
        }

        /// <summary>
        /// Unlike Find, a failure here also rolls back the shared transaction.
        /// </summary>
        public List<T> SelectAll<T>() where T : new()
        {
            List<T> lista = new List<T>();

            try
            {
                var sql = returnColluns<T>($"SELECT * FROM {tableName<T>()} WITH(NOLOCK) ");
                LogConsole(sql);
                lista = _conexao.Query<T>(sql, transaction: _transacao).ToList();
            }
            catch (SqlException ex)
            {
                DesfazTransacao();
                throw new Exception(string.Format("Ocorreu o seguinte erro: {0}", ex.Message));
            }
            catch (Exception Ex)
            {
                DesfazTransacao();
                throw new Exception(string.Format("Ocorreu o seguinte erro: {0}", Ex.Message));

            }
            return lista;
        }

        /// <summary>
        /// Builds "Column as Property" pairs so that Dapper, which matches by name, fills
        /// properties whose column name differs. Example: property Codigo mapped to column COD
        /// gives "COD as Codigo". Only a * with a space on each side is replaced; any other query
        /// is returned unchanged.
        /// </summary>
        private string returnColluns<T>(string query) where T : new()
        {
            StringBuilder select = new StringBuilder();
            var propriedades = typeof(T).GetProperties();
            for (int i = 0; i < propriedades.Length; i++)
            {
                var p = propriedades[i];
                var ingnoreAttribute = (IgnoreAttribute)Attribute.GetCustomAttribute(p, typeof(IgnoreAttribute));
                var keyAttribute = (KeyAttribute)Attribute.GetCustomAttribute(p, typeof(KeyAttribute));

                if (ingnoreAttribute != null)
                    continue;

                // Only the property at the last index gets no comma. If that property is ignored,
                // the list ends with a comma, and TrimEnd(',') below removes it.
                if (i < propriedades.Length - 1)
                    select.Append(CollumnName(p)).Append(" as ").Append(p.Name).Append(",");
                else
                    select.Append(CollumnName(p)).Append(" as ").Append(p.Name);

            }

            if (query.Contains("*"))
                return query.Replace(" * ", " " + select.ToString().TrimEnd(',') + " ");
            else
                return query;
        }

        /// <summary>
        /// Works like Find(string), except that _transacao is not passed to Query and a failure
        /// rolls the transaction back.
        /// </summary>
        public List<T> SqlQuery<T>(string query) where T : new()
        {
            List<T> lista = new List<T>();

            try
            {
                query = returnColluns<T>(query);
                LogConsole(query);

                lista = _conexao.Query<T>(query).ToList();
            }
            catch (SqlException ex)
            {
                DesfazTransacao();
                throw new Exception(string.Format("Ocorreu o seguinte erro: {0}", ex.Message));
            }
            catch (Exception Ex)
            {
                DesfazTransacao();
                throw new Exception(string.Format("Ocorreu o seguinte erro: {0}", Ex.Message));

            }
            return lista;
        }

        private string[] RetornaWhereParamiters(string whereClause)
        {
            var wheresTemp = new List<string>();
            if (whereClause != null)
            {
                whereClause = ReplaceOperadores(whereClause);
                var wheresClause = whereClause.Split('=');
                foreach (var clause in wheresClause)
                {
                    if (!clause.Contains("@"))
                        continue;

                    string where = string.Empty;
                    if (clause.Contains(','))
                        where = clause.Substring(0, clause.IndexOf(','));
                    else
                        where = clause;

                    wheresTemp.Add(where.Trim());
                }
            }
            return wheresTemp.ToArray();
        }

        /// <summary>
        /// Walks the same tokens and remembers the last non-empty token that Clausula does not
        /// treat as a keyword as the current column. It emits that column each time an @ token
        /// appears. For the example above it yields [Codigo, Nome], aligned index by index with
        /// RetornaWhereParamiters.
        /// </summary>
        private string[] retornaWhereCampoParamiters(string whereClause)
        {
            var wheresTemp = new List<string>();
            if (whereClause != null)
            {
                whereClause = ReplaceOperadores(whereClause);

                var wheresClause = whereClause.Split('=');
                var campo = string.Empty;
                foreach (var clause in wheresClause)
                {
                    if (clause.Contains("@"))
                    {
                        wheresTemp.Add(campo);
                        continue;
                    }
                    if (clause.Length > 0)
                    {
                        if (!Clausula(clause))
                        {
                            string where = string.Empty;
                            if (clause.Contains(','))
                                where = clause.Substring(0, clause.IndexOf(','));
                            else
                                where = clause;
                            campo = where.Trim();
                        }
                    }
                }
            }
            return wheresTemp.ToArray();
        }

        private string ReplaceOperadores(string whereClause)
        {
            // ">" is replaced first, so ">=" becomes "==" before its own entry is checked. The
            // extra '=' tokens only produce empty pieces, which both parsers skip.
            var replaces = new List<string> { ">", ">=", "<=", "<", "<>", " " };

            return replaces.Aggregate(whereClause, (current, r) => current.Replace(r, "="));
        }

        /// <summary>
        /// Returns true when the upper-cased token is contained in any keyword. Whole keywords
        /// match, and so does any shorter fragment of one, such as "LIK".
        /// </summary>
        private bool Clausula(string valor)
        {
            var clausulas = new List<string>() { "AND", "OR", "IN", "NOT", "BETWEEN", "LIKE" };

            return clausulas.Any(r => r.Contains(valor.ToUpper()));
        }

        private void SetParameters<T>(SqlCommand command, string whereClause, object[] whereValues)
        {
            var propriedades = typeof(T).GetProperties();

            var wheresParamiters = RetornaWhereParamiters(whereClause);
            var wheresCampo = retornaWhereCampoParamiters(whereClause);

            for (int i = 0; i < wheresParamiters.Length; i++)
            {
                var nomeCampo = wheresCampo[i].Replace("@", "").ToUpper();

                foreach (var p in propriedades.Where(r => CollumnName(r).ToUpper().Equals(nomeCampo)))
                {
                    command.Parameters.AddWithValue(wheresParamiters[i], ConvertTypes.Values(p, whereValues[i]));
                }
            }
        }

        /// <summary>
        /// Rolls back the pending transaction and drops it, so the next command begins a new one.
        /// </summary>
        private void DesfazTransacao()
        {
            _transacao?.Rollback();
            _transacao = null;
        }

        public void Dispose()
        {
            /*
             * Evitar que o connection seja fechado dentro do dispose. 
             */
            GC.SuppressFinalize(this);
        }

        private void LogConsole(string log)
        {
            Console.WriteLine(log);
        }

        /// <summary>
        /// Uses the PropertyName of the class's Table attribute when present, otherwise the class
        /// name.
        /// </summary>
        private string tableName<T>()
        {
            var entityTable = typeof(T).GetCustomAttribute<TableAttribute>();
            if (entityTable != null)
                return entityTable.PropertyName;
            else
                return typeof(T).Name;
        }

        /// <summary>
        /// Uses the PropertyName of the property's CollumnName attribute when present, otherwise
        /// the property name; insert, update, select and where matching all go through this.
        /// </summary>
        private string CollumnName(PropertyInfo r)
        {
            var collumName = r.GetCustomAttribute<CollumnNameAttribute>();
            if (collumName != null)
                return collumName.PropertyName;
            else
                return r.Name;
        }

    }
}
