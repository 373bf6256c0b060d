/*
 * Runs the migration service end to end against a file from LegacyDatabaseBuilder and checks what
 * lands in a freshly installed database for each edition. Each test calls Migrate, which creates
 * the legacy file and a new database in a unique temp folder, wires a container, runs MigrateData
 * and returns a new context; Dispose removes the folder. The failure tests check that errors
 * surface as MigrationException with the cause inside, and that a failed run leaves the new
 * database as the installer seeded it.
 */
using System;
using System.IO;
using System.Linq;
using ALROLIO.BL;
using ALROLIO.Common.Application;
using ALROLIO.Dal;
using ALROLIO.Dal.Entities;
using ALROLIO.Installation;
using ALROLIO.Migration.Exceptions;
using ALROLIO.Versioning;
using ALROLIO.Versioning.Editions;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace ALROLIO.Migration.Tests
{
    [Trait("Needs", "SQLite")]
    public class MigrationServiceTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens; a new Guid per test instance keeps
        /// parallel runs out of each other's files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "alrolio-mig-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Set inside Migrate before anything can throw, so a failure test can still open the new
        /// database after Migrate has failed and returned nothing.
        /// </summary>
        private ConnectionSettings _settings;
        private IVersionStrategy _edition;

        public void Dispose()
        {
            // Only IOException is swallowed, which includes DirectoryNotFoundException when
            // Migrate never ran; other exceptions still fail the test.
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        /// <summary>
        /// As the installer does it: a new database for the edition, then IMigrationService (as the
        /// program registers it, over BlModule's context and entity factory) copies the older
        /// database into it. Returns a fresh context on the new database.
        /// </summary>
        private AlrolioContext Migrate(IVersionStrategy edition, params string[] leaveOut) => Migrate(edition, true, null, leaveOut);

        private AlrolioContext Migrate(IVersionStrategy edition, bool isLocalMode, string source, params string[] leaveOut)
        {
            Directory.CreateDirectory(_folder);
            // The file is created with the same password that MigrateData receives below, while
            // the returned string carries only the mask.
            var legacy = LegacyDatabaseBuilder.Create(Path.Combine(_folder, "legacy.sdf"), "old", leaveOut);
            _edition = edition;
            var settings = _settings = new ConnectionSettings
            {
                ConnectionString = "Data Source=" + Path.Combine(_folder, "ALROLIO.sdf"),
                Password = "new",
                LocalDatabaseMode = true
            };
            // The installer step seeds the new database first, so the migration runs against an
            // already populated target.
            InstallerHelper.CreateDatabase(edition, settings);

            var container = new UnityContainer();
            container.RegisterInstance<IConnectionSettings>(settings);
            container.RegisterInstance<IVersionStrategy>(edition);
            // BlModule registers the context and entity factory the service needs, so it must run
            // before the service is resolved.
            new BlModule(container).Initialize();
            container.RegisterType<IMigrationService, MigrationService>(new ContainerControlledLifetimeManager());
            // A null source means the local legacy file; the SQL Server test passes its own
            // connection string and isLocalMode false to take the other branch.
            container.Resolve<IMigrationService>().MigrateData(isLocalMode, source ?? legacy, "old");

            // A new context reads what the migration saved to the file, not objects still held by
            // the container's context.
            return new AlrolioContext(settings, edition);
        }

        [Fact]
        public void SystemPlusCopiesIntervalsTimersVacationsUsersAndGroups()
        {
            using (var db = Migrate(new SystemPlusVersionStrategy()))
            {
                // The seeded intervals and guest timer are replaced by the older program's.
                var intervals = db.Intervals.Include("Timers").OrderBy(i => i.Order).ToList();
                // Order 1, 2, 3 brings back intervals 10, 11, 12 with types 0, 1, 2, replacing the
                // seeded set.
                Assert.Equal(new[] { 0, 1, 2 }, intervals.Select(i => i.IntervalType_DB));
                Assert.Equal(new DateTime(2010, 1, 4, 8, 0, 0), intervals[0].StartDateTime);
                Assert.Equal(1, intervals[0].IntervalDaysRangeId);
                var timers = db.Timers.Include("Intervals").OrderBy(t => t.Order).ToList();
                Assert.Equal(new[] { "Timer0", "Timer1", "Timer2" }, timers.Select(t => t.Name));
                // Each timer has exactly one interval of its own type, as the builder's loop
                // paired them.
                Assert.All(timers, t => Assert.Equal(t.TimerType_DB, t.Intervals.Single().IntervalType_DB));

                var vacations = db.Vacations.OrderBy(v => v.Order).ToList();
                Assert.Equal(new[] { false, true }, vacations.Select(v => v.IsPermanent));
                Assert.Equal(new DateTime(2011, 8, 14), vacations[0].DateEnd);

                // The virtual user ("VU_") is left out; a user without a details row gets empty names.
                var users = db.Users.Include("UserDetail").Include("Timer").OrderBy(u => u.Order).ToList();
                // Three legacy users minus the virtual user 41 leaves "anna" and "nodetail", in
                // legacy Order.
                Assert.Equal(new[] { "anna", "nodetail" }, users.Select(u => u.NickName));
                var anna = users[0];
                Assert.Equal("Berg", anna.UserDetail.LastName);
                Assert.Equal("1234", anna.OpeningCode);
                Assert.Equal(new byte[] { 1, 2, 3 }, anna.Biocode1);
                Assert.Equal("Timer0", anna.Timer.Name);
                // User 42 had no details row, yet gets a details entity with an empty name rather
                // than null.
                Assert.Equal("", users[1].UserDetail.FirstName);
                Assert.Equal("Timer1", users[1].Timer.Name);

                // The virtual user's membership is left out with the user.
                var membership = db.UserGroups.Include("User").Include("Group").Single();
                Assert.Equal("Office", membership.Group.Name);
                // Same instance, because one context returns one object per row.
                Assert.Same(anna, membership.User);
                Assert.Equal(1, membership.RelationType_DB);
                Assert.Equal(1L, membership.Order);
            }
        }

        [Theory]
        [InlineData(typeof(LightVersionStrategy), new[] { 0, 2 })]
        [InlineData(typeof(SystemVersionStrategy), new[] { 0, 1, 2 })]
        public void LighterEditionsCopyTheirTimerTypesAndNoGroups(Type edition, int[] types)
        {
            // Each edition type has a public parameterless constructor, which
            // Activator.CreateInstance calls.
            using (var db = Migrate((IVersionStrategy)Activator.CreateInstance(edition)))
            {
                // Light keeps interval and timer types 0 and 2 only; System keeps all three.
                Assert.Equal(types, db.Intervals.OrderBy(i => i.Order).Select(i => i.IntervalType_DB).ToArray());
                Assert.Equal(types, db.Timers.OrderBy(t => t.Order).Select(t => t.TimerType_DB).ToArray());
                Assert.Equal(2, db.Vacations.Count());
                // Light has no permanent timer, so the user on timer 21 comes without one.
                var noDetail = db.Users.Include("Timer").Single(u => u.NickName == "nodetail");
                // True only for Light: with no type-1 timer copied, the user linked to timer 21 is
                // left without a timer.
                Assert.Equal(edition == typeof(LightVersionStrategy), noDetail.Timer == null);
                Assert.Empty(db.Groups);
            }
        }

        [Fact]
        public void MissingTableFailsWithMigrationException()
        {
            // Leaving out the Vacations table makes reading it fail; Dispose only runs if Migrate
            // unexpectedly returns.
            var ex = Assert.Throws<MigrationException>(() => Migrate(new SystemPlusVersionStrategy(), "Vacations").Dispose());
            Assert.NotNull(ex.InnerException);
            // Nothing is saved: the new database keeps what the installer seeded.
            using (var db = new AlrolioContext(_settings, _edition))
            {
                // Interval count equals the installer's 24 + 16 + 8 = 48 and no user exists, so
                // none of the copy was kept.
                Assert.Equal(24 + 16 + 8, db.Intervals.Count());
                Assert.Empty(db.Users);
            }
        }

        [Fact]
        public void SystemPlusOnSqlServerReadsThroughSqlClient()
        {
            // No server answers here: the SQL Server branch fails on connecting, wrapped like any other failure.
            var ex = Assert.Throws<MigrationException>(() =>
                Migrate(new SystemPlusVersionStrategy(), false, "Data Source=127.0.0.1,1;User ID=sa;Password=***;Connect Timeout=2").Dispose());
            // A SqlException inside shows the SqlClient path was taken rather than the SQL Server
            // Compact one.
            Assert.IsType<System.Data.SqlClient.SqlException>(ex.InnerException);
        }
    }
}
