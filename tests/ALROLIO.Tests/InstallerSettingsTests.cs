using System;
using System.IO;
using ALROLIO.Common;
using ALROLIO.Common.Application;
using ALROLIO.Installation;
using ALROLIO.Installation.Settings;
using Unity;
using Xunit;

namespace ALROLIO.Tests
{
    /// <summary>
    /// The installer settings as the program registers them (InstallerHelper.RegisterInstallerSettings).
    /// The per-user folder is redirected to a fresh folder (XDG_DATA_HOME under Mono).
    /// </summary>
    public class InstallerSettingsTests
    {
        private readonly IUnityContainer _container = new UnityContainer();

        public InstallerSettingsTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "alrolio-tests-" + Guid.NewGuid().ToString("N")));
            InstallerHelper.RegisterInstallerSettings(_container);
        }

        [Fact]
        public void SettingsWrittenAreReadBack()
        {
            var settings = _container.Resolve<IInstallerSettings>();
            var installId = Guid.NewGuid();
            var wasInstalled = settings.IsInstalled;

            settings.Culture = "de-DE";
            settings.LocalDatabaseMode = false;
            settings.ConnectionString = @"Data Source=.\SQLEXPRESS;Initial Catalog=Alrolio";
            settings.Password = "s3cret";
            settings.InstallId = installId;
            settings.IsInstalled = true;
            try
            {
                // The connection settings are a second instance over the same stored values.
                var connection = _container.Resolve<IConnectionSettings>();
                Assert.NotSame(settings, connection);
                Assert.False(connection.LocalDatabaseMode);
                Assert.Equal(@"Data Source=.\SQLEXPRESS;Initial Catalog=Alrolio", connection.ConnectionString);
                Assert.Equal("s3cret", connection.Password);
                Assert.Equal("de-DE", settings.Culture);
                Assert.Equal(installId, settings.InstallId);
                Assert.True(settings.IsInstalled);
            }
            finally
            {
                settings.IsInstalled = wasInstalled;
            }
        }

        [Fact]
        public void UnsetSettingsReadTheirDefaults()
        {
            var settings = _container.Resolve<IInstallerSettings>();

            Assert.Equal("123456", settings.Password);
            Assert.True(settings.LocalDatabaseMode);
            Assert.Equal("", settings.ConnectionString);
            Assert.Null(settings.LastExportFolder);
        }

        [Fact]
        public void PasswordIsNotStoredAsPlainText()
        {
            _container.Resolve<IInstallerSettings>().Password = "s3cret";

            foreach (var file in Directory.GetFiles(DirectoryHelper.AlrolioSettingsFolder))
            {
                Assert.DoesNotContain("s3cret", File.ReadAllText(file));
            }
        }
    }
}
