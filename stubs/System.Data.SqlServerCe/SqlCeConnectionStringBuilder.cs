// Stand-in for System.Data.SqlServerCe.SqlCeConnectionStringBuilder (SQL Server Compact 4.0):
// the Data Source and Password keys of a SQL Server Compact connection string.
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnectionStringBuilder : DbConnectionStringBuilder
    {
        private const string DataSourceKey = "Data Source";
        private const string PasswordKey = "Password";

        public SqlCeConnectionStringBuilder()
        {
        }

        public SqlCeConnectionStringBuilder(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string DataSource
        {
            get { return Get(DataSourceKey); }
            set { this[DataSourceKey] = value; }
        }

        public string Password
        {
            get { return Get(PasswordKey); }
            set { this[PasswordKey] = value; }
        }

        private string Get(string key)
        {
            object value;
            return TryGetValue(key, out value) ? Convert.ToString(value) : string.Empty;
        }
    }
}
