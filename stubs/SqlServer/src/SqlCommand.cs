// Stands in for System.Data.SqlClient.SqlCommand, SqlParameter and SqlParameterCollection: the
// T-SQL text is rewritten (TSql) and run on the SQLite file of the command's SqlConnection.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
    public sealed class SqlCommand : DbCommand
    {
        public SqlCommand() { }
        public SqlCommand(string cmdText) { CommandText = cmdText; }
        public SqlCommand(string cmdText, SqlConnection connection) { CommandText = cmdText; Connection = connection; }
        public SqlCommand(string cmdText, SqlConnection connection, SqlTransaction transaction) : this(cmdText, connection) { Transaction = transaction; }

        public override string CommandText { get; set; } = "";
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public new SqlConnection Connection { get; set; }
        protected override DbConnection DbConnection { get => Connection; set => Connection = (SqlConnection)value; }
        public new SqlTransaction Transaction { get; set; }
        protected override DbTransaction DbTransaction { get => Transaction; set => Transaction = (SqlTransaction)value; }
        public new SqlParameterCollection Parameters { get; } = new SqlParameterCollection();
        protected override DbParameterCollection DbParameterCollection => Parameters;

        /// <summary>
        /// Cancel and Prepare do nothing here; SqlClient's Cancel tries to stop a running command,
        /// and Prepare readies it on the server.
        /// </summary>
        public override void Cancel() { }
        public override void Prepare() { }
        public new SqlParameter CreateParameter() => new SqlParameter();
        protected override DbParameter CreateDbParameter() => CreateParameter();

        SqliteCommand Build(string method)
        {
            if (Connection == null) throw new InvalidOperationException(method + ": Connection property has not been initialized.");
            if (Connection.Inner == null) throw new InvalidOperationException(method + " requires an open and available Connection. The connection's current state is closed.");
            // Only text commands run here; SqlClient also runs stored procedures when CommandType
            // is StoredProcedure.
            if (CommandType != CommandType.Text) throw new NotSupportedException("CommandType " + CommandType);
            if (Transaction != null && Transaction.Connection != Connection)
                throw new InvalidOperationException("The transaction is either not associated with the current connection or has been completed.");
            var c = Connection.Inner.CreateCommand();
            c.CommandText = TSql.Rewrite(CommandText);
            c.CommandTimeout = CommandTimeout;
            c.Transaction = Transaction?.Inner;
            // Only each parameter's Value is bound, and Direction, DbType and Size are ignored, so
            // output and return-value parameters never get a value back, unlike SqlClient.
            foreach (SqlParameter p in Parameters)
            {
                string name = p.ParameterName ?? "";
                if (name.Length > 0 && name[0] != '@' && name[0] != ':' && name[0] != '$') name = "@" + name;
                c.Parameters.AddWithValue(name, ToSqlite(p.Value));
            }
            return c;
        }

        /// <summary>Values as the stand-in stores them: dates as ISO text, bools as 1/0, decimals as doubles.</summary>
        internal static object ToSqlite(object v) => v switch
        {
            null => DBNull.Value,
            DateTime d => d.ToString(d.Millisecond == 0 ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture),
            DateTimeOffset o => ToSqlite(o.DateTime),
            bool b => b ? 1L : 0L,
            decimal m => (double)m,
            float f => (double)f,
            Guid g => g.ToString().ToUpperInvariant(),
            char ch => ch.ToString(),
            TimeSpan t => t.ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture),
            Enum e => Convert.ToInt64(e, CultureInfo.InvariantCulture),
            _ => v
        };

        T Run<T>(string method, Func<SqliteCommand, T> f)
        {
            using var c = Build(method);
            try { return f(c); }
            catch (SqliteException e) { throw SqlException.From(e); }
        }

        public override int ExecuteNonQuery() => Run("ExecuteNonQuery", c => c.ExecuteNonQuery());

        public override object ExecuteScalar()
        {
            using var r = ExecuteReader(CommandBehavior.Default);
            return r.Read() && r.FieldCount > 0 ? r.GetValue(0) : null;
        }

        public new SqlDataReader ExecuteReader() => ExecuteReader(CommandBehavior.Default);
        public new SqlDataReader ExecuteReader(CommandBehavior behavior)
        {
            var r = Run("ExecuteReader", c => { using var inner = c.ExecuteReader(); return new SqlDataReader(inner); });
            if ((behavior & CommandBehavior.CloseConnection) != 0) r.OnClose = Connection.Close;
            return r;
        }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => ExecuteReader(behavior);
    }

    public sealed class SqlParameter : DbParameter
    {
        public SqlParameter() { }
        public SqlParameter(string parameterName, object value) { ParameterName = parameterName; Value = value; }

        /// <summary>
        /// DbType stays String whatever Value is set, unlike SqlClient, which infers the type from
        /// the value.
        /// </summary>
        public override DbType DbType { get; set; } = DbType.String;
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; } = "";
        public override int Size { get; set; }
        public override string SourceColumn { get; set; } = "";
        public override bool SourceColumnNullMapping { get; set; }
        public override object Value { get; set; }
        public override void ResetDbType() => DbType = DbType.String;
    }

    public sealed class SqlParameterCollection : DbParameterCollection
    {
        readonly List<SqlParameter> items = new List<SqlParameter>();

        public SqlParameter AddWithValue(string parameterName, object value) => Add(new SqlParameter(parameterName, value));
        public SqlParameter Add(SqlParameter value) { items.Add(value); return value; }
        public new SqlParameter this[int index] { get => items[index]; set => items[index] = value; }
        /// <summary>
        /// An unknown name gives index -1, so List throws ArgumentOutOfRangeException, where
        /// SqlClient throws IndexOutOfRangeException.
        /// </summary>
        public new SqlParameter this[string name] { get => items[IndexOf(name)]; set => items[IndexOf(name)] = value; }

        public override int Count => items.Count;
        public override object SyncRoot => items;
        public override int Add(object value) { items.Add((SqlParameter)value); return items.Count - 1; }
        public override void AddRange(Array values) { foreach (var v in values) Add(v); }
        public override void Clear() => items.Clear();
        public override bool Contains(object value) => items.Contains(value as SqlParameter);
        public override bool Contains(string value) => IndexOf(value) >= 0;
        public override void CopyTo(Array array, int index) => ((ICollection)items).CopyTo(array, index);
        public override IEnumerator GetEnumerator() => items.GetEnumerator();
        protected override DbParameter GetParameter(int index) => items[index];
        protected override DbParameter GetParameter(string parameterName) => this[parameterName];
        public override int IndexOf(object value) => items.IndexOf(value as SqlParameter);
        public override int IndexOf(string parameterName) =>
            items.FindIndex(p => string.Equals(p.ParameterName?.TrimStart('@'), parameterName?.TrimStart('@'), StringComparison.OrdinalIgnoreCase));
        public override void Insert(int index, object value) => items.Insert(index, (SqlParameter)value);
        public override void Remove(object value) => items.Remove(value as SqlParameter);
        public override void RemoveAt(int index) => items.RemoveAt(index);
        public override void RemoveAt(string parameterName) => items.RemoveAt(IndexOf(parameterName));
        protected override void SetParameter(int index, DbParameter value) => items[index] = (SqlParameter)value;
        protected override void SetParameter(string parameterName, DbParameter value) => items[IndexOf(parameterName)] = (SqlParameter)value;
    }
}
