/*
 * Builds a snapshot of a lock's settings from an `ILock`, exposed as `ILockDelta` for programming.
 * Scalar settings are copied at construction. The serial number gets a fresh array through
 * `ToArray`, while the MAC and AES byte arrays, the timers and the `Users` and `Units` lists are
 * references to the source objects. The `Added`/`Deleted` lists start empty for callers to fill.
 * The constructor does not set the `Changed` flags, `ProgramUnitsOnly` or
 * `DeltaProgrammingCounter`, so they start as false or 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALROLIO.Common.Modules.Common;
using ALROLIO.Dal.Entities;
using ALROLIO.HW.Interfaces;
using ITimer = ALROLIO.HW.Interfaces.ITimer;

namespace ALROLIO.BL.Locks.Programming
{
    class LockProgData : ILockDelta
    {
        public LockProgData(ILock lockData)
        {
            DataSetId = lockData.DataSetId;
            Type = lockData.Type;
            Name = lockData.Name;
            AesCode = lockData.AesCode;
            AesCode_n = lockData.AesCode_n;
            MacAddress_n = lockData.MacAddress_n;
            // `ToArray` gives this object its own serial array, so editing one array does not
            // alter the other.
            SerialNumber = lockData.SerialNumber.ToArray();
            TimerAdjustment = lockData.TimerAdjustment;
            CalendarAdjustment = lockData.CalendarAdjustment;
            BlockCodeChangeEnabled = lockData.BlockCodeChangeEnabled;
            CurrentPcDate = lockData.CurrentPcDate;
            DaylightSavingTimeAdjustment = lockData.DaylightSavingTimeAdjustment;
            Priority = lockData.Priority;
            DoorMode = lockData.DoorMode;
            HotelLockCounter = lockData.HotelLockCounter;
            EnableEnergySavingMode = lockData.EnableEnergySavingMode;
            EnableKeypadForIndoorApplication = lockData.EnableKeypadForIndoorApplication;
            SafeLockDelayTime = lockData.SafeLockDelayTime;
            CycleTime_UseRandomFunction = lockData.CycleTime_UseRandomFunction;
            CycleTime_ValueStd = lockData.CycleTime_ValueStd;
            CycleTime_ValueMin = lockData.CycleTime_ValueMin;
            CycleTime_ValueSec = lockData.CycleTime_ValueSec;
            ProgrammCardsAlways = lockData.ProgrammCardsAlways;
            PermanentTimer = lockData.PermanentTimer;
            ALROLIOControlTimer = lockData.ALROLIOControlTimer;
            OffsetTimer = lockData.OffsetTimer;

            // These are the same list instances as on `lockData`, so changes made through either
            // side are seen by both.
            Users = lockData.Users;
            Units = lockData.Units;

            // Start empty; they hold only the differences that callers record for this programming
            // run.
            AddedUsers = new List<Tuple<IUser, UserToLockRelationTypes>>();
            DeletedUsersData = new List<IUserIdentity>();
            AddedUnits = new List<IUnit>();
            DeletedUnitsData = new List<IUnitIdentity>();
        }

        public byte[] MacAddress_n { get; set; }
        public string AesCode { get; set; }
        public byte[] AesCode_n { get; set; }
        public Guid DataSetId { get; set; }
        public HW.Data.UnitType Type { get; set; }
        public string Name { get; set; }
        public byte[] SerialNumber { get; set; }
        public bool TimerAdjustment { get; set; }
        public bool CalendarAdjustment { get; set; }
        public bool BlockCodeChangeEnabled { get; set; }
        public bool CurrentPcDate { get; set; }
        public bool DaylightSavingTimeAdjustment { get; set; }
        public int Priority { get; set; }
        public int DoorMode { get; set; }
        public long HotelLockCounter { get; set; }
        public bool EnableEnergySavingMode { get; set; }
        public bool EnableKeypadForIndoorApplication { get; set; }
        public int SafeLockDelayTime { get; set; }
        public bool CycleTime_UseRandomFunction { get; set; }
        public int CycleTime_ValueStd { get; set; }
        public int CycleTime_ValueMin { get; set; }
        public int CycleTime_ValueSec { get; set; }
        public bool ProgrammCardsAlways { get; set; }
        public ITimer PermanentTimer { get; set; }
        /// <summary>
        /// Each `Changed` flag starts false and is set only by callers, never derived from the
        /// timer values.
        /// </summary>
        public bool PermanentTimerChanged { get; set; }
        public ITimer ALROLIOControlTimer { get; set; }
        public bool ALROLIOControlTimerChanged { get; set; }
        public IOffsetTimer OffsetTimer { get; set; }
        public bool OffsetTimerChanged { get; set; }

        /// <summary>
        /// Private setters fix which list instance each property holds after construction, though
        /// the list contents stay mutable.
        /// </summary>
        public IList<Tuple<IUser, UserToLockRelationTypes>> Users { get; private set; }
        public IList<Tuple<IUser, UserToLockRelationTypes>> AddedUsers { get; private set; }
        public IList<IUserIdentity> DeletedUsersData { get; private set; }
        public IList<IUnit> Units { get; private set; }
        public IList<IUnit> AddedUnits { get; private set; }
        public IList<IUnitIdentity> DeletedUnitsData { get; private set; }
        /// <summary>
        /// Not taken from `lockData`; it stays false unless a caller sets it.
        /// </summary>
        public bool ProgramUnitsOnly { get; set; }
        /// <summary>
        /// Starts at 0 here and is not copied from `lockData`; callers must set it before it is
        /// used.
        /// </summary>
        public byte DeltaProgrammingCounter { get; set; }
    }
}
