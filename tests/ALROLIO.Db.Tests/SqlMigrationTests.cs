using System;
using ALROLIO.Common.Exceptions;
using ALROLIO.Dal;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization.LocalizationFiles.Shell;
using ALROLIO.SqlMigration;
using ALROLIO.Versioning.Editions;
using ErikEJ.SqlCeScripting;
using Xunit;

namespace ALROLIO.Db.Tests
{
    [Trait("Needs", "SQLite")]
    public class SqlMigrationTests
    {
        [Fact]
        public void LocalDatabaseIsScriptedWithSchemaAndData()
        {
            using (var folder = new TempFolder())
            {
                var edition = new SystemVersionStrategy();
                var settings = LocalDatabaseTests.CreateDatabase(folder, edition);
                using (var context = new AlrolioContext(settings, edition))
                {
                    var user = context.CreateEntity<User>();
                    user.NickName = "o'neil";
                    user.TransponderSerialNumber = new byte[] { 0xAB, 0x01 };
                    context.Users.Add(user);
                    context.SaveChanges();
                }

                string script;
                // The calls SqlMigrationService makes, in its order.
                using (var repository = new DBRepository(settings.ConnectionString + ";Password=" + settings.Password))
                {
                    var generator = new Generator(repository);
                    generator.GenerateTable(true);
                    generator.GenerateTableContent(false);
                    generator.GeneratePrimaryKeys();
                    generator.GenerateIndex();
                    generator.GenerateForeignKeys();
                    script = generator.GeneratedScript;
                }

                Assert.Contains("[UserId] int IDENTITY (1,1) NOT NULL", script);
                Assert.Contains("[Photo] image NULL", script);
                Assert.Contains("SET IDENTITY_INSERT [Users] ON;", script);
                Assert.Contains("N'o''neil'", script);
                Assert.Contains("0xAB01", script);
                Assert.Contains("ALTER TABLE [IntervalTimers] ADD CONSTRAINT [PK_IntervalTimers] PRIMARY KEY ([Interval_IntervalId], [Timer_TimerId])", script);
                Assert.Contains("REFERENCES [Timers] ([TimerId]) ON DELETE CASCADE", script);
                Assert.EndsWith("GO" + Environment.NewLine, script);
            }
        }

        [Fact]
        public void WrongSourcePasswordIsReportedBeforeTheServerIsAsked()
        {
            using (var folder = new TempFolder())
            {
                var settings = LocalDatabaseTests.CreateDatabase(folder, new SystemVersionStrategy());
                var e = Assert.Throws<BlException>(() => new SqlMigrationService().MigrateData(
                    settings.ConnectionString, "wrong", "Data Source=127.0.0.1,1;Initial Catalog=ALROLIO;User ID=sa", "pwd", false));
                Assert.Equal(MigrationShellStrings.DatabaseIncorrectPasswordError, e.Message);
            }
        }
    }
}
