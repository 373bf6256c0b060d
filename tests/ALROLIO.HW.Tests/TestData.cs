/*
 * Simple settable implementations of the hardware layer's input interfaces (user, common
 * programming data, day range, interval, lock, guest card) and a progress sink, so tests can build
 * programming input by hand. Byte-list properties start as empty arrays and collections as empty
 * lists, so a test sets only what it exercises and code reading the rest finds no null. TestLock
 * comes with a fixed key, name, serial number and MAC address, plus a new DataSetId for each
 * instance. TestProgress keeps only the last overall status it is given and ignores every other
 * callback.
 */
using System;
using System.Collections.Generic;
using ALROLIO.HW;
using ALROLIO.HW.Data;
using ALROLIO.HW.Interfaces;

namespace ALROLIO.HW.Tests
{
    // Plain data objects in the shape the business layer hands to the hardware layer.
    internal class TestUser : IUser
    {
        public int UserId { get; set; }
        public string NickName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public int Right { get; set; }
        public string OpeningCode { get; set; }
        public ITimer Timer { get; set; }
        public int TransponderType { get; set; }
        /// <summary>
        /// Each instance gets its own zero-length array, which reads as an empty IList&lt;byte&gt;;
        /// an array is fixed-size, so Add on this default throws NotSupportedException and a test
        /// must assign a new array or list instead.
        /// </summary>
        public IList<byte> TransponderSerialNumber { get; set; } = new byte[0];
        public IList<byte> TransponderCode { get; set; } = new byte[0];
        public IList<byte> EKeySerialNumber { get; set; } = new byte[0];
        public IList<byte> EKeyCode { get; set; } = new byte[0];
        public IList<byte> RemoteKeySerialNumber { get; set; } = new byte[0];
        public IList<byte> RemoteKeyCode { get; set; } = new byte[0];
        public IList<byte> SmartDeviceSerialNumber { get; set; } = new byte[0];
        public IList<byte> SmartDeviceCode { get; set; } = new byte[0];
        /// <summary>
        /// Null is the default here, distinct from an explicit false.
        /// </summary>
        public bool? IsFsPremium1 { get; set; }
        public bool? IsFsPremium2 { get; set; }
        public IList<byte> Biocode1 { get; set; } = new byte[0];
        public IList<byte> Biocode2 { get; set; } = new byte[0];
        public int SlotNr1 { get; set; }
        public int SlotNr2 { get; set; }
        public int FingerType1 { get; set; }
        public int FingerType2 { get; set; }
        public bool RightHand1 { get; set; }
        public bool RightHand2 { get; set; }
    }

    /// <summary>
    /// Each list is created per instance, so two TestCommonData objects never share a collection.
    /// </summary>
    internal class TestCommonData : ICommonProgrammingData
    {
        public IList<IInterval> UserIntervals { get; set; } = new List<IInterval>();
        public IList<ITimer> UserTimers { get; set; } = new List<ITimer>();
        public IList<IInterval> PermanentIntervals { get; set; } = new List<IInterval>();
        public IList<ITimer> PermanentTimers { get; set; } = new List<ITimer>();
        public IList<IInterval> ControlIntervals { get; set; } = new List<IInterval>();
        public IList<ITimer> ControlTimers { get; set; } = new List<ITimer>();
        public IList<IVacation> PermanentVacations { get; set; } = new List<IVacation>();
        public IList<IVacation> OneTimeVacations { get; set; } = new List<IVacation>();
    }

    internal class TestDays : IDaysRange
    {
        public bool Monday { get; set; }
        public bool Tuesday { get; set; }
        public bool Wednesday { get; set; }
        public bool Thursday { get; set; }
        public bool Friday { get; set; }
        public bool Saturday { get; set; }
        public bool Sunday { get; set; }
    }

    internal class TestInterval : IInterval
    {
        public int IntervalIndex { get; set; }
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public IDaysRange DaysRange { get; set; }
    }

