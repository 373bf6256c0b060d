using System;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using Unity;
using ALROLIO.Common;
using ALROLIO.Common.Application;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal;
using ALROLIO.Dal.Entities;
using ALROLIO.Dal.Exceptions;
using ALROLIO.Dal.Helpers;
using ALROLIO.Db.Common.SqlServer;
using ALROLIO.Installation;
using ALROLIO.Installation.Settings;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.Versioning;

namespace ALROLIO.BL.Clients
{
    /// <summary>
    /// Client databases: creates them as the installer does, checks, migrates and opens them. The
    /// opened client becomes the current one, whose connection the installer settings keep.
    /// </summary>
    internal class ClientsManager : IClientsManager
    {
        /// <summary>
        /// Groups a client may hold, as many as the former system's data has.
        /// </summary>
        private const int MaxGroups = 50;

        /// <summary>
        /// One current client for the whole program, whichever container resolved the manager.
        /// </summary>
        private static bool _isClientInitialized;

        private readonly IUnityContainer _container;
        private readonly IInstallerSettings _installerSettings;

        public ClientsManager([Dependency] IUnityContainer container, [Dependency] IInstallerSettings installerSettings)
        {
            _container = container;
            _installerSettings = installerSettings;
        }

        public bool IsClientInitialized
        {
            get { return _isClientInitialized; }
        }

        public int MaxGroupsCount
        {
            get { return MaxGroups; }
        }

        /// <summary>
        /// Checks the client's edition, backs the local file up into backupFolder when one is given,
        /// migrates the database when needed, stores this edition in a client made by a smaller one
        /// and makes it the current client. Any failure is an OpenClientException.
        /// </summary>
        public void OpenClient(IConnectionSettings connSettings, string backupFolder = null, IVersionStrategy versStrat = null)
        {
            versStrat = versStrat ?? GetVersionStrategy();

            var error = CheckClientVersion(connSettings, versStrat);
            if (error != null)
                throw new OpenClientException(error);

            try
            {
                if (backupFolder != null && connSettings.LocalDatabaseMode)
                    BackupDatabaseFile(connSettings, backupFolder);

                ExecuteMigrationIfRequired(connSettings, versStrat);
                StoreVersion(connSettings, versStrat);
            }
            catch (OpenClientException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new OpenClientException(ClientsViewStrings.ClientOpenError, ex);
            }

            if (!ReferenceEquals(connSettings, _installerSettings))
            {
                _installerSettings.LocalDatabaseMode = connSettings.LocalDatabaseMode;
                _installerSettings.ConnectionString = connSettings.ConnectionString;
                _installerSettings.Password = connSettings.Password;
            }
            _installerSettings.LastAccessedClient = GetClientLocation(connSettings);
            _isClientInitialized = true;
        }

        public void OpenCurrentClient()
        {
            OpenClient(_installerSettings);
        }

        /// <summary>
        /// Creates the database with groupsCount visible groups (at most MaxGroupsCount).
        /// </summary>
        public void GenerateClient(IConnectionSettings connSettings, int groupsCount, bool openClient)
        {
            if (groupsCount < 0 || groupsCount > MaxGroupsCount)
                throw new BlException(string.Format(GroupsViewStrings.MaxGroupsCountErrorMessage, MaxGroupsCount));

            var versStrat = GetVersionStrategy();
            InstallerHelper.CreateDatabase(versStrat, connSettings, context =>
            {
                for (var i = 1; i <= groupsCount; i++)
                {
                    var group = context.CreateEntity<Group>();
                    group.Name = EntityNameGenerator.GenerateNumericName(context.Groups.Local.Select(g => g.Name), ClientsViewStrings.GeneratedGroupNameBase);
                    group.Hidden = false;
                    group.Order = i;
                    context.Groups.Add(group);
                }
            });

            if (openClient)
                OpenClient(connSettings, null, versStrat);
        }

        /// <summary>
        /// Null when the client can be opened with this edition or is an older program's database,
        /// otherwise the reason.
        /// </summary>
        public string CheckClientVersion(IConnectionSettings connSettings, IVersionStrategy versStrat = null)
        {
            versStrat = versStrat ?? GetVersionStrategy();
            AppVersion databaseVersion;
            try
            {
                databaseVersion = GetDatabaseVersion(connSettings, versStrat);
            }
            catch (DatabaseStructureChangedException)
            {
                return ClientsViewStrings.ErrClientDbChangedError;
            }
            catch (EntityCommandExecutionException)
            {
                // The database opens but has no settings version to read: an older program's
                // database, which holds no edition to check.
                return null;
            }
            catch (Exception)
            {
                return ClientsViewStrings.ErrClientReadError;
            }

            // A client of a greater edition holds data this edition cannot keep.
            if (databaseVersion > versStrat.CurrentVersion)
                return ClientsViewStrings.ErrClientVersionGreater;

            return null;
        }

        public string GetCurrentClientLocation()
        {
            return GetClientLocation(_installerSettings);
        }

