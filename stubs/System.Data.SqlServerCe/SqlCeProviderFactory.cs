// Stand-in for System.Data.SqlServerCe.SqlCeProviderFactory (SQL Server Compact 4.0, invariant name
// System.Data.SqlServerCe.4.0): makes the stand-in's connections, commands and adapters.
using System.Data.Common;
using System.Data.SQLite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeProviderFactory : DbProviderFactory
    {
        public static readonly SqlCeProviderFactory Instance = new SqlCeProviderFactory();

        private SqlCeProviderFactory()
        {
        }

        public override DbConnection CreateConnection()
        {
            return new SqlCeConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new SqlCeCommand();
        }

        public override DbParameter CreateParameter()
        {
            // This factory gives a SQLiteParameter, where SQL Server Compact's factory gives a
            // SqlCeParameter.
            return new SQLiteParameter();
        }

        public override DbDataAdapter CreateDataAdapter()
        {
            return new SqlCeDataAdapter();
        }

        public override DbConnectionStringBuilder CreateConnectionStringBuilder()
        {
            return new SqlCeConnectionStringBuilder();
        }
    }
}
