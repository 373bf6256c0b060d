/*
 * Checks how the SQL CE, SQLite and SQL Server connection checkers classify connection settings:
 * CheckConnection is expected to return null for a usable database and otherwise an error whose
 * Type names the failure. The local-file tests build real databases inside a TempFolder that the
 * using block disposes when the test ends. The Local helper turns a file path and password into
 * local-mode settings.
 */
using System.IO;
using ALROLIO.Common.Application;
using ALROLIO.Dal;
using ALROLIO.Dal.Entities;
using ALROLIO.Db.Common;
using ALROLIO.Db.Common.Sqlite;
using ALROLIO.Db.Common.SqlCe;
using ALROLIO.Db.Common.SqlServer;
using ALROLIO.Versioning.Editions;
using Xunit;

namespace ALROLIO.Db.Tests
{
    public class ConnectionCheckerTests
    {
        /// <summary>
        /// Builds settings for a file-based database by prefixing the path with "Data Source=", the
        /// form the checkers read the file location from.
        /// </summary>
        private static ConnectionSettings Local(string path, string password)
            => new ConnectionSettings { LocalDatabaseMode = true, ConnectionString = "Data Source=" + path, Password = password };

        [Fact]
        [Trait("Needs", "SQLite")]
        public void SqlCeCheckerTellsGoodMissingWrongPasswordAndCorruptedFiles()
        {
            using (var folder = new TempFolder())
            {
                var good = LocalDatabaseTests.CreateDatabase(folder, new SystemVersionStrategy());
                // Pulls the file path back out of the created database's connection string so the
                // wrong-password case targets a file that really exists.
                string path = new System.Data.SqlServerCe.SqlCeConnectionStringBuilder(good.ConnectionString).DataSource;
                File.WriteAllText(folder.File("broken.sdf"), "not a database, just some text that is long enough to be read as a header");
                var checker = new SqlCeConnectionChecker();

                Assert.Null(checker.CheckConnection(good));
                Assert.Equal(CheckConnectionErrorType.DatabaseFileNotFoundError, checker.CheckConnection(Local(folder.File("none.sdf"), "123456")).Type);
                Assert.Equal(CheckConnectionErrorType.DatabaseIncorrectPasswordError, checker.CheckConnection(Local(path, "wrong")).Type);
                Assert.Equal(CheckConnectionErrorType.DatabaseFileCorruptedError, checker.CheckConnection(Local(folder.File("broken.sdf"), "123456")).Type);
                // With true as the second argument, the same good file is expected to be reported
                // as already existing rather than as usable.
                Assert.Equal(CheckConnectionErrorType.DatabaseFileExistsError, checker.CheckConnection(good, true).Type);
            }
        }

        [Fact]
        [Trait("Needs", "SQLite")]
        public void SqliteCheckerTellsGoodMissingWrongPasswordAndForeignFiles()
        {
            using (var folder = new TempFolder())
            {
                string path = folder.File("setup.sqlite");
                // Creates a real SQLite file through the setup context so the checker has a valid
                // database to open.
                using (var context = new HotelSetupContext(SqliteConnectionHelper.CreateConnectionString(path)))
                    context.Create();
                // A SQL CE database is created next to it only to be handed to the SQLite checker
                // in the foreign-format case.
                var local = LocalDatabaseTests.CreateDatabase(folder, new SystemVersionStrategy());
                var checker = new SqliteConnectionChecker(HotelSetupContext.DbType);

                Assert.Null(checker.CheckConnection(Local(path, null)));
                Assert.Equal(CheckConnectionErrorType.DatabaseFileNotFoundError, checker.CheckConnection(Local(folder.File("none.sqlite"), null)).Type);
                // SQLite here takes no password, so a password (wrong or not) cannot open the file.
                Assert.Equal(CheckConnectionErrorType.ConnectionIncorrectError, checker.CheckConnection(Local(path, "wrong")).Type);
                // The SQL CE file exists and opens without error as a file, so the SQLite checker
                // must report it as the wrong format rather than missing.
                Assert.Equal(CheckConnectionErrorType.DatabaseFormatInvalidError, checker.CheckConnection(Local(new System.Data.SqlServerCe.SqlCeConnectionStringBuilder(local.ConnectionString).DataSource, null)).Type);
            }
        }

        [Fact]
        public void SqlServerCheckerReportsAnUnreachableServer()
        {
            var settings = new ConnectionSettings
            {
                ConnectionString = "Data Source=tcp:127.0.0.1,1;Initial Catalog=ALROLIO;User ID=sa;Connect Timeout=2",
                Password = null,
            };
            var error = new SqlServerConnectionChecker().CheckConnection(settings);
            Assert.NotNull(error);
            // Either error type is accepted, so the test holds whichever way the checker
            // classifies a refused connection.
            Assert.Contains(error.Type, new[] { CheckConnectionErrorType.ServerUnavailableError, CheckConnectionErrorType.ConnectionIncorrectError });
        }

        [Fact]
        public void MalformedConnectionStringIsAnIncorrectConnection()
        {
            // "Data Source" has no "=", so the connection string cannot be parsed at all.
            var settings = new ConnectionSettings { LocalDatabaseMode = true, ConnectionString = "Data Source", Password = "123456" };

            // Each of the three checkers must turn the parse failure into ConnectionIncorrectError
            // instead of letting it escape as an exception.
            Assert.Equal(CheckConnectionErrorType.ConnectionIncorrectError, new SqlCeConnectionChecker().CheckConnection(settings).Type);
            Assert.Equal(CheckConnectionErrorType.ConnectionIncorrectError, new SqliteConnectionChecker(HotelSetupContext.DbType).CheckConnection(settings).Type);
            Assert.Equal(CheckConnectionErrorType.ConnectionIncorrectError, new SqlServerConnectionChecker().CheckConnection(settings).Type);
        }
    }
}
