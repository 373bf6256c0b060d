using System;
using ALROLIO.Common.Application;
using ALROLIO.Dal;
using ALROLIO.Installation.Settings;
using ALROLIO.Versioning;
using Unity;
using Unity.Lifetime;

namespace ALROLIO.Installation
{
    /// <summary>
    /// Helper class for normally executed installation operations.
    /// </summary>
    public static class InstallerHelper
    {
        /// <summary>
        /// Creates the database in the specified folder.
        /// </summary>
        /// <param name="versionStrategy">The version strategy.</param>
        /// <param name="connSettings">The conn settings.</param>
        /// <param name="initAction">Initialization action to perform after the database is created.</param>
        public static void CreateDatabase(IVersionStrategy versionStrategy, IConnectionSettings connSettings, Action<AlrolioContext> initAction = null)
        {
            // The context is disposed when the block ends, so the initializer and initAction must
            // both finish inside it; neither may keep the context.
            using (var context = new AlrolioContext(connSettings, versionStrategy, true))
            {
                var dbInit = new AlrolioDbInitializer();
                // Schema creation runs before initAction, so any seeding done there can rely on
                // the created tables.
                dbInit.InitializeCreation(context, versionStrategy);
                if (initAction != null)
                {
                    initAction(context);
                }
                // A single save commits whatever initAction added; if initAction throws, nothing
                // it staged is saved.
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Checks the database file created.
        /// </summary>
        /// <param name="connSettings">The connSettings.</param>
        /// <returns></returns>
        public static bool IsDatabaseFileCreated(IConnectionSettings connSettings)
        {
            // Checks only for the database file and opens no connection, so it stays usable before
            // CreateDatabase has run.
            return ConnectionFactory.CheckDatabaseFileCreated(connSettings);
        }

        public static void RegisterInstallerSettings(IUnityContainer container)
        {
            // Both interfaces map to InstallerSettings, each with its own container-controlled
            // lifetime manager, so each resolves to one shared instance per container.
            container.RegisterType<IInstallerSettings, InstallerSettings>(new ContainerControlledLifetimeManager());
            container.RegisterType<IConnectionSettings, InstallerSettings>(new ContainerControlledLifetimeManager());
        }
    }
}
