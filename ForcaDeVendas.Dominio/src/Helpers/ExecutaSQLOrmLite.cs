/*
 * Maps plain objects to SQL Server statements by reflection. Property attributes decide which
 * columns take part: ignored properties are skipped, key properties drive inserts and update
 * filters, a table attribute or the type name gives the table, and a column-name attribute or the
 * property name gives each column. Write commands come from SqlCommandInt, which lazily starts one
 * transaction on the single open connection and attaches later commands to it; on any error the
 * writers roll that transaction back through DesfazTransacao and rethrow a plain Exception
 * carrying only the message. Reads build SELECT text, expand "*" into an aliased column list with
 * returnColluns and hand the text to EntityHelper. Placeholders in where clauses are bound by
 * SetParameters, which pairs each "@" name with the column written before it and with the value at
 * the same position in whereValues.
 */
using ForcaDeVendas.Dominio.Annotations;
using ForcaDeVendas.Dominio.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ForcaDeVendas.Dominio.Helpers
{
    /// <summary>
    /// One instance owns one open connection for its whole life and at most one pending transaction
    /// shared by all its write commands; Dispose releases both.
    /// </summary>
    public class ExecutaSQLOrmLite : IDaoAction, IDisposable
    {
        /// <summary>
        /// Null until the first command made by SqlCommandInt, and set back to null after a
        /// rollback.
        /// </summary>
        public SqlTransaction _transacao;
        /// <summary>
        /// Opened in the constructor and shared by every command and by the EntityHelper queries.
        /// </summary>
        public SqlConnection _conexao;
        public string StringConexao;

        /// <summary>
        /// The connection is opened right here, so construction itself fails when the server cannot
        /// be reached.
        /// </summary>
        public ExecutaSQLOrmLite(string conexao, string dbFactory)
        {
            _conexao = new SqlConnection(conexao);
            _conexao.Open();
        }

        public int Insert<T>(T entidade)
        {

            int retorno = 0;


            try
            {
                var propriedades = entidade.GetType().GetProperties();

                StringBuilder nameCollumns = new StringBuilder();
                StringBuilder nameValues = new StringBuilder();

                foreach (var propiedade in propriedades)
                {

                    var ignore = (IgnoreAttribute)Attribute.GetCustomAttribute(propiedade, typeof(IgnoreAttribute));
                    var pk = (KeyAttribute)Attribute.GetCustomAttribute(propiedade, typeof(KeyAttribute));
                    if (ignore != null)
                    {
                        continue;
                    }
                    // A key property is left out of the insert only when its value converts to 0;
                    // any other key value is written explicitly.
                    if (pk != null && Converters.ToInt32(propiedade.GetValue(entidade, null)) == 0)
                    {
                        continue;
                    }
                    nameCollumns.Append(CollumnName(propiedade)).Append(",");
                    nameValues.Append("@this_").Append(CollumnName(propiedade)).Append(",");

                }

                // Strips the trailing comma. If every property was skipped the builder is empty,
                // Remove(-1) throws, and the catch below turns that into the generic exception.
                var parametros = nameValues.ToString().Remove(nameValues.Length - 1);
                var colunas = nameCollumns.ToString().Remove(nameCollumns.Length - 1);

                string query = $@"INSERT INTO {tableName<T>()} ({colunas}) VALUES ({parametros});";

                LogConsole(query);

                var command = SqlCommandInt(query);

                // The key skipped above still gets a parameter in this pass; the statement text
                // simply does not reference it.
                foreach (var propiedade in propriedades)
                {
                    var ignore = (IgnoreAttribute)Attribute.GetCustomAttribute(propiedade, typeof(IgnoreAttribute));
                    if (ignore != null)
                    {
                        continue;
                    }
                    // A null property value is sent as DBNull.Value so the column receives SQL
                    // NULL instead of the parameter being treated as missing.
                    command.Parameters.AddWithValue(new StringBuilder("@this_").Append(CollumnName(propiedade)).ToString(), propiedade.GetValue(entidade, null) ?? DBNull.Value);

                }

                // Returns the number of rows affected as reported by the server.
                retorno = command.ExecuteNonQuery();

            }
            catch (SqlException ex)
            {
                // The rollback undoes every write made through this instance since the transaction
                // began, not only this insert.
                DesfazTransacao();
                throw new Exception($"Ocorreu o seguinte erro: {ex.Message}");
            }
            catch (Exception ex)
            {
                DesfazTransacao();
                throw new Exception($"Ocorreu o seguinte erro: {ex.Message}");
            }

            return retorno;
        }

        /// <summary>
        /// Uses the same column and key rules as the single-entity Insert, then also binds the
        /// parameters named in whereClause through SetParameters.
        /// </summary>
        public int Insert<T>(T entidade, string whereClause, object[] whereValues)
        {
            int retorno = 0;


            try
            {
                var propriedades = entidade.GetType().GetProperties();

                StringBuilder nameCollumns = new StringBuilder();
                StringBuilder nameValues = new StringBuilder();

                foreach (var propiedade in propriedades)
                {

                    var ignore = (IgnoreAttribute)Attribute.GetCustomAttribute(propiedade, typeof(IgnoreAttribute));
                    var pk = (KeyAttribute)Attribute.GetCustomAttribute(propiedade, typeof(KeyAttribute));
                    if (ignore != null)
                    {
                        continue;
                    }
                    if (pk != null && Converters.ToInt32(propiedade.GetValue(entidade, null)) == 0)
                    {
                        continue;
                    }
                    nameCollumns.Append(CollumnName(propiedade)).Append(",");
                    nameValues.Append("@this_").Append(CollumnName(propiedade)).Append(",");

                }

                var parametros = nameValues.ToString().Remove(nameValues.Length - 1);
                var colunas = nameCollumns.ToString().Remove(nameCollumns.Length - 1);

                string query = $@"INSERT INTO {tableName<T>()} ({colunas}) VALUES ({parametros});";

                LogConsole(query);

                var command = SqlCommandInt(query);

                foreach (var propiedade in propriedades)
                {
                    var ignore = (IgnoreAttribute)Attribute.GetCustomAttribute(propiedade, typeof(IgnoreAttribute));
                    if (ignore != null)
                    {
                        continue;
                    }
                    command.Parameters.AddWithValue(new StringBuilder("@this_").Append(CollumnName(propiedade)).ToString(), propiedade.GetValue(entidade, null) ?? DBNull.Value);

                }

                SetParameters<T>(command, whereClause, whereValues);

                retorno = command.ExecuteNonQuery();

            }
            catch (SqlException ex)
            {
                DesfazTransacao();
                throw new Exception($"Ocorreu o seguinte erro: {ex.Message}");
            }
            catch (Exception ex)
            {
                DesfazTransacao();
                throw new Exception($"Ocorreu o seguinte erro: {ex.Message}");
            }

            return retorno;
        }

        public int Update<T>(T entidade)
        {
            int retorno = 0;

            try
            {
                var propriedades = entidade.GetType().GetProperties();

                StringBuilder nameCollumns = new StringBuilder();
                StringBuilder wherePrincipal = new StringBuilder();

                foreach (var propiedade in propriedades)
                {
                    var pk = (KeyAttribute)Attribute.GetCustomAttribute(propiedade, typeof(KeyAttribute));

                    var ignore = (IgnoreAttribute)Attribute.GetCustomAttribute(propiedade, typeof(IgnoreAttribute));

                    if (ignore != null)
                        continue;

                    if (pk != null)
                    {
                        wherePrincipal.Append(CollumnName(propiedade)).Append(" = ").Append("@").Append(CollumnName(propiedade)).Append(" AND ");
                    }
                    else
                    {
                        nameCollumns.Append(CollumnName(propiedade)).Append(" = ").Append("@this_").Append(CollumnName(propiedade)).Append(",");
                    }

                }

                // Throws when every non-ignored property is a key, because the SET builder is then
                // empty and Remove(-1) is out of range.
                var parametros = nameCollumns.ToString().Remove(nameCollumns.Length - 1);

                // Length - 5 cuts the trailing " AND " (five characters); with no key property the
                // builder is empty and Remove throws before any SQL runs.
                string query = $@"UPDATE {tableName<T>()} SET {parametros} WHERE {wherePrincipal.ToString().Remove(wherePrincipal.Length - 5)};";

                LogConsole(query);

                var command = SqlCommandInt(query);

                foreach (var propiedade in propriedades)
                {

                    var ignore = (IgnoreAttribute)Attribute.GetCustomAttribute(propiedade, typeof(IgnoreAttribute));
                    if (ignore != null)
                    {
                        continue;
                    }
                    var pk = (KeyAttribute)Attribute.GetCustomAttribute(propiedade, typeof(KeyAttribute));
                    // Key properties get both "@col", which the WHERE uses, and "@this_col"; the
                    // latter is bound but not referenced by the text.
                    if (pk != null)
                    {
                        command.Parameters.AddWithValue(new StringBuilder("@").Append(CollumnName(propiedade)).ToString(), propiedade.GetValue(entidade, null) ?? DBNull.Value);
                    }
                    command.Parameters.AddWithValue(new StringBuilder("@this_").Append(CollumnName(propiedade)).ToString(), propiedade.GetValue(entidade, null) ?? DBNull.Value);



                }


                retorno = command.ExecuteNonQuery();

                // Disposed only on the success path; when an exception is thrown the command is
                // left to the garbage collector.
                command.Dispose();
            }

            catch (SqlException ex)
            {
                DesfazTransacao();
                throw new Exception($"Ocorreu o seguinte erro: {ex.Message}");
            }
            catch (Exception ex)
            {
                DesfazTransacao();
                throw new Exception($"Ocorreu o seguinte erro: {ex.Message}");
            }

            return retorno;
        }

        /// <summary>
        /// Begins the transaction on first use, so all later write commands on this connection
        /// share it until DesfazTransacao clears it. SqlClient rejects a command on a connection
        /// with a pending local transaction unless the command's Transaction is set, which is why
        /// it is assigned on every command.
        /// </summary>
        private SqlCommand SqlCommandInt(string query)
        {
            if (_transacao == null)
            {
                _transacao = _conexao.BeginTransaction();
            }
            var cmd = new SqlCommand(query, _conexao)
            {
                CommandType = CommandType.Text,
                Transaction = _transacao
            };
            return cmd;
        }

        public int Update<T>(T entidade, string whereClause, object[] whereValues)
        {
            int retorno = 0;

            try
            {
                var propriedades = entidade.GetType().GetProperties();

                StringBuilder nameCollumns = new StringBuilder();

                foreach (var propiedade in propriedades)
                {

                    var pk = (IgnoreAttribute)Attribute.GetCustomAttribute(propiedade, typeof(IgnoreAttribute));
                    // Skips both ignored and key properties, so keys are never rewritten by this
                    // overload.
                    if (pk != null || Attribute.GetCustomAttribute(propiedade, typeof(KeyAttribute)) != null)
                    {
                        continue;
                    }
                    nameCollumns.Append(CollumnName(propiedade)).Append(" = ").Append("@this_" + CollumnName(propiedade)).Append(",");
                }

                var parametros = nameCollumns.ToString().Remove(nameCollumns.Length - 1);

                string query = $@"UPDATE {tableName<T>()} SET {parametros} WHERE {whereClause};";

                LogConsole(query);

                var comand = SqlCommandInt(query);

                foreach (var propiedade in propriedades)
                {
                    var ignore = (IgnoreAttribute)Attribute.GetCustomAttribute(propiedade, typeof(IgnoreAttribute));
                    if (ignore != null)
                    {
                        continue;
                    }
                    // Keys get a "@this_" parameter here as well, even though SET does not use it.
                    comand.Parameters.AddWithValue(new StringBuilder("@this_").Append(CollumnName(propiedade)).ToString(), propiedade.GetValue(entidade, null) ?? DBNull.Value);
                }

                SetParameters<T>(comand, whereClause, whereValues);


                retorno = comand.ExecuteNonQuery();

                comand.Dispose();
            }

            catch (SqlException ex)
            {
                DesfazTransacao();
                throw new Exception($"Ocorreu o seguinte erro: {ex.Message}");
            }
            catch (Exception ex)
            {
                DesfazTransacao();
                throw new Exception($"Ocorreu o seguinte erro: {ex.Message}");
            }

            return retorno;
        }

        /// <summary>
        /// Builds the query in stages: base SELECT, optional WHERE, GROUP BY, column expansion,
        /// ORDER BY and finally TOP. Errors here are rethrown without touching the pending
        /// transaction, unlike SelectAll and the write methods.
        /// </summary>
        public List<T> Find<T>(string whereClause, object[] whereValues, string groupBy, string orderBy, string top) where T : new()
        {
            var retorno = new List<T>();

            try
            {

                var sql = @"SELECT * FROM " + tableName<T>() + " ";

                if (whereClause != null)
                {
                    sql = $"{sql} WHERE {whereClause}";
                }
                if (groupBy != null)
                {

                    // Strips the GROUP and BY words in either case, so both "GROUP BY Cidade" and
                    // "Cidade" become "Cidade", which then replaces "*" so the select list matches
                    // the grouping.
                    string groupByPropriedade = groupBy.Replace("GROUP", "").Replace("group", "").Replace("BY", "").Replace("by", "").Trim();
                    sql = $"{sql.Replace("*", groupByPropriedade)} GROUP BY {groupByPropriedade}";
                }
                // Runs after grouping: once "*" has been replaced by the grouped column,
                // returnColluns finds no "*" and leaves the text as it is.
                sql = returnColluns<T>(sql);
                if (orderBy != null)
                {
                    orderBy = orderBy.Replace("ORDER", "").Replace("order", "").Replace("BY", "").Replace("by", "").Trim();

                    sql = $"{sql} ORDER BY {orderBy}";
                }
                // Removes "SELECT" and re-prefixes it with TOP. Example: top "TOP 10" turns
                // "SELECT <cols> FROM Cliente" into "SELECT TOP 10  <cols> FROM Cliente".
                if (top != null)
                {
                    top = top.Replace("TOP", "").Replace("top", "").Trim();
                    sql = sql.Replace("SELECT", "");
                    sql = $"SELECT TOP {top} {sql}";
                }

                LogConsole(sql);

                retorno = EntityHelper.QueryHelper<T>(_conexao, sql).ToList();
            }
            catch (SqlException ex)
            {
                throw new Exception($"Ocorreu o seguinte erro: {ex.Message}");
            }
            catch (Exception ex)
            {
                throw new Exception($"Ocorreu o seguinte erro: {ex.Message}");
            }

            return retorno;
        }

        /// <summary>
        /// The caller supplies the whole statement; only a "*" with a space on each side is
        /// expanded into the column list.
        /// </summary>
        public List<T> Find<T>(string query) where T : new()
        {
            var retorno = new List<T>();

            try
            {

                query = returnColluns<T>(query);

                LogConsole(query);

                retorno = EntityHelper.QueryHelper<T>(_conexao, query).ToList();


            }
            catch (SqlException ex)
            {
                throw new Exception($"Ocorreu o seguinte erro: {ex.Message}");
            }
            catch (Exception ex)
            {
                throw new Exception($"Ocorreu o seguinte erro: {ex.Message}");
            }

            return retorno;
        }

        /// <summary>
        /// Goes straight to SqlCommand instead of SqlCommandInt, so it never starts a transaction
        /// but joins the pending one if there is one. ExecuteScalar returns the first column of the
        /// first row, or null when no row comes back.
        /// </summary>
        public object FindObject(string query)
        {
            var retorno = new object();

            try
            {

                LogConsole(query);

                using (var command = new SqlCommand(query, _conexao)
                {
                    CommandType = CommandType.Text,
                    Transaction = _transacao
                })
                {
                    retorno = command.ExecuteScalar();
                }
            }
            catch (SqlException ex)
            {
                throw new Exception($"Ocorreu o seguinte erro: {ex.Message}");
            }
            catch (Exception ex)
            {
                throw new Exception($"Ocorreu o seguinte erro: {ex.Message}");
            }

            return retorno;
        }

        public int Delete<T>(string whereClause, object[] whereValues) where T : new()
        {
            int retorno = 0;

            try
            {

                var entity = typeof(T);
                var propriedadesX = entity.GetProperties();
                var entityName = tableName<T>();

                foreach (PropertyInfo propx in propriedadesX)
                {
                    var tableName = (TableAttribute)Attribute.GetCustomAttribute(propx, typeof(TableAttribute));

                    if (tableName != null)
                    {
                        entityName = tableName.PropertyName;
                        break;
                    }

                }

                string query = $@"DELETE FROM {entityName} WHERE {whereClause};";

                var comand = SqlCommandInt(query);

                SetParameters<T>(comand, whereClause, whereValues);

                retorno = comand.ExecuteNonQuery();

                comand.Dispose();
            }

            catch (SqlException ex)
            {
                DesfazTransacao();
                throw new Exception($"Ocorreu o seguinte erro: {ex.Message}");
            }
            catch (Exception ex)
            {
                DesfazTransacao();
                throw new Exception($"Ocorreu o seguinte erro: {ex.Message}");
            }

            return retorno;
        }

        /// <summary>
        /// Runs caller-supplied text inside the shared transaction with no parameters bound.
        /// </summary>
        public int ExecutSql(string query)
        {
            int retorno = 0;
            try
            {

                LogConsole(query);

                SqlCommand command = SqlCommandInt(query);

                retorno = command.ExecuteNonQuery();

                command.Dispose();
            }

            catch (SqlException ex)
            {
                DesfazTransacao();
                throw new Exception($"Ocorreu o seguinte erro: {ex.Message}");
            }
            catch (Exception ex)
            {
                DesfazTransacao();
                throw new Exception($"Ocorreu o seguinte erro: {ex.Message}");
            }

            return retorno;
        }

        /// <summary>
        /// Lists every non-ignored column, aliased to its property name; on error it also rolls
        /// back the pending transaction.
        /// </summary>
        public List<T> SelectAll<T>() where T : new()
        {
            var retorno = new List<T>();

            try
            {

                string querString = returnColluns<T>($"SELECT * FROM {tableName<T>()} ");

                LogConsole(querString);

                retorno = EntityHelper.QueryHelper<T>(_conexao, querString).ToList();
            }
            catch (SqlException ex)
            {
                DesfazTransacao();
                throw new Exception($"Ocorreu o seguinte erro: {ex.Message}");
            }
            catch (Exception ex)
            { DesfazTransacao(); throw new Exception($"Ocorreu o seguinte erro: {ex.Message}"); }

            return retorno;
        }

        /// <summary>
        /// Builds "Column as Property" pairs so result columns carry the property names. Example:
        /// Id, and Nome mapped to column NM, give "Id as Id,NM as Nome". A comma is added after
        /// every pair but the last index; when the last property is ignored a comma is left over,
        /// and TrimEnd removes it.
        /// </summary>
        private string returnColluns<T>(string query) where T : new()
        {

            StringBuilder collumnName = new StringBuilder();

            PropertyInfo[] propriedadesX = typeof(T).GetProperties();

            for (int i = 0; i < propriedadesX.Length; i++)
            {
                var propriedade = propriedadesX[i];
                var ignore = (IgnoreAttribute)Attribute.GetCustomAttribute(propriedade, typeof(IgnoreAttribute));
                var pk = (KeyAttribute)Attribute.GetCustomAttribute(propriedade, typeof(KeyAttribute));

                if (ignore != null)
                {
                    continue;
                }
                else if (i < propriedadesX.Length - 1)
                {
                    collumnName.Append(CollumnName(propriedade)).Append(" as ").Append(propriedade.Name).Append(",");
                }
                else
                {
                    collumnName.Append(CollumnName(propriedade)).Append(" as ").Append(propriedade.Name);
                }
            }

            if (query.Contains("*"))
            {
                // Only " * " with a space on each side is replaced, so a "*" elsewhere in the
                // text, such as in COUNT(*), passes the Contains check but stays as it is.
                return query.Replace(" * ", " " + collumnName.ToString().TrimEnd(',') + " ");

            }
            else
                return query;
        }

        /// <summary>
        /// Same steps as Find(string), but a failure also rolls back the pending transaction.
        /// </summary>
        public List<T> SqlQueryHelper<T>(string query) where T : new()
        {
            var retorno = new List<T>();

            try
            {

                query = returnColluns<T>(query);

                LogConsole(query);

                retorno = EntityHelper.QueryHelper<T>(_conexao, query).ToList();
            }
            catch (SqlException ex)
            {
                DesfazTransacao();
                throw new Exception($"Ocorreu o seguinte erro: {ex.Message}");
            }
            catch (Exception ex)
            { DesfazTransacao(); throw new Exception($"Ocorreu o seguinte erro: {ex.Message}"); }

            return retorno;
        }

        private string[] RetornaWhereParamiters(string whereClause)
        {
            List<string> parameterList = new List<string>();

            if (whereClause != null)
            {
                whereClause = ReplaceOperadores(whereClause);

                var parameters = whereClause.Split('=');

                foreach (var parameter in parameters)
                {
                    if (!parameter.Contains("@"))
                        continue;

                    var param = string.Empty;
                    // Keeps only the text before the first comma, so "@Id,@Nome" yields "@Id".
                    if (parameter.Contains(','))
                        param = (parameter.Substring(0, parameter.IndexOf(',')));
                    else
                        param = parameter;

                    parameterList.Add(param.Trim());
                }
            }

            return parameterList.ToArray();
        }

        private string[] retornaWhereCampoParamiters(string whereClause)
        {
            List<string> parameterList = new List<string>();

            if (whereClause != null)
            {
                whereClause = ReplaceOperadores(whereClause);

                var parameters = whereClause.Split('=');

                var campo = string.Empty;
                foreach (var parameter in parameters)
                {
                    if (parameter.Contains("@"))
                    {
                        parameterList.Add(campo);
                        continue;
                    }
                    if (parameter.Length > 0 && !Clausula(parameter))
                    {
                        var param = string.Empty;
                        if (parameter.Contains(','))
                            param = (parameter.Substring(0, parameter.IndexOf(',')));
                        else
                            param = parameter;

                        campo = param.Trim();
                    }

                }
            }
            return parameterList.ToArray();
        }

        private string ReplaceOperadores(string whereClause)
        {
            var enums = new List<string> { ">", ">=", "<=", "<", "<>", " " };

            return enums.Aggregate(whereClause, (current, r) => current.Replace(r, "="));
        }

        private bool Clausula(string valor)
        {
            var enums = new List<string>
            {
                "AND",
                "OR",
                "IN",
                "NOT",
                "BETWEEN",
                "LIKE"
            };

            // True when the upper-cased piece occurs inside any keyword; "AND" and "IN" match,
            // while a column name such as "NOME" does not.
            return enums.Any(r => r.Contains(valor.ToUpper()));
        }

        private void SetParameters<T>(SqlCommand command, string whereClause, object[] whereValues)
        {
            var entity = typeof(T);
            var propriedadesX = entity.GetProperties();

            var parameterWhere = RetornaWhereParamiters(whereClause);
            var campoWhere = retornaWhereCampoParamiters(whereClause);

            for (int i = 0; i < parameterWhere.Length; i++)
            {
                var nome = campoWhere[i].Replace("@", "").ToUpper();
                foreach (var propriedade in propriedadesX.Where(r => CollumnName(r).ToUpper().Equals(nome)))
                {
                    command.Parameters.AddWithValue(parameterWhere[i], ConvertTypes.Values(propriedade, whereValues[i]));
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

        /// <summary>
        /// The transaction is disposed before the connection; disposing an uncommitted
        /// SqlTransaction rolls it back.
        /// </summary>
        public void Dispose()
        {
            _transacao?.Dispose();
            _conexao?.Dispose();
            GC.SuppressFinalize(this);
        }

        private void LogConsole(string log)
        {
            Console.WriteLine(log);
        }

        /// <summary>
        /// A TableAttribute's PropertyName overrides the type name; without the attribute, type
        /// Cliente maps to table Cliente.
        /// </summary>
        private string tableName<T>()
        {
            var atributo = typeof(T).GetCustomAttribute<TableAttribute>();

            return atributo != null ? atributo.PropertyName : typeof(T).Name;
        }

        /// <summary>
        /// A CollumnNameAttribute's PropertyName overrides the property name, and every statement
        /// builder here goes through this method.
        /// </summary>
        private string CollumnName(PropertyInfo r)
        {
            var atributo = r.GetCustomAttribute<CollumnNameAttribute>();

            return atributo != null ? atributo.PropertyName : r.Name;
        }

        /// <summary>
        /// Same as SqlQueryHelper, but the rows come from EntityHelper.QueryDapper and its list is
        /// returned directly.
        /// </summary>
        public List<T> SqlQuery<T>(string query) where T : new()
        {
            var retorno = new List<T>();

            try
            {

                query = returnColluns<T>(query);

                LogConsole(query);

                retorno = EntityHelper.QueryDapper<T>(_conexao, query);
            }
            catch (SqlException ex)
            {
                DesfazTransacao();
                throw new Exception($"Ocorreu o seguinte erro: {ex.Message}");
            }
            catch (Exception ex)
            { DesfazTransacao(); throw new Exception($"Ocorreu o seguinte erro: {ex.Message}"); }

            return retorno;
        }
    }
}
