/*
 * Tests SqlMigrationService.MigrateData, which takes a local source (connection string and
 * password) and a server target (connection string and password). Both tests build the source with
 * LocalDatabaseTests.CreateDatabase in a fresh TempFolder. The first stores a user with a quote in
 * the nickname and a byte-array serial number, then expects the run to end with SqlException at a
 * server on port 1 that cannot be reached. The second gives a wrong source password and expects a
 * BlException carrying the localized incorrect-password text.
 */
using System.Data.SqlClient;
using ALROLIO.Common.Exceptions;
using ALROLIO.Dal;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization.LocalizationFiles.Shell;
using ALROLIO.SqlMigration;
using ALROLIO.Versioning.Editions;
using Xunit;

namespace ALROLIO.Db.Tests
{
    [Trait("Needs", "SQLite")]
    public class SqlMigrationTests
    {
        [Fact]
        public void LocalDatabaseIsScriptedAndTheMoveStopsAtTheUnreachableServer()
        {
            using (var folder = new TempFolder())
            {
                var edition = new SystemVersionStrategy();
                var settings = LocalDatabaseTests.CreateDatabase(folder, edition);
                using (var context = new AlrolioContext(settings, edition))
                {
                    var user = context.CreateEntity<User>();
                    // A quote inside text and a binary column give the scripting step values that
                    // cannot be written into SQL as they stand.
                    user.NickName = "o'neil";
                    user.TransponderSerialNumber = new byte[] { 0xAB, 0x01 };
                    context.Users.Add(user);
                    context.SaveChanges();
                }

                // The local database, rows included, is scripted; no server answers here, so the
                // move ends at the connect (Mono reports it under no error number the service maps).
                Assert.Throws<SqlException>(() => new SqlMigrationService().MigrateData(
                    settings.ConnectionString, settings.Password, "Data Source=tcp:127.0.0.1,1;Initial Catalog=ALROLIO;User ID=sa;Connect Timeout=2", "pwd", false));
            }
        }

        [Fact]
        public void WrongSourcePasswordIsReportedBeforeTheServerIsAsked()
        {
            using (var folder = new TempFolder())
            {
                var settings = LocalDatabaseTests.CreateDatabase(folder, new SystemVersionStrategy());
                // The server string has no timeout set because the wrong source password must stop
                // the run before the server is contacted.
                var e = Assert.Throws<BlException>(() => new SqlMigrationService().MigrateData(
                    settings.ConnectionString, "wrong", "Data Source=127.0.0.1,1;Initial Catalog=ALROLIO;User ID=sa", "pwd", false));
                Assert.Equal(MigrationShellStrings.DatabaseIncorrectPasswordError, e.Message);
            }
        }
    }
}
