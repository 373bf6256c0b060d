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
        public IList<byte> TransponderSerialNumber { get; set; } = new byte[0];
        public IList<byte> TransponderCode { get; set; } = new byte[0];
        public IList<byte> EKeySerialNumber { get; set; } = new byte[0];
        public IList<byte> EKeyCode { get; set; } = new byte[0];
        public IList<byte> RemoteKeySerialNumber { get; set; } = new byte[0];
        public IList<byte> RemoteKeyCode { get; set; } = new byte[0];
        public IList<byte> SmartDeviceSerialNumber { get; set; } = new byte[0];
        public IList<byte> SmartDeviceCode { get; set; } = new byte[0];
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

    internal class TestUnit : IUnit
    {
        public int Id { get; set; }
        public UnitType Type { get; set; }
        public string Name { get; set; }
        public byte[] SerialNumber { get; set; }
        public byte[] MacAddress { get; set; }
        public byte[] AesCode { get; set; }
        public bool ProgKeypadLanguage { get; set; }
    }

    internal class TestInterval : IInterval, IDaysRange
    {
        public int IntervalIndex { get; set; }
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public IDaysRange DaysRange => this;
        public bool Monday { get; set; }
        public bool Tuesday { get; set; }
        public bool Wednesday { get; set; }
        public bool Thursday { get; set; }
        public bool Friday { get; set; }
        public bool Saturday { get; set; }
        public bool Sunday { get; set; }
    }

    internal class TestTimer : ITimer
    {
        public IList<IInterval> Intervals { get; set; } = new List<IInterval>();
    }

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

    internal class TestLock : ILockDelta
    {
        public Guid DataSetId { get; set; } = Guid.NewGuid();
        public UnitType Type { get; set; } = UnitType.Executive;
        public string AesCode { get; set; } = "000102030405060708090A0B0C0D0E0F";
        public byte[] AesCode_n { get; set; } = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 };
        public string Name { get; set; } = "Door1";
        // A secuENTRY serial number (49 users).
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
        public ITimer PermanentTimer { get; set; } = new TestTimer();
        public ITimer ALROLIOControlTimer { get; set; } = new TestTimer();
        public IOffsetTimer OffsetTimer { get; set; }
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

    internal class TestLevel : ILevel
    {
        public int Number { get; set; }
        public int RealRoomsCount { get; set; }
        public IList<IRoom> Rooms { get; } = new List<IRoom>();
    }

    internal class TestRoom : IRoom
    {
        public int Number { get; set; }
        public string HotelKey { get; set; }
        public string LockName { get; set; }
        public byte[] LockSerialNumber { get; set; }
        public byte[] LockMacAddress { get; set; }
        public ILevel Level { get; set; }
    }

    /// <summary>
    /// Records what the hardware layer reports, like the business layer's programming items.
    /// </summary>
    internal class TestProgress : IHardwareTransmissionAsyncResult, IHardwareVerificationAsyncResult
    {
        public LockItemTransmissionStatus Status;
        public readonly Dictionary<int, LockItemTransmissionStatus> UnitStatus = new Dictionary<int, LockItemTransmissionStatus>();
        public readonly List<HardwareTransmitAsyncResultDataPortion> Portions = new List<HardwareTransmitAsyncResultDataPortion>();

        public void TransmitDataPortion(HardwareTransmitAsyncResultDataPortion dataPortion) => Portions.Add(dataPortion);
        public void SetTramsmissionStatus(LockItemTransmissionStatus status) => Status = status;
        public void SetTramsmissionMessage(string message) { }
        public void SetTramsmissionUnitStatus(int relatedUnitId, LockItemTransmissionStatus status) => UnitStatus[relatedUnitId] = status;
        public void SetTramsmissionUnitMessage(int relatedUnitId, string message) { }
        public void OnUnitTransmissionStarted(int relatedUnitId) { }
        public bool IsTransmissionCancelled => false;
        public void ThrowIfCancelled() { }
        public void SetVerificationStatus(LockItemVerificationStatus status) { }
        public void SetVerificationMessage(string message) { }
        public void SetVerificationUnitStatus(int relatedUnitId, LockItemVerificationStatus status) { }
        public void SetVerificationUnitMessage(int relatedUnitId, string message) { }
    }
}
