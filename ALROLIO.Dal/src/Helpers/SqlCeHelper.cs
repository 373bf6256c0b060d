/*
 * Changes a SQL Server Compact database password by compacting the database with a connection
 * string carrying the new password, then storing that password in the connection settings.
 */
using System;
using System.Data.SqlServerCe;
using ALROLIO.Common.Application;
using ALROLIO.Db.Common.SqlCe;

namespace ALROLIO.Dal.Helpers
{
    public static class SqlCeHelper
    {
        public static void ChangePassword(IConnectionSettings connectionSettings, string newPassword)
        {
            // Passes the stored password as the old one, so this overload never fails the
            // old-password check.
            ChangePassword(connectionSettings, connectionSettings.Password, newPassword);
        }

        public static void ChangePassword(IConnectionSettings connectionSettings, string oldPassword, string newPassword)
        {
            // A mismatch throws before the database is touched.
            if (oldPassword != connectionSettings.Password)
            {
                throw new ArgumentException("Old password is incorrect"
                    , nameof(oldPassword));
            }

            using (var engine = new SqlCeEngine(ConnectionFactory.CreateSqlCeConnectionString(connectionSettings, oldPassword)))
            {
                engine.Compact(SqlCeConnectionHelper.CreateConnectionString(string.Empty, newPassword));
            }

            // Reached only if Compact did not throw, so on failure the settings keep the old
            // password.
            connectionSettings.Password = newPassword;
        }
    }
}
