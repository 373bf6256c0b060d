using System;
using System.IO;
using ALROLIO.BL;
using ALROLIO.Common.Application;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.HW;
using ALROLIO.Installation;
using ALROLIO.Versioning.Editions;
using Unity;
using Unity.Lifetime;

namespace ALROLIO.Menu.Tests
{
    /// <summary>
    /// The container as 003's Bootstrapper builds it (hardware entry, installer settings, the
    /// edition's version module, BlModule) over a client database generated in a folder of its own.
    /// The screens' view models need WPF, which Mono lacks, so the tests call the services they call.
    /// </summary>
    public abstract class MenuHost : IDisposable
    {
        private static readonly string AppDir = Path.GetDirectoryName(new Uri(typeof(MenuHost).Assembly.CodeBase).LocalPath);

        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "alrolio-menu-" + Guid.NewGuid().ToString("N"));
        protected readonly IUnityContainer Container = new UnityContainer();

        protected MenuHost()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Folder, "home"));
            Environment.CurrentDirectory = AppDir;

            Container.RegisterType<IHardwareEntry, HardwareEntry>(new ContainerControlledLifetimeManager());
            InstallerHelper.RegisterInstallerSettings(Container);
            new SystemPlusVersionModule(Container).Initialize();
            new BlModule(Container).Initialize();

            Container.Resolve<IClientsManager>().GenerateClient(LocalClient("ALROLIO.sdf"), 1, true);
        }

        protected ConnectionSettings LocalClient(string fileName)
        {
            return new ConnectionSettings { LocalDatabaseMode = true, ConnectionString = "Data Source=" + Path.Combine(Folder, fileName), Password = "123456" };
        }

        /// <summary>
        /// The container of one screen: NavigationService resolves each view model from a child
        /// container of its own, so the services of one screen share one context.
        /// </summary>
        protected IUnityContainer Screen()
        {
            return Container.CreateChildContainer();
        }

        public void Dispose()
        {
            Container.Resolve<IClientsManager>().CloseClient();
            Container.Dispose();
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }
}
