/*
 * Carries out the installer's actual work against a shared InstallationContext, which the caller
 * must assign to Context before any method reads it. Install first writes the assembly bytes for
 * the chosen AppVersion to a version file and registers that file's IVersionStrategy type in the
 * Unity container. It then creates, opens or migrates databases according to the installation
 * type, and finally stores culture, theme, connection and install-id settings. Checks made before
 * installation load version strategies straight from the same bytes and keep them in a per-version
 * cache. Failures other than BlException are handed to ExceptionHelper with a localized message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Unity;
using ALROLIO.Common;
using ALROLIO.Common.Application;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.ExceptionHandling;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.HW;
using ALROLIO.HW.Data;
using ALROLIO.Installation.Settings;
using ALROLIO.Localization.LocalizationFiles.Installer;
using ALROLIO.Migration;
using ALROLIO.SqlMigration;
using ALROLIO.Versioning;

namespace ALROLIO.InstallationShell
{
    public class InstallationCore
    {
        #region Fields 
        /// <summary>
        /// File name under the version folder that receives the chosen version's assembly bytes.
        /// </summary>
        private const string VersionFilename = "Version.dll";

        private readonly string _versionFilePath;
        /// <summary>
        /// Holds one strategy instance per AppVersion, filled lazily by GetVersionStrategy and
        /// never emptied while this object lives.
        /// </summary>
        private readonly Dictionary<AppVersion, IVersionStrategy> _versionsCache;
        #endregion

        #region Constructor
        public InstallationCore()
        {
            _versionFilePath = Path.Combine(DirectoryHelper.AlrolioVersionFolder, VersionFilename);
            _versionsCache = new Dictionary<AppVersion, IVersionStrategy>();
        }
        #endregion

        #region Properties & Dependencies 
        /// <summary>
        /// Unity sets these three properties when it builds the instance; Context is not injected
        /// and must be assigned separately.
        /// </summary>
        [Dependency]
        public IUnityContainer UnityContainer { get; set; }

        [Dependency]
        public IHardwareEntry HardwareEntry { get; set; }

        [Dependency]
        public IInstallerSettings InstallerSettings { get; set; }

        public InstallationContext Context { get; set; }
        #endregion

        #region Methods
        public IList<Channel> LoadChannels()
        {
            return HardwareEntry.Channels;
        }

        public AppVersion? CheckVersion()
        {
            // Adapters are loaded on every call, before the dongle is queried.
            HardwareEntry.LoadAdapters();

            if (HardwareEntry.IsUsbDonglePlugged())
            {
                // Any failure while reading the version from the dongle returns null, the same
                // result as having no dongle plugged in.
                try
                {
                    return HardwareEntry.GetCurrentVersionFromUsb();
                }
                catch
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Worked case: Install(false) with MigrateFromLegacyDb writes and registers the version
        /// file, creates the target database and migrates legacy data. It then saves culture and
        /// theme, makes a new InstallId, sets IsInstalled and copies the id to UserInstallId. A
        /// later Install(true) skips the version file and keeps the stored InstallId.
        /// </summary>
        public void Install(bool isVersionInitialized)
        {
            //because user can go "back" in installer more than one time, just check if version was initialized
            if (!isVersionInitialized)
            {
                InitializeVersionData();
            }

            switch (Context.DbInstallationType)
            {
                case DbInstallationType.CreateNewDb:
                    CreateNewDb();
                    break;
                case DbInstallationType.UseExistingDb:
                    UseExistingDb();
                    break;
                case DbInstallationType.MigrateFromLocalDb:
                    MigrateFromLocalDb();
                    break;
                // The legacy branch generates a fresh target database first, because MigrateData
                // here receives only the legacy connection and no target.
                case DbInstallationType.MigrateFromLegacyDb:
                    CreateNewDb();
                    MigrateFromLegacyDb();
                    break;
                // None leaves databases untouched but still saves culture, theme and ids below.
                case DbInstallationType.None:
                    break;
                default:
                    throw new InvalidOperationException("Unsupported installation type.");
            }

            InstallerSettings.Culture = Context.CultureName;
            InstallerSettings.Theme = Context.Theme;

            if (!isVersionInitialized)
            {
                InstallerSettings.InstallId = Guid.NewGuid();
                InstallerSettings.IsInstalled = true;
            }
            // Runs on every call, so UserInstallId always mirrors the stored InstallId, whether
            // new or reused.
            InstallerSettings.UserInstallId = InstallerSettings.InstallId;
        }

        public void Uninstall()
        {
            ClearVersionData();
            // Set even when clearing the folder failed, because ClearVersionData swallows its
            // errors.
            InstallerSettings.IsInstalled = false;
        }

        public void ClearVersionData()
        {
            try
            {
                // Recursive delete and then recreate leaves an empty folder. If the folder is
                // missing, Delete throws, and since every exception is swallowed, no folder is
                // created.
                Directory.Delete(DirectoryHelper.AlrolioVersionFolder, true);
                Directory.CreateDirectory(DirectoryHelper.AlrolioVersionFolder);
            }
            catch
            {
            }
        }

        public AppVersion GetVersion()
        {
            // Resolves whatever IVersionStrategy type the container maps, which
            // InitializeVersionData registers from the written file.
            return UnityContainer.Resolve<IVersionStrategy>().CurrentVersion;
        }

        public string CheckDatabaseVersion(IConnectionSettings connSettings)
        {
            // Uses the cached strategy loaded from in-memory bytes, so these checks work before
            // Install has written or registered any version file.
            var versionStrategy = GetVersionStrategy(Context.Version);
            var clientsManager = UnityContainer.Resolve<IClientsManager>();
            return clientsManager.CheckClientVersion(connSettings, versionStrategy);
        }

        public bool CheckIfMigrationRequired(IConnectionSettings connSettings)
        {
            var versionStrategy = GetVersionStrategy(Context.Version);
            var clientsManager = UnityContainer.Resolve<IClientsManager>();
            return clientsManager.IsMigrationRequired(connSettings, versionStrategy);
        }

        public int MaxGroupsCount
        {
            get { return UnityContainer.Resolve<IClientsManager>().MaxGroupsCount; }
        }
        #endregion

        #region Helper methods 
        private void InitializeVersionData()
        {
            try
            {
                // The folder is created when absent so WriteAllBytes has somewhere to write; an
                // existing file is overwritten.
                if (!Directory.Exists(DirectoryHelper.AlrolioVersionFolder))
                {
                    Directory.CreateDirectory(DirectoryHelper.AlrolioVersionFolder);
                }
                File.WriteAllBytes(_versionFilePath, GetVersionData(Context.Version));

                // Must follow the write, because registration loads the assembly from the file on
                // disk, not from the bytes in memory.
                RegisterVersion(_versionFilePath);
            }
            catch (Exception ex)
            {
                ExceptionHelper.HandleBlRethrow(ex, InstallerStrings.InitVersionErrorMessage);
            }
        }

        private void RegisterVersion(string filePath)
        {
            var assembly = Assembly.LoadFile(filePath);
            // The container maps IVersionStrategy to the single implementing type found in the
            // file loaded above.
            UnityContainer.RegisterType(typeof(IVersionStrategy), GetVersionType(assembly));
        }

        /// <summary>
        /// Gets embedded version file data for compiled version.
        /// </summary>
        private byte[] GetVersionData(AppVersion version)
        {
            // Each supported AppVersion maps to its own byte array; any other value throws,
            // aborting InitializeVersionData or GetVersionStrategy.
            switch (version)
            {
                case AppVersion.Light:
                    return global::ALROLIO.InstallationShell.LightData.Data;
                case AppVersion.System:
                    return global::ALROLIO.InstallationShell.SystemData.Data;
                case AppVersion.SystemPlus:
                    return global::ALROLIO.InstallationShell.SystemPlusData.Data;
                default:
                    throw new InvalidOperationException("Unsupported program version.");
            }
        }

        /// <summary>
        /// Get version strategy type from loaded assembly
        /// </summary>
        private Type GetVersionType(Assembly assembly)
        {
            // SingleOrDefault returns null when no type implements IVersionStrategy, which becomes
            // an exception below. It throws InvalidOperationException itself when there is more
            // than one, so the assembly must hold exactly one implementation.
            var type = assembly.GetTypes().SingleOrDefault(t => typeof(IVersionStrategy).IsAssignableFrom(t));
            if (type == null)
            {
                throw new InvalidOperationException("The version file is incorrect.");
            }
            return type;
        }

        /// <summary>
        /// Displays version specific data (eg. labels)
        /// By being isolated this versions will not interfere with each other when updated.
        /// Should be the latest dependency before actual installation.
        /// </summary>
        private IVersionStrategy GetVersionStrategy(AppVersion version)
        {
            // On a miss, the bytes are loaded into memory, the strategy type is found and an
            // instance is created with its parameterless constructor. Later calls for the same
            // version return that same instance.
            if (!_versionsCache.ContainsKey(version))
            {
                var data = GetVersionData(version);
                var assembly = Assembly.Load(data);
                var type = GetVersionType(assembly);
                _versionsCache[version] = (IVersionStrategy)Activator.CreateInstance(type);
            }
            return _versionsCache[version];
        }

        private void CreateNewDb()
        {
            try
            {
                var connSettings = new ConnectionSettings
                {
                    ConnectionString = Context.TargetConnectionString,
                    Password = Context.TargetPassword,
                    LocalDatabaseMode = Context.IsLocalMode
                };

                var clientsManager = UnityContainer.Resolve<IClientsManager>();
                clientsManager.GenerateClient(connSettings, Context.GroupsNumber, false);

                // Settings are persisted only after GenerateClient returns, so a failure leaves
                // InstallerSettings with its old connection.
                ApplyConnectionSettings(connSettings);
            }
            catch (BlException)
            {
                // A BlException carries a message shown to the user, so it is rethrown unchanged
                // instead of going to the generic handler below.
                throw;
            }
            catch (Exception ex)
            {
                ExceptionHelper.HandleBlRethrow(ex, InstallerStrings.CreateNewDbErrorMessage);
            }
        }

        private void UseExistingDb()
        {
            try
            {
                var versionStrategy = GetVersionStrategy(Context.Version);
                var clientsManager = UnityContainer.Resolve<IClientsManager>();

                var connSettings = new ConnectionSettings
                {
                    ConnectionString = Context.TargetConnectionString,
                    Password = Context.TargetPassword,
                    LocalDatabaseMode = Context.IsLocalMode
                };

                clientsManager.OpenClient(connSettings, null, versionStrategy);
                // The target connection is stored only after OpenClient has succeeded.
                ApplyConnectionSettings(connSettings);
            }
            catch (BlException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ExceptionHelper.HandleBlRethrow(ex, InstallerStrings.UseExistingDbErrorMessage);
            }
        }

        private void ApplyConnectionSettings(IConnectionSettings connSettings)
        {
            InstallerSettings.LocalDatabaseMode = connSettings.LocalDatabaseMode;
            InstallerSettings.ConnectionString = connSettings.ConnectionString;
            // A null password keeps the previously stored password; an empty string would still
            // overwrite it.
            if (connSettings.Password != null)
            {
                InstallerSettings.Password = connSettings.Password;
            }
        }
        
        private void MigrateFromLegacyDb()
        {
            try
            {
                var migrationService = UnityContainer.Resolve<IMigrationService>();
                migrationService.MigrateData(Context.IsLocalMode, Context.LegacyDatabaseConnectionString, Context.LegacyDatabasePassword);
            }
            catch (BlException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ExceptionHelper.HandleBlRethrow(ex, InstallerStrings.MigrateFromLegacyDbErrorMessage);
            }
        }

        private void MigrateFromLocalDb()
        {
            try
            {
                //here source db is local and target may be sql-server
                var versionStrategy = GetVersionStrategy(Context.Version);
                var clientsManager = UnityContainer.Resolve<IClientsManager>();

                // The source is treated as local whatever Context.IsLocalMode says.
                var connSettings = new ConnectionSettings {
                    ConnectionString = Context.SourceConnectionString,
                    Password = Context.SourcePassword,
                    LocalDatabaseMode = true };

                //Perform source database migration if needed
                clientsManager.ExecuteMigrationIfRequired(connSettings, versionStrategy);
                //Migrate data from local to full sql server
                var sqllMigrationService = UnityContainer.Resolve<ISqlMigrationService>();
                // Runs after the source schema step, so data is copied from the source, already
                // migrated if it needed it, into the target named by the context.
                sqllMigrationService.MigrateData(Context.SourceConnectionString, Context.SourcePassword,
                    Context.TargetConnectionString, Context.TargetPassword, true);
            }
            catch (BlException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ExceptionHelper.HandleBlRethrow(ex, InstallerStrings.MigrateFromLocalDbErrorMessage);
            }
        }
        #endregion
    }
}
