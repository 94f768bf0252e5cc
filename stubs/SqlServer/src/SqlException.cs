// Stands in for System.Data.SqlClient.SqlException, SqlError and SqlErrorCollection: errors of the
// SQLite file behind the stand-in, given SQL Server's error numbers where one fits.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
    public sealed class SqlException : DbException
    {
        internal SqlException(string message, int number, Exception inner = null) : base(message, inner)
        {
            // Each exception holds exactly one error, the one given here, while a real
            // SqlException can carry several from one batch.
            Errors = new SqlErrorCollection(new SqlError(number, message));
        }

        public SqlErrorCollection Errors { get; }
        public int Number => Errors[0].Number;
        public int LineNumber => Errors[0].LineNumber;
        public string Procedure => Errors[0].Procedure;

        /// <summary>SQLite's message, numbered as SQL Server numbers the same fault.</summary>
        internal static SqlException From(SqliteException e)
        {
            string m = e.Message.Replace("SQLite Error " + e.SqliteErrorCode + ": ", "").Trim('\'', ' ', '.');
            Match x;
            if ((x = Regex.Match(m, "no such table: (\\S+)")).Success) return new SqlException($"Invalid object name '{x.Groups[1].Value}'.", 208, e);
            if ((x = Regex.Match(m, "no such column: (\\S+)")).Success) return new SqlException($"Invalid column name '{x.Groups[1].Value}'.", 207, e);
            if ((x = Regex.Match(m, "ambiguous column name: (\\S+)")).Success) return new SqlException($"Ambiguous column name '{x.Groups[1].Value}'.", 209, e);
            if ((x = Regex.Match(m, "NOT NULL constraint failed: (\\S+)")).Success) return new SqlException($"Cannot insert the value NULL into column '{x.Groups[1].Value}'.", 515, e);
            if ((x = Regex.Match(m, "UNIQUE constraint failed: (\\S+)")).Success) return new SqlException($"Violation of PRIMARY KEY constraint. Cannot insert duplicate key ({x.Groups[1].Value}).", 2627, e);
            if ((x = Regex.Match(m, "near \"([^\"]*)\": syntax error")).Success) return new SqlException($"Incorrect syntax near '{x.Groups[1].Value}'.", 102, e);
            if (e.SqliteErrorCode == 5 || e.SqliteErrorCode == 6) return new SqlException("Timeout expired. The timeout period elapsed prior to completion of the operation or the server is not responding.", -2, e);
            if (e.SqliteErrorCode == 14) return new SqlException("Cannot open database requested by the login. The login failed.", 4060, e);
            return new SqlException(m, 50000, e);
        }
    }

    public sealed class SqlError
    {
        internal SqlError(int number, string message) { Number = number; Message = message; }
        public int Number { get; }
        public string Message { get; }
        /// <summary>
        /// Always 1 here, while the real SqlError gives the line of the batch where the server
        /// raised the error.
        /// </summary>
        public int LineNumber => 1;
        public string Source => ".Net SqlClient Data Provider";
        /// <summary>
        /// Always empty, where the real SqlError names the stored procedure that raised the error.
        /// </summary>
        public string Procedure => "";
        public override string ToString() => Message;
    }

    public sealed class SqlErrorCollection : ICollection
    {
        readonly List<SqlError> errors;
        internal SqlErrorCollection(params SqlError[] e) { errors = new List<SqlError>(e); }
        public SqlError this[int index] => errors[index];
        public int Count => errors.Count;
        public bool IsSynchronized => false;
        public object SyncRoot => this;
        public void CopyTo(Array array, int index) => ((ICollection)errors).CopyTo(array, index);
        public IEnumerator GetEnumerator() => errors.GetEnumerator();
    }
}
