/*
 * Builds SQLite version 3 connection strings from a path and an optional password.
 */
using System.Data.SQLite;
using ALROLIO.Common.Application;

namespace ALROLIO.Db.Common.Sqlite
{
    public static class SqliteConnectionHelper
    {
        private const string SqliteConnectionStringTemplate = "Data Source={0};Version=3;";

        public static string CreateConnectionString(IConnectionSettings connSettings)
        {
            // Only the data source is kept from the stored connection string; its other keys are
            // dropped and rebuilt from the template.
            return CreateConnectionString(
                new SQLiteConnectionStringBuilder(connSettings.ConnectionString).DataSource,
                connSettings.Password);
        }

        public static string CreateConnectionString(string databasePath, string password = null)
        {
            string connectionString = string.Format(SqliteConnectionStringTemplate, databasePath);
            // With a null or empty password the result is just the template, for example Data
            // Source=data.db;Version=3; for data.db.
            if (string.IsNullOrEmpty(password))
            {
                return connectionString;
            }

            return connectionString + $";password={password}";
        }
    }
}
