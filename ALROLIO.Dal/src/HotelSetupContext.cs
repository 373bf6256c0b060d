/*
 * Provides the EF context for the hotel setup SQLite database, with only rooms and levels. It maps
 * RoomSetup and LevelSetup to the Room and Level tables created by M1_InitialCreate. It passes its
 * database type value and its migration list to SqliteContext through the overridden Type and
 * Migrations properties. ClearData empties both tables with raw SQL, bypassing change tracking.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using ALROLIO.Db.Common;
using ALROLIO.Db.Common.Sqlite;
using ALROLIO.Dal.Entities;

namespace ALROLIO.Dal
{
    public partial class HotelSetupContext : SqliteContext
    {
        #region Fields
        /// <summary>
        /// Returned through the Type override.
        /// </summary>
        public const byte DbType = 1;
        private const string RoomTableName = "Room";
        private const string LevelTableName = "Level";

        /// <summary>
        /// Миграции базы. 
        /// </summary>
        private static readonly SqliteMigration[] _migrations = new[]
                                                                    {
                                                                        new M1_InitialCreate(),
                                                                    };

        #endregion
        #region Constructors
        public HotelSetupContext(string connectionString)
            : base(connectionString)
        {
        }

        public void ClearData()
        {
            // Rooms are deleted before levels. The statements run as raw SQL, so entities already
            // loaded into this context are not updated.
            const string script = @"
                DELETE FROM Room;
                DELETE FROM Level;";

            Database.ExecuteSqlCommand(script);
        }
        #endregion
        #region Properties

        public DbSet<RoomSetup> Rooms { get; set; }

        public DbSet<LevelSetup> Levels { get; set; }

        #endregion
        #region Protected Methods

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Table names come from the constants so they match the tables created by
            // M1_InitialCreate.
            modelBuilder.Entity<RoomSetup>()
                .ToTable(RoomTableName);

            modelBuilder.Entity<LevelSetup>()
                .ToTable(LevelTableName)
                .HasMany(l => l.Rooms);

            base.OnModelCreating(modelBuilder);
        }
        #endregion
        #region Overrides of SqliteContext

        protected override byte Type
        {
            get { return DbType; }
        }

        protected override IEnumerable<SqliteMigration> Migrations
        {
            get { return _migrations; }
        }
        #endregion
    }
}
