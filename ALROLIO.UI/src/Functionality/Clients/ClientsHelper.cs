/*
 * Static rules for where client databases may live: when the application runs from a removable
 * medium, SQL Server is turned off and local databases must stay in the application data folder.
 */
using System.Data.SqlClient;
using System.IO;
using ALROLIO.Common;
using ALROLIO.Localization.LocalizationFiles.UI;

namespace ALROLIO.UI.Functionality.Clients
{
    public static class ClientsHelper
    {
        public static string CheckClientDirectory(string connString)
        {
            // Parses the string to get the data source's folder and returns the localized message
            // naming the required folder when it differs; null means the location is allowed.
            if (DirectoryHelper.IsApplicationOnRemovableMedium && Path.GetDirectoryName(new SqlConnectionStringBuilder(connString).DataSource) != DefaultClientDirectory)
                return string.Format(ClientsViewStrings.ClientDirCannotChangeMessage, DefaultClientDirectory);

            return null;
        }

        public static bool IsSqlServerEnabled
        {
            get { return !DirectoryHelper.IsApplicationOnRemovableMedium; }
        }

        public static string DefaultClientDirectory
        {
            get { return DirectoryHelper.AlrolioAppDataFolder; }
        }

    }
}
