/*
 * Creates and upgrades the main database. InitializeCreation creates the database only if it is
 * missing, and in that case seeds it with default intervals, an optional guest timer and one
 * settings row, all saved together. InitializeMigrations compares the database with the migrations
 * configuration. It either applies every pending migration or reports that an upgrade is needed
 * and leaves the decision to the caller. Both methods first record the context's connection string
 * and whether it is a SQL Server CE connection in static properties. Those values are process-wide
 * and are overwritten on each call.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Data.SqlServerCe;
using System.Linq;
using ALROLIO.Dal.Entities;
using ALROLIO.Dal.Migrations;
using ALROLIO.Versioning;

namespace ALROLIO.Dal
{
    /// <summary>
    /// Инициализатор для EntityFramework, который применяет
    /// миграции по необходимости и обеспечивает выполнение скрипта Seed.
    /// </summary>
    public class AlrolioDbInitializer
    {
        #region Fields

        internal static string ConnectionString { get; private set; }
        internal static bool IsLocal { get; private set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Создание базы без применения миграций (при установке). При этом будет выполнен скрипт Seed.
        /// </summary>
        /// <param name="context">Контекст.</param>
        /// <param name="versionStrategy">Версии программы.</param>
        public void InitializeCreation(AlrolioContext context, IVersionStrategy versionStrategy)
        {
            ApplyConnectionData(context);
            // CreateIfNotExists returns false when the database is already there. Seeding is then
            // skipped, so existing data is never duplicated.
            if (!context.Database.CreateIfNotExists())
            {
                return;
            }
            Seed(context, versionStrategy);
            // The entities added by Seed are written in this single SaveChanges call.
            context.SaveChanges();
        }
        #endregion

        #region Private Methods
     
        /// <summary>
        /// Применяет миграции, если это необходимо.
        /// </summary>
        /// <returns>Если true, значит была ошибка структуры базы и нужно принять решение об обновлении.</returns>
        public bool InitializeMigrations(AlrolioContext context, bool forceMigration)
        {
            ApplyConnectionData(context);

            // Configuration here is the migrations configuration class, not the context's
            // Configuration property.
            DbMigrator dbMigrator = new DbMigrator(new Configuration());

            List<string> pending = dbMigrator.GetPendingMigrations().ToList();
            if (pending.Count() > 0)
            {
                if (forceMigration)
                {
                    // Updating to the last pending migration applies every pending migration in
                    // order. The method then returns false because no decision is left to make.
                    dbMigrator.Update(pending.Last());
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        private void ApplyConnectionData(AlrolioContext context)
        {
            ConnectionString = context.Database.Connection.ConnectionString;
            IsLocal = context.Database.Connection is SqlCeConnection;
        }

        /// <summary>
        /// Скрипт инициализации после создания базы.
        /// </summary>
        /// <param name="context">Контекст.</param>
        /// <param name="versionStrategy">Версии программы.</param>
        private void Seed(AlrolioContext context, IVersionStrategy versionStrategy)
        {
            // With automatic change detection off, each Add does not rescan all tracked entities.
            // The finally block turns it back on even if an Init step throws.
            context.Configuration.AutoDetectChangesEnabled = false;
            try
            {
                InitIntervals(context, versionStrategy);
                InitTimers(context, versionStrategy);
                InitSettings(context, versionStrategy);
            }
            finally
            {
                context.Configuration.AutoDetectChangesEnabled = true;
            }
        }

        private void InitTimers(AlrolioContext context, IVersionStrategy versionStrategy)
        {
            if (versionStrategy.GuestCardManagementIsEnabled)
            {
                Timer gsTimer = context.CreateEntity<Timer>();
                gsTimer.Name = "Guest";
                gsTimer.IsGuestTimer = true;
                context.Timers.Add(gsTimer);
            }
        }

        private void InitIntervals(AlrolioContext context, IVersionStrategy versionStrategy)
        {
            // One Order counter runs across all three loops, so orders are unique and start at 1.
            // For example, with 2 user, 1 permanent and 3 control intervals, the orders are 1–2, 3
            // and 4–6.
            int order = 0;
            for (int i = 0; i < versionStrategy.UserIntervalCount; i++)
            {
                Interval item = context.CreateEntity<Interval>();

                item.IntervalDaysRangeId = 0;
                item.IntervalType = IntervalTimerType.User;
                // Every seeded interval starts with equal start and end times and day range 0;
                // only its type and Order differ.
                item.StartTime = Interval.InitialZeroTime;
                item.EndTime = Interval.InitialZeroTime;
                item.Order = ++order;

                context.Intervals.Add(item);
            }

            for (int i = 0; i < versionStrategy.PermanentIntervalCount; i++)
            {
                Interval item = context.CreateEntity<Interval>();

                item.IntervalDaysRangeId = 0;
                item.IntervalType = IntervalTimerType.Permanent;
                item.StartTime = Interval.InitialZeroTime;
                item.EndTime = Interval.InitialZeroTime;
                item.Order = ++order;

                context.Intervals.Add(item);
            }

            for (int i = 0; i < versionStrategy.ALROLIOControlIntervalCount; i++)
            {
                Interval item = context.CreateEntity<Interval>();

                item.IntervalDaysRangeId = 0;
                item.IntervalType = IntervalTimerType.ALROLIOControl;
                item.StartTime = Interval.InitialZeroTime;
                item.EndTime = Interval.InitialZeroTime;
                item.Order = ++order;

                context.Intervals.Add(item);
            }
        }

        private void InitSettings(AlrolioContext context, IVersionStrategy versionStrategy)
        {
            // Exactly one settings row is created. Its DatabaseVersion is taken from the current
            // version strategy, and the codes and passwords get fixed defaults with their use
            // flags off.
            Setting item = context.CreateEntity<Setting>();
            item.DatabaseVersion = versionStrategy.CurrentVersion;
            item.HotelKeyCounter = 103;
            item.StartGuestTime = Setting.DefaultStartGuestTime;
            item.EndGuestTime = Setting.DefaultEndGuestTime;
            item.OperationMode = OperationMode.Object;
            item.CurrentCulture = "en-us";
            item.IsBlockEKeyChannel = false;
            item.IsEnergySavingModeOn = false;
            item.AdminCode = "123456";
            item.DatabaseIdentifier = "1234567890123456";
            item.ShowAdminCodeInPlainText = false;
            item.ReadHistoryPassword = "123456";
            item.UseReadHistoryPassword = false;
            item.DisplayHistoryPassword = "123456";
            item.UseDisplayHistoryPassword = false;
            item.CurrentTheme = "MetropolisDark";
            item.AutomaticAdapterSelection = true;
            item.AdapterComPortNumber = 1;
            item.KeypadCulture = "en-us";
            item.ProgKeypadLanguage = false;
            item.PageSize = 100;
            context.Settings.Add(item);
        }
        #endregion
    }
}
