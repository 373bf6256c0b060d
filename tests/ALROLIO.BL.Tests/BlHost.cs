using System;
using System.IO;
using System.Linq;
using ALROLIO.BL;
using ALROLIO.Common.Application;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal.Entities;
using ALROLIO.HW;
using ALROLIO.Installation;
using ALROLIO.Versioning.Editions;
using Unity;
using Unity.Lifetime;

namespace ALROLIO.BL.Tests
{
    /// <summary>
    /// The container as the program builds it (003 Bootstrapper: hardware entry, installer settings,
    /// the edition's version module, BlModule) over a client database created as the installer does.
    /// Each test gets its own folder; the per-user settings folder is moved there (XDG_DATA_HOME).
    /// ALROLIO.Menu.Tests compiles this file too.
    /// </summary>
    public abstract class BlHost : IDisposable
    {
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "alrolio-bl-" + Guid.NewGuid().ToString("N"));
        protected readonly IUnityContainer Container = new UnityContainer();
        protected readonly ConnectionSettings Client;

        protected BlHost(int groupsCount = 2)
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Folder, "home"));
            // The program's text files are copied beside this .exe; ALROLIO.Localization reads its
            // folder as a path relative to "/" under Mono.
            Environment.CurrentDirectory = "/";

            Container.RegisterType<IHardwareEntry, HardwareEntry>(new ContainerControlledLifetimeManager());
            InstallerHelper.RegisterInstallerSettings(Container);
            new SystemPlusVersionModule(Container).Initialize();
            new BlModule(Container).Initialize();

            Client = LocalClient("ALROLIO.sdf");
            Container.Resolve<IClientsManager>().GenerateClient(Client, groupsCount, true);
        }

        protected string File(string name) => Path.Combine(Folder, name);

        protected ConnectionSettings LocalClient(string fileName)
        {
            return new ConnectionSettings { LocalDatabaseMode = true, ConnectionString = "Data Source=" + File(fileName), Password = "123456" };
        }

        /// <summary>
        /// The container of one screen: NavigationService resolves each view model from a child
        /// container of its own, so the services of one screen share one context.
        /// </summary>
        protected IUnityContainer Screen() => Container.CreateChildContainer();

        /// <summary>
        /// A service as a screen gets it: from its own child container, with its own context.
        /// </summary>
        protected T Screen<T>() => Screen().Resolve<T>();

        protected static Lock NewLock(ILocksDataService locks, string name, byte last)
        {
            var lk = locks.CreateLock();
            lk.Name = name;
            lk.ProductType = ALROLIOUnitType.STE;
            lk.SetSerialNumber(new byte[] { 0x10, 0x20, 0x30, last });
            lk.SetMacAddress(new byte[] { 1, 2, 3, 4, 5, last });
            lk.AesCode_n = Enumerable.Range(1, 16).Select(b => (byte)b).ToArray();
            return lk;
        }

        protected static User NewUser(IUserDataService users, string first, string last)
        {
            var user = users.CreateUser();
            user.UserDetail.FirstName = first;
            user.UserDetail.LastName = last;
            user.Name = user.NickName = first + last;
            users.AddUser(user);
            return user;
        }

        /// <summary>
        /// The locks service of a new screen, loaded.
        /// </summary>
        protected ILocksDataService Locks()
        {
            var locks = Screen<ILocksDataService>();
            locks.RefreshData();
            return locks;
        }

        public void Dispose()
        {
            Container.Resolve<IClientsManager>().CloseClient();
            Container.Dispose();
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }
}
