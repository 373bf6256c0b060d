/*
 * Holds the first migration of the hotel setup SQLite database. Up runs one SQL batch that creates
 * the Level and Room tables and an index on Room.LevelId. Level and Room numbers are each unique
 * within their table.
 */
using ALROLIO.Db.Common.Sqlite;


namespace ALROLIO.Dal
{
    public partial class HotelSetupContext
    {
        #region Migration Classes

        internal sealed class M1_InitialCreate : SqliteMigration
        {
            public override void Up()
            {
                Sql(@"
                    CREATE TABLE `Level` ( 
                        `Id` INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT UNIQUE, 
                        `Number` INTEGER NOT NULL UNIQUE, 
                        `RealRoomsCount` INTEGER NOT NULL 
                    );
                    CREATE TABLE `Room` (
                        `Id` INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT UNIQUE,
                        `Number` INTEGER NOT NULL UNIQUE, 
                        `HotelKey` TEXT,
                        `LockName` TEXT,
                        `LockSerialNumber` BLOB,
                        `LockMacAddress` BLOB,
                        `LockBookingCounter` INTEGER NOT NULL,
                        `LevelId` INTEGER NOT NULL
                    );
                    CREATE INDEX `Index_Room_LevelId` ON `Room` (`LevelId` ASC);");
            }
        }

        #endregion
    }
}
