using System.Data.SqlServerCe;
using ALROLIO.Common.Application;

namespace ALROLIO.Db.Common.SqlCe
{
    public static class SqlCeConnectionHelper
    {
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
        /// Values are quoted by the connection string builder, so a semicolon in the path or
        /// password keeps the string's meaning.
        /// Always sets platform-default encryption and a password key, even when the password is
        /// empty.
        /// </summary>
        public static string CreateConnectionString(string databasePath, string password)
        {
            var builder = new SqlCeConnectionStringBuilder();
            builder["Data Source"] = databasePath;
            builder["Encryption mode"] = "platform default";
            builder["password"] = password ?? string.Empty;
            return builder.ConnectionString;
        }
    }
}
