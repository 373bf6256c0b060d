// Stand-in for System.Data.SqlServerCe.SqlCeConnection (SQL Server Compact 4.0): a connection to a
// local database file. It hands on to a System.Data.SQLite connection (whose classes are sealed,
// so they are wrapped); Open checks the file and the password as SQL Server Compact does.
using System.Data.Common;
using System.Data.SQLite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : DbConnection
    {
        private readonly SQLiteConnection _inner = new SQLiteConnection();
        private string _connectionString = string.Empty;

        public SqlCeConnection()
        {
            // EF watches this event to know when the connection was opened or closed.
            _inner.StateChange += (sender, e) => OnStateChange(e);
        }

        public SqlCeConnection(string connectionString)
            : this()
        {
            ConnectionString = connectionString;
        }

        internal SQLiteConnection Inner => _inner;

        /// <summary>
        /// The database file, as a path of this system.
        /// </summary>
        internal string FilePath { get; private set; } = string.Empty;

        internal string Password { get; private set; }

        public override string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                var builder = new SqlCeConnectionStringBuilder(value ?? string.Empty);
                FilePath = SqlCeDatabaseFile.NormalizePath(builder.DataSource);
                Password = builder.Password;
                _inner.ConnectionString = SqlCeDatabaseFile.SqliteConnectionString(FilePath, true);
                _connectionString = value ?? string.Empty;
            }
        }

        public override string Database => string.Empty;

        public override string DataSource => FilePath;

        /// <summary>
        /// A fixed "4.0", where SQL Server Compact reports its full four-part engine version.
        /// </summary>
        public override string ServerVersion => "4.0";

        public override ConnectionState State => _inner.State;

        protected override DbProviderFactory DbProviderFactory => SqlCeProviderFactory.Instance;

        public override void Open()
        {
            if (_inner.State == ConnectionState.Open)
                throw new InvalidOperationException("The connection is already open.");

            SqlCeDatabaseFile.CheckPath(FilePath);
            try
            {
                _inner.Open();
            }
            catch (SQLiteException e)
            {
                throw new SqlCeException("Not a database file: " + FilePath, SqlCeDatabaseFile.FileCorrupted, e);
            }

            try
            {
                SqlCeDatabaseFile.CheckOpened(_inner, FilePath, Password);
            }
            catch
            {
                _inner.Close();
                throw;
            }
        }

        public override void Close()
        {
            _inner.Close();
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("SQL Server Compact has one database per file.");
        }

        public new SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand { Connection = this };
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new SqlCeTransaction(this, _inner.BeginTransaction(isolationLevel));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
