/*
 * Validates SQL Server Compact settings, either as a new database file or as an existing one.
 * CheckConnection parses the settings and sets the stored password. It then either uses the shared
 * path check or opens the file once, translating the engine's native error code into a
 * CheckConnectionError. Null means the check passed.
 */
using System;
using System.Data.SqlServerCe;
using ALROLIO.Common.Application;

namespace ALROLIO.Db.Common.SqlCe
{
    /// <summary>
    /// Checks SQL Server Compact <see cref="SqlCeConnection"/>.
    /// </summary>
    public class SqlCeConnectionChecker : LocalConnectionChecker
    {
        /// <summary>
        /// Checks SQL Server Compact <see cref="SqlCeConnection"/>, returning a result of the operation.
        /// </summary>
        /// <param name="connection"><see cref="SqlCeConnection"/> to check.</param>
        /// <param name="isNew">Indicates whether the connection points to a new database.</param>
        public CheckConnectionError CheckConnection(IConnectionSettings connection, bool isNew = false)
        {
            if (connection.IsEmpty())
            {
                return CheckConnectionError.ConnectionEmptyError();
            }

            try
            {
                // A malformed connection string throws here and is reported as
                // ConnectionIncorrectError by the outer catch.
                var connBuilder = new SqlCeConnectionStringBuilder(connection.ConnectionString);
                connBuilder.Password = connection.Password;

                if (isNew)
                {
                    // For a new database only the file path is checked; no connection is opened.
                    return CheckNewConnectionPath(connBuilder.DataSource);
                }

                return CheckExistingConnection(connBuilder);
            }
            catch (Exception)
            {
                return CheckConnectionError.ConnectionIncorrectError();
            }
        }

        private CheckConnectionError CheckExistingConnection(SqlCeConnectionStringBuilder connBuilder)
        {
            try
            {
                // Opening and immediately disposing the connection is the whole test; nothing is
                // read from the file.
                using (var connection = new SqlCeConnection(connBuilder.ConnectionString))
                {
                    connection.Open();
                }
            }
            catch (SqlCeException ex)
            {
                if (ex.NativeError == SqlCeErrorCodes.FileCorrupted)
                {
                    return CheckConnectionError.DatabaseFileCorruptedError();
                }

                if (ex.NativeError == SqlCeErrorCodes.FileNotFound)
                {
                    return CheckConnectionError.DatabaseFileNotFoundError();
                }

                if (ex.NativeError == SqlCeErrorCodes.IncorrectPassword)
                {
                    return CheckConnectionError.DatabaseIncorrectPasswordError();
                }

                // Any other engine error is reported generically, and failures that are not
                // SqlCeException propagate to CheckConnection, which maps them the same way.
                return CheckConnectionError.ConnectionIncorrectError();
            }

            return null;
        }
    }
}
