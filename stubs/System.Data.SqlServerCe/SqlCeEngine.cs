// Stand-in for System.Data.SqlServerCe.SqlCeEngine (SQL Server Compact 4.0): creates a database
// file and compacts one in place under the password of the destination connection string.

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeEngine : IDisposable
    {
        public SqlCeEngine(string connectionString)
        {
            LocalConnectionString = connectionString;
        }

        public string LocalConnectionString { get; set; }

        public void CreateDatabase()
        {
            var builder = new SqlCeConnectionStringBuilder(LocalConnectionString);
            SqlCeDatabaseFile.Create(SqlCeDatabaseFile.NormalizePath(builder.DataSource), builder.Password);
        }

        /// <summary>
        /// Compacts the database in place (the destination names no file); the destination's
        /// password becomes the database password.
        /// </summary>
        public void Compact(string destinationConnectionString)
        {
            var destination = new SqlCeConnectionStringBuilder(destinationConnectionString);
            using (var source = new SqlCeConnection(LocalConnectionString))
            {
                source.Open();
                SqlCeDatabaseFile.WriteTag(source.Inner, SqlCeDatabaseFile.PasswordTag(destination.Password));
            }
        }

        public void Dispose()
        {
        }
    }
}
