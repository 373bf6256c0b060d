using System.Data.SqlServerCe;
using ALROLIO.Common.Application;

namespace ALROLIO.Db.Common.SqlCe
{
    public static class SqlCeConnectionHelper
    {
        /// <summary>
        /// Always sets platform-default encryption and a password key, even when the password is
        /// empty.
        /// </summary>
        private const string SqlCeConnectionStringTemplate = "Data Source={0};Encryption mode=platform default;password={1};";

        /// <summary>
        /// Creates connection string for database file create by CE Context.
        /// </summary>
        public static string CreateConnectionString(IConnectionSettings connSettings)
        {
            return CreateConnectionString(
                new SqlCeConnectionStringBuilder(connSettings.ConnectionString).DataSource,
                connSettings.Password);
        }

        /// <summary>
        /// Values are inserted unescaped, so a semicolon in the path or password changes the
        /// string's meaning.
        /// </summary>
        public static string CreateConnectionString(string databasePath, string password)
        {
            return string.Format(SqlCeConnectionStringTemplate, databasePath, password);
        }
    }
}
