using System;
using System.IO;
using System.Windows;
using ALROLIO.Common.Application;
using ALROLIO.Installation;
using ALROLIO.Installation.Settings;
using ALROLIO.Modularity;
using ALROLIO.Versioning;
using CommonServiceLocator;
using Prism.Modularity;
using Prism.Unity;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace ALROLIO.UI.Tests
{
    /// <summary>
    /// Listed in this project's App.config `modules` section; counts its initializations.
    /// </summary>
    public class ConfiguredModule : IModule
    {
        public static int InitializeCount;
        private readonly IUnityContainer _container;

        public ConfiguredModule(IUnityContainer container)
        {
            _container = container;
        }

        public void Initialize()
        {
            InitializeCount++;
            _container.RegisterType<ConfiguredService>(new HierarchicalLifetimeManager());
        }
    }

    public class ConfiguredService
    {
    }

    /// <summary>
    /// Drives the Prism stand-in as 003's Bootstrapper does, without the windows: the same catalogs
    /// (version folder + App.config), the container set up as its ConfigureContainer does, and the
    /// installed path's explicit InitializeModules inside InitializeShell before Run's own call.
    /// </summary>
    internal class StartBootstrapper : UnityBootstrapper
    {
        private readonly string _versionFolder;

        public StartBootstrapper(string versionFolder)
        {
            _versionFolder = versionFolder;
        }

        public string Steps = "";

        protected override IModuleCatalog CreateModuleCatalog()
        {
            Steps += "catalog ";
            var catalog = new AggregateModuleCatalog();
            catalog.AddCatalog(new DirectoryModuleCatalog { ModulePath = _versionFolder });
            catalog.AddCatalog(new ConfigurationModuleCatalog());
            return catalog;
        }

        protected override void ConfigureContainer()
        {
            Steps += "container ";
            base.ConfigureContainer();
            // 003 also registers the UI notification service and exception handler (WPF types that
            // do not load under Mono) and the hardware, migration and SQL migration services.
            InstallerHelper.RegisterInstallerSettings(Container);
        }

        protected override void ConfigureServiceLocator()
        {
            base.ConfigureServiceLocator();
            Steps += "locator ";
        }

        protected override DependencyObject CreateShell()
        {
            Steps += "shell ";
            return new DependencyObject();
        }

        protected override void InitializeShell()
        {
            Steps += "initshell ";
            // Modules are not loaded yet: the version strategy comes from the version folder.
            Assert.False(Container.IsRegistered<IVersionStrategy>());
            InitializeModules();
        }

        protected override void InitializeModules()
        {
            Steps += "modules ";
            base.InitializeModules();
        }
    }

    public class ModuleLoadingTests
    {
        [Fact]
        public void Run_LoadsVersionFolderAndConfiguredModulesOnce_AndServiceLocatorResolvesTheirServices()
        {
            var versionFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Version");
            Assert.True(File.Exists(Path.Combine(versionFolder, "Version.dll")));
            ConfiguredModule.InitializeCount = 0;

            var bootstrapper = new StartBootstrapper(versionFolder);
            // VersionModuleBase throws when it initializes a second time (IVersionStrategy is then registered).
            bootstrapper.Run();

            Assert.Equal("catalog container locator shell initshell modules modules ", bootstrapper.Steps);
            Assert.Equal(1, ConfiguredModule.InitializeCount);
            var locator = ServiceLocator.Current;
            Assert.Equal(AppVersion.Light, locator.GetInstance<IVersionStrategy>().CurrentVersion);
            Assert.NotNull(locator.GetInstance<ConfiguredService>());
            Assert.Same(bootstrapper.Container, locator.GetInstance<IUnityContainer>());
            Assert.Same(locator.GetInstance<IInstallerSettings>(), locator.GetInstance<IInstallerSettings>());
            Assert.IsAssignableFrom<IInstallerSettings>(locator.GetInstance<IConnectionSettings>());
        }
    }
}
