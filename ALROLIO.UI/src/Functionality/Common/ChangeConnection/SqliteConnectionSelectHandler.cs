/*
 * Local handler for SQLite files, an alternative to the SQL CE handler that the dialog can take
 * through SetLocalConnectionSelectHandler: it supplies the .sqlite extension and filter, runs
 * checks through a checker built for a given database type byte, and converts between the form's
 * path and a connection string.
 */
using System.Data.SQLite;
using ALROLIO.Db.Common.Sqlite;
using ALROLIO.Localization.LocalizationFiles.Common;

namespace ALROLIO.UI.Functionality.Common.ChangeConnection
{
    public class SqliteConnectionSelectHandler : ILocalConnectionSelectHandler
    {
        private readonly SqliteConnectionChecker _connectionChecker;

        /// <summary>
        /// dbType is passed unchanged to the checker, and this class does not read it itself.
        /// </summary>
        public SqliteConnectionSelectHandler(byte dbType)
        {
            _connectionChecker = new SqliteConnectionChecker(dbType);
        }

        public string FileExtension
        {
            get { return ".sqlite"; }
        }

        public string FileFilter
        {
            get { return UiCommon.LocalDbSqliteFileFilter; }
        }

        public string CheckConnection(ALROLIO.Common.Application.IConnectionSettings connection, bool isNew)
        {
            return ConnectionSelectHelper.ToString(_connectionChecker.CheckConnection(connection, isNew));
        }

        public string GetSafeConnetionString(ILocalConnectionParams connParams)
        {
            // The password is the literal "***", which keeps the real one out of the string.
            var strBuilder = new SQLiteConnectionStringBuilder()
            {
                DataSource = connParams.DataSource,
                Password = "***"
            };

            return strBuilder.ConnectionString;
        }

        public void ApplySafeConnetionString(string connStr, ILocalConnectionParams connParams)
        {
            // Only the data source is read; the password part is not applied to the form.
            var strBuilder = new SQLiteConnectionStringBuilder(connStr);
            connParams.DataSource = strBuilder.DataSource;
        }
    }
}
