// Stands in for System.Data.SqlClient.SqlConnection (a SQL Server connection). The connection
// string's server and catalog name one SQLite file, <PDV_ERP_DIR>/<server>/<catalog>.db; a new
// file is created from erp.sql (the ERP tables the app uses).
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
    public sealed class SqlConnection : DbConnection
    {
        static readonly object gate = new object();
        string connectionString = "";
        internal SqliteConnection Inner;

        static SqlConnection()
        {
            // The same native SQLite that sqlite-net uses on the phone side.
            SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_e_sqlite3());
        }

        public SqlConnection() { }
        public SqlConnection(string connectionString) { ConnectionString = connectionString; }

        /// <summary>
        /// Any text is accepted here, whereas the real SqlConnection rejects an unknown keyword
        /// with ArgumentException when the string is set.
        /// </summary>
        public override string ConnectionString { get => connectionString; set => connectionString = value ?? ""; }
        public override string Database => Part("Initial Catalog", "Database");
        public override string DataSource => Part("Data Source", "Server", "Address", "Addr");
        /// <summary>
        /// While closed this gives an empty string, where the real SqlConnection throws
        /// InvalidOperationException.
        /// </summary>
        public override string ServerVersion => Inner?.ServerVersion ?? "";
        public override ConnectionState State => Inner?.State ?? ConnectionState.Closed;
        public override void ChangeDatabase(string databaseName) => throw new NotSupportedException("ChangeDatabase");

        string Part(params string[] keys)
        {
            var b = new DbConnectionStringBuilder { ConnectionString = connectionString };
            foreach (var k in keys)
                if (b.TryGetValue(k, out var v) && !string.IsNullOrWhiteSpace(v?.ToString())) return v.ToString().Trim();
            return "";
        }

        /// <summary>Folder of the ERP files: env PDV_ERP_DIR, default /tmp/pdvmobile/erp.</summary>
        public static string Folder => Environment.GetEnvironmentVariable("PDV_ERP_DIR") is string d && d.Length > 0 ? d : "/tmp/pdvmobile/erp";

        internal string FilePath()
        {
            if (string.IsNullOrWhiteSpace(connectionString))
                throw new InvalidOperationException("The ConnectionString property has not been initialized.");
            string server = DataSource, catalog = Database;
            if (server.Length == 0)
                throw new SqlException("A network-related or instance-specific error occurred while establishing a connection to SQL Server. The server was not found or was not accessible.", 53);
            if (catalog.Length == 0)
                throw new SqlException("Cannot open database \"\" requested by the login. The login failed.", 4060);
            return Path.Combine(Folder, Safe(server), Safe(catalog) + ".db");
        }

        static string Safe(string name) => Regex.Replace(name.ToLowerInvariant(), "[^a-z0-9._-]", "_");

        public override void Open()
        {
            if (Inner != null) throw new InvalidOperationException("The connection was not closed. The connection's current state is open.");
            string file = FilePath();
            lock (gate) if (!File.Exists(file)) Create(file);
            var c = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Mode = SqliteOpenMode.ReadWrite }.ToString());
            try { c.Open(); }
            catch (SqliteException e) { c.Dispose(); throw SqlException.From(e); }
            Inner = c;
        }

        static void Create(string file)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            string tmp = file + "." + Guid.NewGuid().ToString("N") + ".new";
            using (var s = typeof(SqlConnection).Assembly.GetManifestResourceStream("erp.sql"))
            using (var r = new StreamReader(s))
            using (var c = new SqliteConnection("Data Source=" + tmp + ";Pooling=False"))
            {
                c.Open();
                using var cmd = c.CreateCommand();
                cmd.CommandText = r.ReadToEnd() + ";PRAGMA journal_mode=WAL;";
                cmd.ExecuteNonQuery();
            }
            try { File.Move(tmp, file); } catch (IOException) when (File.Exists(file)) { File.Delete(tmp); }
        }

        public override void Close()
        {
            Inner?.Dispose();
            Inner = null;
        }

        public new SqlTransaction BeginTransaction() => BeginTransaction(IsolationLevel.ReadCommitted);
        /// <summary>
        /// The isolation level is ignored and SQLite's default transaction is begun, while the real
        /// SqlConnection starts the transaction at the level asked for.
        /// </summary>
        public new SqlTransaction BeginTransaction(IsolationLevel iso)
        {
            if (Inner == null) throw new InvalidOperationException("BeginTransaction requires an open and available Connection. The connection's current state is closed.");
            return new SqlTransaction(this, Inner.BeginTransaction());
        }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => BeginTransaction(isolationLevel);

        public new SqlCommand CreateCommand() => new SqlCommand(null, this);
        protected override DbCommand CreateDbCommand() => CreateCommand();

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }
    }

    // Stands in for System.Data.SqlClient.SqlTransaction.
    public sealed class SqlTransaction : DbTransaction
    {
        readonly SqlConnection connection;
        internal SqliteTransaction Inner;

        internal SqlTransaction(SqlConnection connection, SqliteTransaction inner) { this.connection = connection; Inner = inner; }

        public new SqlConnection Connection => Inner == null ? null : connection;
        protected override DbConnection DbConnection => Connection;
        /// <summary>
        /// Always ReadCommitted, whatever level BeginTransaction was given, while the real
        /// SqlTransaction reports the level it was started with.
        /// </summary>
        public override IsolationLevel IsolationLevel => IsolationLevel.ReadCommitted;

        public override void Commit() { Done().Commit(); Inner = null; }
        public override void Rollback() { Done().Rollback(); Inner = null; }

        SqliteTransaction Done() => Inner ?? throw new InvalidOperationException("This SqlTransaction has completed; it is no longer usable.");

        protected override void Dispose(bool disposing)
        {
            if (disposing) { Inner?.Dispose(); Inner = null; }
            base.Dispose(disposing);
        }
    }
}
