/*
 * Chooses one migration strategy at construction from the application's current version, then runs
 * it against a shared data context. MigrateData hands the transfer to that strategy, saves the
 * context, and wraps any failure in a MigrationException that keeps the original as its inner
 * exception.
 */
using System;
using Unity;
using ALROLIO.Dal;
using ALROLIO.Migration.Exceptions;
using ALROLIO.Migration.Logic;
using ALROLIO.Versioning;
using ALROLIO.Common.Modules.BlServices;

namespace ALROLIO.Migration
{
    public class MigrationService : IMigrationService
    {
        private MigrationStrategy _migrationStrategy;
        private readonly AlrolioContext _context;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="context">Контекст данных</param>
        /// <param name="entityFactory">Фабрика сущностей</param>
        /// <param name="versionStrategy">Стратегия версии</param>
        public MigrationService([Dependency] AlrolioContext context,
            [Dependency] IEntityFactory entityFactory,
            [Dependency] IVersionStrategy versionStrategy)
        {
            _context = context;
            // Any version other than Light, System or SystemPlus makes construction throw, so a
            // built service has a strategy set.
            switch (versionStrategy.CurrentVersion)
            {
                case AppVersion.Light:
                    _migrationStrategy = new LightMigrationStrategy(context, entityFactory, versionStrategy);
                    break;

                case AppVersion.System:
                    _migrationStrategy = new SystemMigrationStrategy(context, entityFactory, versionStrategy);
                    break;

                case AppVersion.SystemPlus:
                    _migrationStrategy = new SystemPlusMigrationStrategy(context, entityFactory, versionStrategy);
                    break;

                default:
                    throw new MigrationException("Unsupported program version");
            }

        }

        public void MigrateData(bool isLocalMode, string connectionString, string password)
        {
            try
            {
                _migrationStrategy.MigrateData(isLocalMode, connectionString, password);
                // Saving runs only after the strategy returns without throwing, so a failed
                // migration commits nothing it staged in this context.
                _context.SaveChanges();
            }
            catch (Exception ex)
            {
                // Failures from SaveChanges are wrapped here too, reusing the caught message.
                throw new MigrationException(ex.Message, ex);
            }
        }
    }
}
