// Part of the SQL Server Compact stand-in: the database file is a SQLite file. SQLite here does not
// encrypt and takes no password, so the stand-in keeps a tag of the database password in the
// file's header (SQLite's application_id) and checks it on every open, as SQL Server Compact
// checks its password.
using System.Data.SQLite;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace System.Data.SqlServerCe
{
    internal static class SqlCeDatabaseFile
    {
        internal const int FileCorrupted = 25017;
        internal const int IncorrectPassword = 25028;
        internal const int FileNotFound = 25046;

        /// <summary>
        /// A Windows path ("C:\data\ALROLIO.sdf", "folder\ALROLIO.sdf") becomes a path of this system.
        /// </summary>
        internal static string NormalizePath(string dataSource)
        {
            if (string.IsNullOrEmpty(dataSource) || Path.DirectorySeparatorChar == '\\')
                return dataSource ?? string.Empty;
            return dataSource.Replace('\\', Path.DirectorySeparatorChar);
        }

        internal static string SqliteConnectionString(string path, bool failIfMissing)
        {
            var builder = new SQLiteConnectionStringBuilder
            {
                DataSource = path,
                FailIfMissing = failIfMissing,
                ForeignKeys = true,
            };
            return builder.ConnectionString;
        }

        /// <summary>
        /// Tag of a password: 0 for none, otherwise the first four bytes of its SHA-256, never 0.
        /// </summary>
        internal static int PasswordTag(string password)
        {
            if (string.IsNullOrEmpty(password))
                return 0;
            using (var sha = SHA256.Create())
            {
                int tag = BitConverter.ToInt32(sha.ComputeHash(Encoding.UTF8.GetBytes(password)), 0);
                return tag == 0 ? 1 : tag;
            }
        }

        internal static void CheckPath(string path)
        {
            if (!File.Exists(path))
                throw new SqlCeException("No database file: " + path, FileNotFound);
        }

        /// <summary>
        /// Checks an opened connection: the file must be a database and the password must match.
        /// </summary>
        internal static void CheckOpened(SQLiteConnection connection, string path, string password)
        {
            int stored;
            try
            {
                if (new FileInfo(path).Length == 0)
                    throw new SQLiteException(SQLiteErrorCode.NotADb, "empty file");
                stored = ReadTag(connection);
            }
            catch (SQLiteException e)
            {
                throw new SqlCeException("Not a database file: " + path, FileCorrupted, e);
            }

            if (stored != PasswordTag(password))
                throw new SqlCeException("Wrong database password.", IncorrectPassword);
        }

        /// <summary>
        /// Creates a new database file protected by the password.
        /// </summary>
        internal static void Create(string path, string password)
        {
            using (var connection = new SQLiteConnection(SqliteConnectionString(path, false)))
            {
                connection.Open();
                WriteTag(connection, PasswordTag(password));
            }
        }

        internal static void WriteTag(SQLiteConnection connection, int tag)
        {
            using (var command = new SQLiteCommand("PRAGMA application_id = " + tag + "; VACUUM;", connection))
            {
                command.ExecuteNonQuery();
            }
        }

        private static int ReadTag(SQLiteConnection connection)
        {
            using (var command = new SQLiteCommand("PRAGMA application_id;", connection))
            {
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }
    }
}
