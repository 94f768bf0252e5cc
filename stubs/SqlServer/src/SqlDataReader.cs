// Stands in for System.Data.SqlClient.SqlDataReader. The rows are read from SQLite at once and
// typed as SQL Server would type them: a column of the ERP schema by its declared type (INT,
// FLOAT, DATETIME, BIT, VARCHAR); an expression by the values it holds across all rows.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
    public sealed class SqlDataReader : DbDataReader
    {
        static readonly Regex IntText = new Regex(@"^-?(0|[1-9]\d{0,8})$");
        readonly string[] names;
        readonly Type[] types;
        readonly List<object[]> rows = new List<object[]>();
        readonly int affected;
        int at = -1;
        bool closed;
        internal Action OnClose;

        internal SqlDataReader(SqliteDataReader r)
        {
            int n = r.FieldCount;
            names = new string[n];
            types = new Type[n];
            var declared = new string[n];
            for (int i = 0; i < n; i++) names[i] = r.GetName(i);
            bool first = true;
            while (r.Read())
            {
                var row = new object[n];
                r.GetValues(row);
                if (first) for (int i = 0; i < n; i++) declared[i] = r.GetDataTypeName(i).ToUpperInvariant();
                first = false;
                rows.Add(row);
            }
            if (first) for (int i = 0; i < n; i++) { try { declared[i] = r.GetDataTypeName(i).ToUpperInvariant(); } catch (InvalidOperationException) { declared[i] = "TEXT"; } }
            affected = r.RecordsAffected;
            for (int i = 0; i < n; i++)
            {
                types[i] = Declared(declared[i]) ?? Inferred(i);
                foreach (var row in rows) row[i] = To(row[i], types[i], names[i]);
            }
        }

        /// <summary>
        /// DECIMAL, NUMERIC and MONEY columns come out as double here, where the real SqlDataReader
        /// gives decimal for them.
        /// </summary>
        static Type Declared(string t) =>
            t.StartsWith("BIGINT") ? typeof(long)
            : t == "INT" || t.StartsWith("SMALLINT") || t.StartsWith("TINYINT") ? typeof(int)
            : t.StartsWith("FLOAT") || t.StartsWith("DECIMAL") || t.StartsWith("NUMERIC") || t.StartsWith("MONEY") ? typeof(double)
            : t.StartsWith("DATE") ? typeof(DateTime)
            : t.StartsWith("BIT") ? typeof(bool)
            : t.Contains("CHAR") ? typeof(string)
            : null;

        /// <summary>SQL Server gives an expression one type: text if any value is text, else float, else int.</summary>
        Type Inferred(int i)
        {
            bool text = false, real = false, big = false, blob = false;
            foreach (var row in rows)
                switch (row[i])
                {
                    case string s: if (IntText.IsMatch(s)) break; text = true; break;
                    case double _: real = true; break;
                    case long l: if (l < int.MinValue || l > int.MaxValue) big = true; break;
                    case byte[] _: blob = true; break;
                }
            return blob ? typeof(byte[]) : text ? typeof(string) : real ? typeof(double) : big ? typeof(long) : rows.Exists(r => r[i] is long || r[i] is string) ? typeof(int) : typeof(string);
        }

        static object To(object v, Type t, string column)
        {
            if (v == null || v is DBNull) return DBNull.Value;
            try
            {
                if (t == typeof(string)) return v is double d ? d.ToString(CultureInfo.InvariantCulture) : v is byte[] ? v : Convert.ToString(v, CultureInfo.InvariantCulture);
                if (t == typeof(DateTime)) return v is string s ? DateTime.Parse(s, CultureInfo.InvariantCulture) : throw new FormatException();
                if (t == typeof(bool)) return v is string b ? b == "1" || b.Equals("true", StringComparison.OrdinalIgnoreCase) : Convert.ToInt64(v, CultureInfo.InvariantCulture) != 0;
                if (t == typeof(byte[])) return v;
                return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                throw new SqlException($"Conversion failed when converting the value '{v}' of column '{column}' to data type {t.Name}.", t == typeof(DateTime) ? 241 : 245);
            }
        }

        object Cell(int i)
        {
            if (closed) throw new InvalidOperationException("Invalid attempt to call Read when reader is closed.");
            if (at < 0 || at >= rows.Count) throw new InvalidOperationException("Invalid attempt to read when no data is present.");
            return rows[at][i];
        }

        /// <summary>
        /// After Close this returns false, where the real SqlDataReader throws
        /// InvalidOperationException.
        /// </summary>
        public override bool Read() => !closed && ++at < rows.Count;
        /// <summary>
        /// The remaining rows are dropped and no further result is ever reported, while the real
        /// SqlDataReader moves on to the next result set of a batch that has one.
        /// </summary>
        public override bool NextResult() { at = rows.Count; return false; }
        public override int FieldCount => names.Length;
        public override bool HasRows => rows.Count > 0;
        public override bool IsClosed => closed;
        public override int RecordsAffected => affected;
        public override int Depth => 0;
        public override void Close() { if (closed) return; closed = true; OnClose?.Invoke(); }
        public override string GetName(int ordinal) => names[ordinal];
        public override int GetOrdinal(string name)
        {
            int i = Array.IndexOf(names, name);
            if (i < 0) i = Array.FindIndex(names, x => string.Equals(x, name, StringComparison.OrdinalIgnoreCase));
            return i >= 0 ? i : throw new IndexOutOfRangeException(name);
        }
        public override Type GetFieldType(int ordinal) => types[ordinal];
        public override string GetDataTypeName(int ordinal) =>
            types[ordinal] == typeof(int) ? "int" : types[ordinal] == typeof(long) ? "bigint" : types[ordinal] == typeof(double) ? "float"
            : types[ordinal] == typeof(DateTime) ? "datetime" : types[ordinal] == typeof(bool) ? "bit" : types[ordinal] == typeof(byte[]) ? "varbinary" : "varchar";
        public override object GetValue(int ordinal) => Cell(ordinal);
        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++) values[i] = Cell(i);
            return n;
        }
        public override bool IsDBNull(int ordinal) => Cell(ordinal) is DBNull;
        public override object this[int ordinal] => GetValue(ordinal);
        public override object this[string name] => GetValue(GetOrdinal(name));
        public override IEnumerator GetEnumerator() => new DbEnumerator(this);

        /// <summary>
        /// The typed getters convert with Convert.ChangeType, so GetInt32 on a double or on a
        /// numeric string succeeds, while the real SqlDataReader does no conversion and throws
        /// InvalidCastException when the column's type differs.
        /// </summary>
        T As<T>(int i) => Cell(i) is T v ? v : (T)Convert.ChangeType(Cell(i), typeof(T), CultureInfo.InvariantCulture);
        public override bool GetBoolean(int ordinal) => As<bool>(ordinal);
        public override byte GetByte(int ordinal) => As<byte>(ordinal);
        /// <summary>
        /// The real SqlDataReader throws NotSupportedException from GetChar, while this stub
        /// converts the value.
        /// </summary>
        public override char GetChar(int ordinal) => As<char>(ordinal);
        public override DateTime GetDateTime(int ordinal) => As<DateTime>(ordinal);
        public override decimal GetDecimal(int ordinal) => As<decimal>(ordinal);
        public override double GetDouble(int ordinal) => As<double>(ordinal);
        public override float GetFloat(int ordinal) => As<float>(ordinal);
        /// <summary>
        /// The column's text is parsed here, while the real SqlDataReader reads a Guid only from a
        /// uniqueidentifier column.
        /// </summary>
        public override Guid GetGuid(int ordinal) => Guid.Parse(GetString(ordinal));
        public override short GetInt16(int ordinal) => As<short>(ordinal);
        public override int GetInt32(int ordinal) => As<int>(ordinal);
        public override long GetInt64(int ordinal) => As<long>(ordinal);
        public override string GetString(int ordinal) => As<string>(ordinal);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => Copy((byte[])Cell(ordinal), dataOffset, buffer, bufferOffset, length);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => Copy(GetString(ordinal).ToCharArray(), dataOffset, buffer, bufferOffset, length);

        static long Copy<T>(T[] src, long from, T[] dst, int at, int length)
        {
            if (dst == null) return src.Length;
            int n = (int)Math.Max(0, Math.Min(length, src.Length - from));
            Array.Copy(src, from, dst, at, n);
            return n;
        }
    }
}
