/*
 * Server counterpart of the local handlers, which the dialog calls directly rather than through an
 * interface: it checks a SQL Server connection, wraps any failure in an open-database message, and
 * converts between the form's server fields and a connection string.
 */
using System.Data.SqlClient;
using ALROLIO.Db.Common;
using ALROLIO.Db.Common.SqlServer;
using ALROLIO.Localization.LocalizationFiles.Shell;
using ALROLIO.UI.Common;
using ALROLIO.Common.Application;

namespace ALROLIO.UI.Functionality.Common.ChangeConnection
{
    public class SqlServerConnectionSelectHandler
    {
        private readonly SqlServerConnectionChecker _connectionChecker = new SqlServerConnectionChecker();

        public string CheckConnection(ALROLIO.Common.Application.IConnectionSettings connection, bool isNew)
        {
            // The error's Data is inserted into the formatted message; when the helper gives null
            // for the error, there is nothing to wrap and null is returned.
            CheckConnectionError error = _connectionChecker.CheckConnection(connection, isNew);
            var errorMessage = ConnectionSelectHelper.ToString(error);

            if (errorMessage != null)
                return string.Format(MigrationShellStrings.OpenDatabaseError, error.Data);

            return errorMessage;
        }

        public string GetSafeConnetionString(IServerConnectionParams connParams)
        {
            var strBuilder = new SqlConnectionStringBuilder();

            strBuilder.DataSource = connParams.DataSource;
            strBuilder.InitialCatalog = connParams.InitialCatalog;

            // With Windows authentication no user or password is written; otherwise the user name
            // is kept and the password is replaced by "***".
            if (connParams.IntegratedSecurity)
                strBuilder.IntegratedSecurity = true;
            else
            {
                strBuilder.UserID = connParams.UserID;
                strBuilder.Password = "***";
            }

            return strBuilder.ConnectionString;
        }

        public void ApplySafeConnetionString(string connStr, IServerConnectionParams connParams)
        {
            var strBuilder = new SqlConnectionStringBuilder(connStr);

            connParams.DataSource = strBuilder.DataSource;
            connParams.InitialCatalog = strBuilder.InitialCatalog;
            // Setting IntegratedSecurity updates the authentication radio button; the user name is
            // copied only for SQL authentication, so otherwise the field keeps its old value.
            connParams.IntegratedSecurity = strBuilder.IntegratedSecurity;

            if (!strBuilder.IntegratedSecurity)
                connParams.UserID = strBuilder.UserID;
        }
    }
}
