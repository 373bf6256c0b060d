using System;
using System.IO;
using System.Linq;
using System.Windows;
using ALROLIO.Common;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal;
using ALROLIO.HW;
using ALROLIO.Installation;
using ALROLIO.Installation.Settings;
using ALROLIO.InstallationShell;
using ALROLIO.Migration;
using ALROLIO.Migration.Tests;
using ALROLIO.Modularity;
using ALROLIO.SqlMigration;
using ALROLIO.UI;
using ALROLIO.Versioning;
using CommonServiceLocator;
using Prism.Modularity;
using Prism.Unity;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace ALROLIO.Shell.Tests
{
    /// <summary>
    /// 003's Bootstrapper without its windows (WPF does not run under Mono): the same catalogs
    /// (version folder + App.config), the container as its ConfigureContainer sets it up (less the
    /// two WPF services App hands over) and InitializeShell's paths: -u uninstalls; not installed
    /// clears the version folder and leaves the rest to the wizard; installed loads the modules.
    /// </summary>
    internal class ShellStart : UnityBootstrapper
    {
        private readonly string[] _args;

        public ShellStart(params string[] args)
        {
            _args = args;
        }

        public InstallationCore Core { get; private set; }

        protected override IModuleCatalog CreateModuleCatalog()
        {
            var catalog = new AggregateModuleCatalog();
            catalog.AddCatalog(new DirectoryModuleCatalog { ModulePath = DirectoryHelper.AlrolioVersionFolder });
            catalog.AddCatalog(new ConfigurationModuleCatalog());
            return catalog;
        }

        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();
            Container
                .RegisterType<IHardwareEntry, HardwareEntry>(new ContainerControlledLifetimeManager())
                .RegisterType<IMigrationService, MigrationService>(new ContainerControlledLifetimeManager())
                .RegisterType<ISqlMigrationService, SqlMigrationService>(new ContainerControlledLifetimeManager());
            InstallerHelper.RegisterInstallerSettings(Container);
        }

        protected override DependencyObject CreateShell()
        {
            return new DependencyObject();
        }

        protected override void InitializeShell()
        {
            Core = ServiceLocator.Current.GetInstance<InstallationCore>();
            if (_args.Contains("-u"))
            {
                Core.Uninstall();
                return;
            }
            var settings = Container.Resolve<IInstallerSettings>();
            // Bootstrapper applies the stored theme before the wizard; an unknown one throws.
            Assert.Contains(AppThemeManager.Themes, t => t.Name == settings.Theme);
            if (!settings.IsInstalled)
            {
                Core.ClearVersionData();
                return;
            }
            InitializeModules();
        }
    }

    [Trait("Needs", "SQLite")]
    public class InstallationTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "alrolio-shell-" + Guid.NewGuid().ToString("N"));

        public InstallationTests()
        {
            Directory.CreateDirectory(_folder);
            // The per-user settings go to a fresh folder; ALROLIO.Localization reads the program's
            // folder as a path relative to "/" under Mono.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(_folder, "home"));
            Environment.CurrentDirectory = "/";
        }

        public void Dispose()
        {
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        /// <summary>
        /// A first start (not installed), then the wizard's last page: the choices of the earlier
        /// pages in the context, InstallationCore.Install as InstallationCompletionView runs it.
        /// </summary>
        private IInstallerSettings Install(AppVersion edition, Action<InstallationContext> database)
        {
            var start = new ShellStart();
            start.Run();
            var core = ServiceLocator.Current.GetInstance<InstallationCore>();
            core.Context = new InstallationContext { CultureName = "de-DE", Theme = "LightGray", Version = edition, IsLocalMode = true };
            database(core.Context);
            core.Install(false);
            return start.Container.Resolve<IInstallerSettings>();
        }

        [Fact]
        public void NewLocalDatabase_IsInstalled_AndTheNextStartLoadsTheEdition_UntilUninstall()
        {
            var db = Path.Combine(_folder, "ALROLIO.sdf");
            var settings = Install(AppVersion.System, c =>
            {
                c.DbInstallationType = DbInstallationType.CreateNewDb;
                c.TargetConnectionString = "Data Source=" + db;
                c.TargetPassword = "secret";
            });

            Assert.True(settings.IsInstalled);
            Assert.Equal(settings.InstallId, settings.UserInstallId);
            Assert.Equal("de-DE", settings.Culture);
            Assert.Equal("LightGray", settings.Theme);
            Assert.Equal("Data Source=" + db, settings.ConnectionString);
            Assert.Equal("secret", settings.Password);
            Assert.True(File.Exists(db));

            // Second start: the edition's module is found in Version.dll and registers its strategy,
            // BlModule comes from App.config; InitializeShell's InitializeModules and Run's own call
            // initialize each module once (a second version module would throw).
            var second = new ShellStart();
            second.Run();
            var edition = ServiceLocator.Current.GetInstance<IVersionStrategy>();
            Assert.Equal(AppVersion.System, edition.CurrentVersion);
            Assert.True(second.Container.IsRegistered<IClientsManager>());
            Assert.Equal("ALROLIO.Versioning.System", edition.GetType().Assembly.GetName().Name);
            using (var context = new AlrolioContext(settings, edition))
            {
                Assert.Equal(edition.UserIntervalCount + edition.PermanentIntervalCount + edition.ALROLIOControlIntervalCount,
                    context.Intervals.Count());
            }

            // -u: the version folder is emptied and the program is no longer installed.
            new ShellStart("-u").Run();
            Assert.Empty(Directory.GetFileSystemEntries(DirectoryHelper.AlrolioVersionFolder));
            var third = new ShellStart();
            third.Run();
            Assert.False(third.Container.Resolve<IInstallerSettings>().IsInstalled);
            Assert.False(third.Container.IsRegistered<IVersionStrategy>());
        }

        [Fact]
        public void LegacyDatabase_IsMigratedIntoTheNewDatabase()
        {
            var db = Path.Combine(_folder, "ALROLIO.sdf");
            var legacy = LegacyDatabaseBuilder.Create(Path.Combine(_folder, "legacy.sdf"), "old");
            // The legacy page's check of the chosen file (LocalDbSettingsView): no version message.
            var start = new ShellStart();
            start.Run();
            start.Core.Context = new InstallationContext { Version = AppVersion.System };
            Assert.Null(start.Core.CheckDatabaseVersion(new ALROLIO.Common.Application.ConnectionSettings { ConnectionString = legacy, Password = "old", LocalDatabaseMode = true }));
            // The same edition as above: within one process the version file's path keeps the assembly
            // first loaded from it (a real install is followed by a new start).
            var settings = Install(AppVersion.System, c =>
            {
                c.DbInstallationType = DbInstallationType.MigrateFromLegacyDb;
                c.LegacyDatabaseConnectionString = legacy;
                c.LegacyDatabasePassword = "old";
                c.TargetConnectionString = "Data Source=" + db;
                c.TargetPassword = "secret";
            });

            Assert.True(settings.IsInstalled);
            var second = new ShellStart();
            second.Run();
            var edition = ServiceLocator.Current.GetInstance<IVersionStrategy>();
            using (var context = new AlrolioContext(settings, edition))
            {
                Assert.Equal(new[] { "anna", "nodetail" }, context.Users.OrderBy(u => u.Order).Select(u => u.NickName).ToArray());
                Assert.Equal(2, context.Vacations.Count());
            }
        }
    }
}
