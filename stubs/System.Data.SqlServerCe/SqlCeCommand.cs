// Stand-in for System.Data.SqlServerCe.SqlCeCommand (SQL Server Compact 4.0): a command on a
// SqlCeConnection, handing on to the SQLite command it wraps.
using System.Data.Common;
using System.Data.SQLite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : DbCommand, ICloneable
    {
        private readonly SQLiteCommand _inner;
        private SqlCeConnection _connection;
        private SqlCeTransaction _transaction;

        public SqlCeCommand()
            : this(new SQLiteCommand())
        {
        }

        public SqlCeCommand(string commandText)
            : this(new SQLiteCommand(commandText))
        {
        }

        public SqlCeCommand(string commandText, SqlCeConnection connection)
            : this(new SQLiteCommand(commandText))
        {
            Connection = connection;
        }

        internal SqlCeCommand(SQLiteCommand inner)
        {
            _inner = inner;
        }

        public override string CommandText
        {
            get { return _inner.CommandText; }
            set { _inner.CommandText = value; }
        }

        public override int CommandTimeout
        {
            get { return _inner.CommandTimeout; }
            set { _inner.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return _inner.CommandType; }
            set { _inner.CommandType = value; }
        }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return _inner.UpdatedRowSource; }
            set { _inner.UpdatedRowSource = value; }
        }

        public override bool DesignTimeVisible
        {
            get { return _inner.DesignTimeVisible; }
            set { _inner.DesignTimeVisible = value; }
        }

        public new SqlCeConnection Connection
        {
            get { return _connection; }
            set
            {
                _connection = value;
                _inner.Connection = value?.Inner;
            }
        }

        protected override DbConnection DbConnection
        {
            get { return Connection; }
            set { Connection = (SqlCeConnection)value; }
        }

        public new SqlCeTransaction Transaction
        {
            get { return _transaction; }
            set
            {
                _transaction = value;
                _inner.Transaction = value?.Inner;
            }
        }

        protected override DbTransaction DbTransaction
        {
            get { return Transaction; }
            set { Transaction = (SqlCeTransaction)value; }
        }

        /// <summary>
        /// Parameters are SQLite's collection, and CreateParameter gives SQLiteParameter objects,
        /// where SQL Server Compact's command uses SqlCeParameterCollection and SqlCeParameter.
        /// </summary>
        public new SQLiteParameterCollection Parameters => _inner.Parameters;

        protected override DbParameterCollection DbParameterCollection => _inner.Parameters;

        protected override DbParameter CreateDbParameter()
        {
            return _inner.CreateParameter();
        }

        /// <summary>
        /// The reader returned is SQLite's SQLiteDataReader, not the SqlCeDataReader that SQL
        /// Server Compact's command returns.
        /// </summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return _inner.ExecuteReader(behavior);
        }

        public override int ExecuteNonQuery()
        {
            return _inner.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            return _inner.ExecuteScalar();
        }

        public override void Prepare()
        {
            _inner.Prepare();
        }

        public override void Cancel()
        {
            _inner.Cancel();
        }

        public object Clone()
        {
            return new SqlCeCommand((SQLiteCommand)_inner.Clone())
            {
                Connection = _connection,
                Transaction = _transaction,
            };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
