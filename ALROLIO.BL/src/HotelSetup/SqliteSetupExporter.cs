/*
 * Writes the exported levels and rooms into a SQLite hotel setup database, either creating the
 * file or replacing its contents. When the file already exists, its rooms are read first into
 * _existingRoomData so each room's lock booking counter can survive the rewrite. Both the read and
 * the rewrite check that the database is of the expected type. All data is added to one context
 * and saved with a single SaveChanges call.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;

using ALROLIO.Dal;
using ALROLIO.Dal.Entities;
using ALROLIO.Db.Common.Sqlite;
using ALROLIO.Common.Exceptions;
using ALROLIO.HW.Interfaces;
using ALROLIO.Localization.LocalizationFiles.Shell;

namespace ALROLIO.BL.HotelSetup
{
    internal sealed class SqliteSetupExporter
    {
        private List<RoomSetup> _existingRoomData = new List<RoomSetup>();

        public void Export(IEnumerable<ILevel> levels, string pathToFile)
        {
            _existingRoomData.Clear();

            bool exists = false;

            try
            {
                if (File.Exists(pathToFile))
                {
                    InitExistingData(pathToFile);
                    exists = true;
                }
            }
            catch (IOException ex)
            {
                // Only an IOException from the existence check or the initial read is wrapped
                // here; other exceptions pass through unchanged.
                throw new BlException(ex.Message, ex);
            }

            using (var lockSetupContext = GetContext(pathToFile))
            {
                if (!exists)
                {
                    lockSetupContext.Create();
                }
                else
                {
                    VerifyDbType(lockSetupContext);
                    // The existing rows are cleared only after their counters were read above, so
                    // the new data replaces the old file contents.
                    lockSetupContext.ClearData();
                }
                
                ExportData(levels, lockSetupContext);

                lockSetupContext.SaveChanges();
            }
        }

        private void ExportData(IEnumerable<ILevel> levels, HotelSetupContext context)
        {
            foreach (ILevel level in levels)
            {
                LevelSetup expLevel = new LevelSetup
                {
                    Number = level.Number, 
                    RealRoomsCount = level.RealRoomsCount
                };

                foreach (IRoom room in level.Rooms)
                {
                    expLevel.Rooms.Add(new RoomSetup
                    {
                        Number = room.Number,
                        HotelKey = room.HotelKey,
                        LockName = room.LockName,
                        LockSerialNumber = room.LockSerialNumber,
                        LockMacAddress = room.LockMacAddress,
                        LockBookingCounter = GetLockBookingCounter(room)
                    });
                }
                
                context.Levels.Add(expLevel);
            }
        }

        /// <summary>
        /// Carries over the stored counter only when a room with the same number also has the same
        /// hotel key and lock serial; any other case returns 0. Example: stored room 101 with key K
        /// and counter 5 keeps 5 if it is re-exported with key K and the same serial, and drops to
        /// 0 if the key changed. Rooms are matched by number alone, so SingleOrDefault throws if
        /// the file held two rooms with that number.
        /// </summary>
        private int GetLockBookingCounter(IRoom room)
        {
            var existingRoom = _existingRoomData.SingleOrDefault(r=>r.Number == room.Number);

            if (existingRoom == null)
            {
                return 0;
            }

            if (room.HotelKey == existingRoom.HotelKey
                && room.LockSerialNumber.SequenceEqual(existingRoom.LockSerialNumber))
            {
                return existingRoom.LockBookingCounter;
            }

            return 0;
        }

        private void InitExistingData(string pathToFile)
        {
            _existingRoomData.Clear();

            using (var theContext = GetContext(pathToFile))
            {
                VerifyDbType(theContext);
                _existingRoomData = theContext.Rooms.ToList();
            }
        }

        private void VerifyDbType(HotelSetupContext context)
        {
            if (!context.IsDbTypeValid)
            {
                throw new BlException(MigrationShellStrings.DatabaseFormatInvalidError);
            }
        }

        private HotelSetupContext GetContext(string pathToFile)
        {
            string connectionString = SqliteConnectionHelper.CreateConnectionString(pathToFile, null);
            return new HotelSetupContext(connectionString);
        }
    }
}