        public string GetLastAccessedClientFolder()
        {
            var lastClient = _installerSettings.LastAccessedClient;
            if (string.IsNullOrEmpty(lastClient) || !_installerSettings.LocalDatabaseMode)
                return DirectoryHelper.AlrolioAppDataFolder;

            return Path.GetDirectoryName(lastClient);
        }

        /// <summary>
        /// True when the database opens with this password.
        /// </summary>
        public bool VerifyClientPassword(IConnectionSettings connSettings, string password)
        {
            if (!connSettings.LocalDatabaseMode)
            {
                var settings = new ConnectionSettings { LocalDatabaseMode = false, ConnectionString = connSettings.ConnectionString, Password = password };
                return new SqlServerConnectionChecker().CheckConnection(settings) == null;
            }

            try
            {
                using (var connection = new SqlCeConnection(ConnectionFactory.CreateSqlCeConnectionString(connSettings, password)))
                {
                    connection.Open();
                }
            }
            catch (SqlCeException)
            {
                return false;
            }

            return true;
        }

        public bool IsMigrationRequired(IConnectionSettings connSettings, IVersionStrategy versStrat = null)
        {
            using (var context = new AlrolioContext(connSettings, versStrat ?? GetVersionStrategy()))
            {
                return new AlrolioDbInitializer().InitializeMigrations(context, false);
            }
        }

        public void ExecuteMigrationIfRequired(IConnectionSettings connSettings, IVersionStrategy versStrat = null)
        {
            using (var context = new AlrolioContext(connSettings, versStrat ?? GetVersionStrategy()))
            {
                new AlrolioDbInitializer().InitializeMigrations(context, true);
            }
        }

        /// <summary>
        /// True when the client was made by a smaller edition than this one.
        /// </summary>
        public bool IsVersionUpgradeRequired(IConnectionSettings connSettings, IVersionStrategy versStrat = null)
        {
            versStrat = versStrat ?? GetVersionStrategy();
            return GetDatabaseVersion(connSettings, versStrat) < versStrat.CurrentVersion;
        }

        /// <summary>
        /// Renames real users whose names collide with the virtual users' prefix, once confirmed
        /// (no confirmation function means confirmed). False when declined; nothing is changed then.
        /// </summary>
        public bool VerifyUsers(IConnectionSettings connSettings, IVersionStrategy versStrat = null, Func<string, bool> confirmationFunc = null)
        {
            using (var context = new AlrolioContext(connSettings, versStrat ?? GetVersionStrategy()))
            {
                var users = context.Users.Include(u => u.UserDetail).ToList();
                if (!VirtualUserHelper.VerifyUsersNames(users, ClientsViewStrings.ClientAdjustmentConfirmation, confirmationFunc ?? (message => true)))
                    return false;

                context.SaveChanges();
            }

            return true;
        }

        public void CloseClient()
        {
            _isClientInitialized = false;
        }

        private IVersionStrategy GetVersionStrategy()
        {
            return _container.Resolve<IVersionStrategy>();
        }

        /// <summary>
        /// Only the version column is read, so a database that still needs a migration can be
        /// checked too.
        /// </summary>
        private static AppVersion GetDatabaseVersion(IConnectionSettings connSettings, IVersionStrategy versStrat)
        {
            using (var context = new AlrolioContext(connSettings, versStrat))
            {
                return (AppVersion)context.Settings.Select(s => s.DbVersion).First();
            }
        }

        /// <summary>
        /// Writes this edition into the settings of a client made by a smaller edition, so it is
        /// no longer one.
        /// </summary>
        private static void StoreVersion(IConnectionSettings connSettings, IVersionStrategy versStrat)
        {
            using (var context = new AlrolioContext(connSettings, versStrat))
            {
                var settingsService = new SettingsService(context);
                if (settingsService.DatabaseVersion >= versStrat.CurrentVersion)
                    return;
                settingsService.DatabaseVersion = versStrat.CurrentVersion;
                settingsService.SaveChanges();
            }
        }

        /// <summary>
        /// The database file for a local client, "server / database" for SQL Server.
        /// </summary>
        private static string GetClientLocation(IConnectionSettings connSettings)
        {
            if (connSettings.LocalDatabaseMode)
                return new SqlCeConnectionStringBuilder(ConnectionFactory.CreateSqlCeConnectionString(connSettings, connSettings.Password)).DataSource;

            var builder = new SqlConnectionStringBuilder(connSettings.ConnectionString);
            return string.Format(ClientsViewStrings.SqlClientLocationPattern, builder.DataSource, builder.InitialCatalog);
        }

        private static void BackupDatabaseFile(IConnectionSettings connSettings, string backupFolder)
        {
            var databasePath = GetClientLocation(connSettings);
            var backupPath = Path.Combine(backupFolder, string.Format("{0}_{1:yyyyMMdd_HHmmss}{2}",
                Path.GetFileNameWithoutExtension(databasePath), DateTime.Now, Path.GetExtension(databasePath)));
            File.Copy(databasePath, backupPath);
        }
    }
}
