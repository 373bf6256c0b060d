/*
 * Exercises the local database as the installer creates it and as AlrolioContext opens it. Each
 * test gets its own TempFolder, so the database file is created fresh and deleted afterwards;
 * CreateDatabase is also used by SqlMigrationTests to build a source database. The tests check the
 * seeded rows, that a second creation adds no duplicate seed, that a password containing a
 * semicolon is used whole, that a missing file fails when the context is constructed, and that a
 * password change makes the old password fail. SqlCeConnectionChecker.CheckConnection returns null
 * for a working connection, and otherwise an error whose Type names the cause.
 */
using System;
using System.Linq;
using ALROLIO.Dal.Exceptions;
using ALROLIO.Db.Common;
using ALROLIO.Db.Common.SqlCe;
using ALROLIO.Installation;
using ALROLIO.Common.Application;
using ALROLIO.Dal;
using ALROLIO.Dal.Entities;
using ALROLIO.Versioning;
using ALROLIO.Versioning.Editions;
using Xunit;

namespace ALROLIO.Db.Tests
{
    [Trait("Needs", "SQLite")]
    public class LocalDatabaseTests
    {
        /// <summary>
        /// The expected interval count in the tests is the sum of three counts read from this
        /// strategy, so the assertions follow the edition rather than a fixed number.
        /// </summary>
        private readonly IVersionStrategy _edition = new SystemVersionStrategy();

        /// <summary>
        /// Creates the local database as the installation does.
        /// </summary>
        internal static ConnectionSettings CreateDatabase(TempFolder folder, IVersionStrategy edition, string password = "123456")
        {
            // The connection string holds only the data source path; the password travels
            // separately in Password, which is what lets the semicolon test check how it is
            // passed.
            var settings = new ConnectionSettings { LocalDatabaseMode = true, ConnectionString = "Data Source=" + folder.File("ALROLIO.sdf"), Password = password };
            InstallerHelper.CreateDatabase(edition, settings);
            return settings;
        }

        [Fact]
        public void CreatedDatabaseHoldsSeedAndSavedEntities()
        {
            using (var folder = new TempFolder())
            {
                var settings = CreateDatabase(folder, _edition);
                Assert.True(InstallerHelper.IsDatabaseFileCreated(settings));
                using (var context = new AlrolioContext(settings, _edition))
                {
                    var user = context.CreateEntity<User>();
                    user.NickName = "anna";
                    user.Name = "Anna";
                    context.Users.Add(user);
                    context.SaveChanges();
                }

                using (var context = new AlrolioContext(settings, _edition))
                {
                    Assert.Equal("anna", context.Users.Single().NickName);
                    // The seed holds as many intervals as the edition's user, permanent and
                    // control interval counts added together.
                    Assert.Equal(_edition.UserIntervalCount + _edition.PermanentIntervalCount + _edition.ALROLIOControlIntervalCount, context.Intervals.Count());
                    Assert.Equal(AppVersion.System, context.Settings.Single().DatabaseVersion);
                    Assert.True(context.Timers.Single().IsGuestTimer);
                    // A database that was just created is expected to need no migration, so
                    // InitializeMigrations returns false here.
                    Assert.False(new AlrolioDbInitializer().InitializeMigrations(context, false));
                }
            }
        }

        [Fact]
        public void CreatingOverAnExistingDatabaseSeedsItNoSecondTime()
        {
            using (var folder = new TempFolder())
            {
                var settings = CreateDatabase(folder, _edition);
                // Running creation a second time over the same file must leave one settings row,
                // one timer and the same interval count.
                InstallerHelper.CreateDatabase(_edition, settings);
                using (var context = new AlrolioContext(settings, _edition))
                {
                    Assert.Single(context.Settings);
                    Assert.Single(context.Timers);
                    Assert.Equal(_edition.UserIntervalCount + _edition.PermanentIntervalCount + _edition.ALROLIOControlIntervalCount, context.Intervals.Count());
                }
            }
        }

        [Fact]
        public void PasswordWithSemicolonIsUsedWhole()
        {
            using (var folder = new TempFolder())
            {
                // If "12;34" were split at the semicolon, only "12" would reach the database; the
                // check below shows "12" is refused, so the whole string is the key.
                var settings = CreateDatabase(folder, _edition, "12;34");
                var checker = new SqlCeConnectionChecker();
                Assert.Null(checker.CheckConnection(settings));
                var cut = new ConnectionSettings { LocalDatabaseMode = true, ConnectionString = settings.ConnectionString, Password = "12" };
                // A wrong password gives a non-null error of type DatabaseIncorrectPasswordError,
                // not an exception.
                Assert.Equal(CheckConnectionErrorType.DatabaseIncorrectPasswordError, checker.CheckConnection(cut).Type);
            }
        }

        [Fact]
        public void MissingFileIsReportedBeforeOpening()
        {
            using (var folder = new TempFolder())
            {
                var settings = new ConnectionSettings { LocalDatabaseMode = true, ConnectionString = "Data Source=" + folder.File("none.sdf"), Password = "123456" };
                // No file exists at this path, so the constructor itself throws, before any query
                // runs.
                Assert.Throws<DatabaseInitializationException>(() => new AlrolioContext(settings, _edition));
            }
        }

        [Fact]
        public void ChangedPasswordReplacesTheOldOne()
        {
            using (var folder = new TempFolder())
            {
                var settings = CreateDatabase(folder, _edition);
                using (var context = new AlrolioContext(settings, _edition))
                {
                    // A wrong current password throws ArgumentException; only the call with the
                    // correct one goes through.
                    Assert.Throws<ArgumentException>(() => context.ChangeDatabasePassword("wrong", "secret"));
                    context.ChangeDatabasePassword("123456", "secret");
                }

                // ChangeDatabasePassword also writes the new password into the settings object it
                // was given, so the reopen below uses "secret".
                Assert.Equal("secret", settings.Password);
                using (var context = new AlrolioContext(settings, _edition))
                    Assert.Single(context.Settings);

                var checker = new SqlCeConnectionChecker();
                var old = new ConnectionSettings { LocalDatabaseMode = true, ConnectionString = settings.ConnectionString, Password = "123456" };
                // After the change the old password is refused with the incorrect-password error.
                Assert.Equal(CheckConnectionErrorType.DatabaseIncorrectPasswordError, checker.CheckConnection(old).Type);
            }
        }
    }
}
