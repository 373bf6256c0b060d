// Stand-in for System.Data.SqlServerCe.SqlCeEngine (SQL Server Compact 4.0): creates a database
// file and compacts one, in place or into a new file, under the password of the destination
// connection string.
using System.Data.SQLite;
using System.IO;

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
        /// A destination without a data source compacts the database in place; a destination file
        /// must not exist yet. The destination's password becomes the database password.
        /// </summary>
        public void Compact(string destinationConnectionString)
        {
            var destination = new SqlCeConnectionStringBuilder(destinationConnectionString ?? string.Empty);
            string destinationPath = SqlCeDatabaseFile.NormalizePath(destination.DataSource);
            int tag = SqlCeDatabaseFile.PasswordTag(destination.Password);

            using (var source = new SqlCeConnection(LocalConnectionString))
            {
                source.Open();
                if (string.IsNullOrEmpty(destinationPath))
                {
                    SqlCeDatabaseFile.WriteTag(source.Inner, tag);
                    return;
                }

                if (File.Exists(destinationPath))
                    throw new SqlCeException(string.Format("The database file already exists. [ File name = {0} ]", destinationPath), SqlCeDatabaseFile.FileExists);

                using (var command = new SQLiteCommand("VACUUM INTO @path;", source.Inner))
                {
                    command.Parameters.AddWithValue("@path", destinationPath);
                    command.ExecuteNonQuery();
                }
            }

            using (var target = new SQLiteConnection(SqlCeDatabaseFile.SqliteConnectionString(destinationPath, true)))
            {
                target.Open();
                SqlCeDatabaseFile.WriteTag(target, tag);
            }
        }

        public void Dispose()
        {
        }
    }
}
