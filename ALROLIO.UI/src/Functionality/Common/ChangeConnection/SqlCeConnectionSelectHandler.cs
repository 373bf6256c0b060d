/*
 * Local handler for SQL Server Compact files: it supplies the .sdf extension and file filter for
 * the dialog's browse boxes, passes connection checks to a checker and turns the result into a
 * message, and converts between the form's path and a connection string.
 */
using System.Data.SqlServerCe;
using ALROLIO.Db.Common.SqlCe;
using ALROLIO.Localization.LocalizationFiles.Common;

namespace ALROLIO.UI.Functionality.Common.ChangeConnection
{
    public class SqlCeConnectionSelectHandler : ILocalConnectionSelectHandler
    {
        public string FileExtension
        {
            get { return ".sdf"; }
        }

        public string FileFilter
        {
            get { return UiCommon.LocalDbSqlCeFileFilter; }
        }

        private readonly SqlCeConnectionChecker _connectionChecker = new SqlCeConnectionChecker();

        public string CheckConnection(ALROLIO.Common.Application.IConnectionSettings connection, bool isNew)
        {
            // A null result means the check passed, which the dialog treats as success.
            return ConnectionSelectHelper.ToString(_connectionChecker.CheckConnection(connection, isNew));
        }

        public string GetSafeConnetionString(ILocalConnectionParams connParams)
        {
            // The password is the literal "***", so the string never carries the real one; the
            // dialog passes the password separately in its settings.
            var strBuilder = new SqlCeConnectionStringBuilder()
            {
                DataSource = connParams.DataSource,
                Password = "***"
            };

            return strBuilder.ConnectionString;
        }

        public void ApplySafeConnetionString(string connStr, ILocalConnectionParams connParams)
        {
            // Only the data source is read back; any password in the string is ignored.
            var strBuilder = new SqlCeConnectionStringBuilder(connStr);
            connParams.DataSource = strBuilder.DataSource;
        }
    }
}
