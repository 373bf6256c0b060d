using System;
using System.Data.SQLite;
using System.IO;
using ALROLIO.Common.Application;

namespace ALROLIO.Db.Common.Sqlite
{
    /// <summary>
    /// Checks SQLite <see cref="SQLiteConnection" />.
    /// </summary>
    public class SqliteConnectionChecker : LocalConnectionChecker
    {
        /// <summary>
        /// Expected format byte, compared with the low 8 bits of the file's user_version.
        /// </summary>
        private readonly byte _dbType;

        public SqliteConnectionChecker(byte dbType)
        {
            _dbType = dbType;
        }

        /// <summary>
        /// Checks SQLite <see cref="SQLiteConnection" />, returning a result of the operation.
        /// </summary>
        /// <param name="connection"><see cref="SQLiteConnection" /> to check.</param>
        /// <param name="isNew">Indicates whether the connection points to a new database.</param>
        public CheckConnectionError CheckConnection(IConnectionSettings connection, bool isNew = false)
        {
            if (connection.IsEmpty())
            {
                return CheckConnectionError.ConnectionEmptyError();
            }

            try
            {
                var connBuilder = new SQLiteConnectionStringBuilder(connection.ConnectionString);
                // Set password even if it does nto exist for checking if it exists in database.
                connBuilder.Password = connection.Password;

                if (isNew)
                {
                    return CheckNewConnectionPath(connBuilder.DataSource);
                }

                return CheckExistingConnection(connBuilder);
            }
            catch (Exception)
            {
                return CheckConnectionError.ConnectionIncorrectError();
            }
        }

        // We don't need to check whether password is set because SQLiteException is thrown.
        private CheckConnectionError CheckExistingConnection(SQLiteConnectionStringBuilder connBuilder)
        {
            if (!File.Exists(connBuilder.DataSource))
            {
                return CheckConnectionError.DatabaseFileNotFoundError();
            }

            try
            {
                using (var connection = new SQLiteConnection(connBuilder.ConnectionString))
                {
                    connection.Open();
                    var dbVersionHelper = new SqliteDbVersionHelper(connection);
                    // A file of another format opens fine, so the stored type byte is what tells
                    // it apart.
                    if (dbVersionHelper.GetDbType() != _dbType)
                    {
                        return CheckConnectionError.DatabaseFormatInvalidError();
                    }
                }
            }
            catch (SQLiteException ex)
            {
                // Wrong passwords are not singled out and fall through to the generic error.
                if (ex.ResultCode == SQLiteErrorCode.Corrupt)
                {
                    // Indicates that the file could've been corrupted.
                    return CheckConnectionError.DatabaseFileCorruptedError();
                }

                return CheckConnectionError.ConnectionIncorrectError();
            }

            return null;
        }
    }
}
