/*
 * Validates SQL Server settings by actually opening connections. CheckConnection parses the
 * settings and fills in the password. It then either checks an existing database or, for a new
 * one, first proves that the server and login work against the system database and then confirms
 * that the target name is still free. Failures to open are translated by error number into
 * CheckConnectionError values, and null means success.
 */
using System;
using System.Data.SqlClient;
using ALROLIO.Common.Application;

namespace ALROLIO.Db.Common.SqlServer
{
    /// <summary>
    /// Checks SQL Server <see cref="SqlConnection"/>.
    /// </summary>
    public class SqlServerConnectionChecker
    {
        private const string SystemDatabaseName = "master";

        /// <summary>
        /// Checks SQL Server <see cref="SqlConnection"/>, returning a result of the operation.
        /// </summary>
        /// <param name="connection"><see cref="SqlConnection"/> to check.</param>
        /// <param name="isNew">Indicates whether the connection points to a new database.</param>
        public CheckConnectionError CheckConnection(IConnectionSettings connection, bool isNew = false)
        {
            if (connection.IsEmpty())
            {
                return CheckConnectionError.ConnectionEmptyError();
            }

            try
            {
                var connBuilder = new SqlConnectionStringBuilder(connection.ConnectionString);
                // With integrated security the password is left untouched; otherwise a null
                // password becomes empty.
                if (!connBuilder.IntegratedSecurity)
                {
                    connBuilder.Password = connection.Password ?? string.Empty;
                }

                if (isNew)
                {
                    return CheckNewConnection(connBuilder);
                }

                return CheckExistingConnection(connBuilder);
            }
            catch (Exception)
            {
                return CheckConnectionError.ConnectionIncorrectError();
            }
        }

        /// <summary>
        /// The shared builder is switched to master for the first probe, so server and login errors
        /// surface before the database name matters.
        /// </summary>
        private CheckConnectionError CheckNewConnection(SqlConnectionStringBuilder connBuilder)
        {
            string database = connBuilder.InitialCatalog;
            connBuilder.InitialCatalog = SystemDatabaseName;
            CheckConnectionError result = CheckExistingConnection(connBuilder);
            if (result != null)
            {
                return result;
            }

            connBuilder.InitialCatalog = database;
            // Opening the target successfully means the database already exists; any failure,
            // whatever its cause, is taken to mean the name is free.
            result = CheckExistingConnection(connBuilder);
            if (result == null)
            {
                return CheckConnectionError.DatabaseNameExistsError(database);
            }

            return null;
        }

        private CheckConnectionError CheckExistingConnection(SqlConnectionStringBuilder connBuilder)
        {
            try
            {
                using (var conn = new SqlConnection(connBuilder.ConnectionString))
                {
                    conn.Open();
                }
            }
            catch (SqlException ex)
            {
                // Each recognized number returns an error carrying the matching builder value: the
                // server name, the user ID or the catalog.
                if (ex.Number == SqlErrorCodes.ServerUnavailable)
                {
                    return CheckConnectionError.ServerUnavailableError(connBuilder.DataSource);
                }

                if (ex.Number == SqlErrorCodes.LoginFailed)
                {
                    return CheckConnectionError.LoginFailedError(connBuilder.UserID);
                }

                if (ex.Number == SqlErrorCodes.CannotOpenDatabase)
                {
                    return CheckConnectionError.OpenDatabaseError(connBuilder.InitialCatalog);
                }

                // Other SQL errors are reported generically, and failures that are not
                // SqlException propagate to the catch in CheckConnection.
                return CheckConnectionError.ConnectionIncorrectError();
            }

            return null;
        }
    }
}
