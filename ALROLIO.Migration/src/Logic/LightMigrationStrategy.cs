/*
 * Migrates data from a SQL Server Compact database by handing one connection to a fixed series of
 * load steps inherited from MigrationStrategy.
 */
using System;
using System.Data.SqlServerCe;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal;
using ALROLIO.Versioning;

namespace ALROLIO.Migration.Logic
{
    class LightMigrationStrategy : MigrationStrategy
    {

        private const int UsersCount = 15;
        private const int LocksCount = 8;
        private const int PeriodsCount = 8;

        public LightMigrationStrategy(AlrolioContext context, IEntityFactory entityFactory, IVersionStrategy versionStrategy)
            : base(context, entityFactory, versionStrategy)
        {
        }

        /// <summary>
        /// Every literal *** in the connection string is replaced with the password, so a string
        /// without that placeholder passes through unchanged.
        /// </summary>
        public override void MigrateData(bool ignored, string connectionString, string password)
        {


            using (SqlCeConnection cn = new SqlCeConnection(connectionString.Replace("***", password)))
            {
                // Loaders run in this fixed order on the same connection, with users loaded last;
                // the using block disposes the connection after the final load.
                LoadUserIntervals(cn);
                LoadAlrolioControlIntervals(cn);
                LoadUserTimers(cn);
                LoadAlrolioControlTimers(cn);
                LoadOneTimerVacations(cn);
                LoadPermanentVacations(cn);
                LoadUsers(cn);
            }

        }

    }
}