    internal class TestLock : ILockDelta
    {
        /// <summary>
        /// Guid.NewGuid runs per construction, so each TestLock gets its own id unless a test
        /// assigns one.
        /// </summary>
        public Guid DataSetId { get; set; } = Guid.NewGuid();
        public UnitType Type { get; set; } = UnitType.Executive;
        public string AesCode { get; set; } = "000102030405060708090A0B0C0D0E0F";
        /// <summary>
        /// Property initializers run per construction, so each lock holds its own 16-byte array and
        /// a test can change it without touching other locks.
        /// </summary>
        public byte[] AesCode_n { get; set; } = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 };
        public string Name { get; set; } = "Door1";
        public byte[] SerialNumber { get; set; } = { 0x10, 0x2D, 0x00, 0x05 };
        public byte[] MacAddress_n { get; set; } = { 0xA0, 0xA1, 0xA2, 0xA3, 0xA4, 0xA5 };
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
        public ITimer ALROLIOControlTimer { get; set; }
        public IOffsetTimer OffsetTimer { get; set; }
        /// <summary>
        /// Each entry pairs a user with its relation type on this lock; the Added and Deleted lists
        /// next to it start empty as well.
        /// </summary>
        public IList<Tuple<IUser, UserToLockRelationTypes>> Users { get; set; } = new List<Tuple<IUser, UserToLockRelationTypes>>();
        public IList<IUnit> Units { get; set; } = new List<IUnit>();
        public IList<Tuple<IUser, UserToLockRelationTypes>> AddedUsers { get; set; } = new List<Tuple<IUser, UserToLockRelationTypes>>();
        public IList<IUserIdentity> DeletedUsersData { get; set; } = new List<IUserIdentity>();
        public IList<IUnit> AddedUnits { get; set; } = new List<IUnit>();
        public IList<IUnitIdentity> DeletedUnitsData { get; set; } = new List<IUnitIdentity>();
        public bool ProgramUnitsOnly { get; set; }
        public bool PermanentTimerChanged { get; set; }
        public bool ALROLIOControlTimerChanged { get; set; }
        public bool OffsetTimerChanged { get; set; }
        public byte DeltaProgrammingCounter { get; set; }
    }

    internal class TestGuestCard : IGuestCard
    {
        /// <summary>
        /// Defaults give visitors group 1 access from 8:00 to 18:00 over a period seven days long.
        /// </summary>
        public int VisitorsGroupNumber { get; set; } = 1;
        public int OperatingMode { get; set; }
        public TimeSpan AccessTime_Start { get; set; } = new TimeSpan(8, 0, 0);
        public TimeSpan AccessTime_End { get; set; } = new TimeSpan(18, 0, 0);
        public DateTime AccessPeriod_Start { get; set; } = new DateTime(2024, 3, 1);
        public DateTime AccessPeriod_End { get; set; } = new DateTime(2024, 3, 8);
        public IList<ILock> Locks { get; set; } = new List<ILock>();
    }

    /// <summary>
    /// Records the status the hardware layer reports, like the business layer's programming items.
    /// </summary>
    internal class TestProgress : IHardwareTransmissionAsyncResult
    {
        /// <summary>
        /// Public field, so tests read the status directly after a transmission; it holds the
        /// enum's default until SetTramsmissionStatus is called.
        /// </summary>
        public LockItemTransmissionStatus Status;

        public void TransmitDataPortion(HardwareTransmitAsyncResultDataPortion dataPortion) { }
        /// <summary>
        /// Overwrites on each call, so only the last status is kept.
        /// </summary>
        public void SetTramsmissionStatus(LockItemTransmissionStatus status) => Status = status;
        public void SetTramsmissionMessage(string message) { }
        public void SetTramsmissionUnitStatus(int relatedUnitId, LockItemTransmissionStatus status) { }
        public void SetTramsmissionUnitMessage(int relatedUnitId, string message) { }
        public void OnUnitTransmissionStarted(int relatedUnitId) { }
        /// <summary>
        /// Always false and ThrowIfCancelled does nothing, so a transmission is never stopped early
        /// by this sink.
        /// </summary>
        public bool IsTransmissionCancelled => false;
        public void ThrowIfCancelled() { }
    }
}
