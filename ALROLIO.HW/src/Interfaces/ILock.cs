/*
 * Declares the read-only views of locks, their units, users and guest cards that programming and
 * export consume. ILock carries a lock's settings, its three timers, its units and its users, and
 * pairs each user with a UserToLockRelationTypes value. ILockDelta extends it with added users and
 * units, identity-only records for removed ones, flags for which timers changed and a byte
 * counter. IGuestCard ties a time-of-day window and a date period to a set of locks.
 */
using System;
using System.Collections.Generic;
using ALROLIO.HW.Data;

namespace ALROLIO.HW.Interfaces
{
    public enum UserToLockRelationType
    {
        Code = 0,
        OneFinger = 1,
        TwoFingers = 2,
        CodeAndTwoFingers = 3,
        CodeAndOneFinger = 4,
    };

    /// <summary>
    /// Minimal unit record used for ILockDelta.DeletedUnitsData, holding just the serial number.
    /// </summary>
    public interface IUnitIdentity
    {
        byte[] SerialNumber { get; }
    }

    public interface IUnit
    {
        int Id { get; }

        UnitType Type { get; }

        String Name { get; }

        byte[] SerialNumber { get; }

        byte[] MacAddress { get; }

        byte[] AesCode { get; }

        /// <summary>
        /// The only settable member of IUnit, so a consumer can change this flag on a unit it is
        /// given.
        /// </summary>
        bool ProgKeypadLanguage { get; set; }
    }

    /// <summary>
    /// Minimal user record used for ILockDelta.DeletedUsersData: id, nickname, both slot numbers
    /// and the relation types.
    /// </summary>
    public interface IUserIdentity
    {
        int UserId { get; }

        string NickName { get; }

        int SlotNr1 { get; }

        int SlotNr2 { get; }

        UserToLockRelationTypes RelationTypes { get; }
    }

    public interface IUser
    {
        int UserId { get; }

        string NickName { get; }

        string FirstName { get; set; }

        string LastName { get; set; }

        int Right { get; }

        string OpeningCode { get; }

        ITimer Timer { get; }

        int TransponderType { get; }

        IList<byte> TransponderSerialNumber { get; }

        IList<byte> TransponderCode { get; }

        IList<byte> EKeySerialNumber { get; }

        IList<byte> EKeyCode { get; }

        IList<byte> RemoteKeySerialNumber { get; }

        IList<byte> RemoteKeyCode { get; }

        IList<byte> SmartDeviceSerialNumber { get; }

        IList<byte> SmartDeviceCode { get; }

        /// <summary>
        /// Members ending in 1 and 2 describe two fingerprint enrolments, each with a premium flag,
        /// biocode, slot, finger type and hand.
        /// </summary>
        bool? IsFsPremium1 { get; }

        bool? IsFsPremium2 { get; }

        IList<byte> Biocode1 { get; }

        IList<byte> Biocode2 { get; }

        int SlotNr1 { get; }

        int SlotNr2 { get; }

        int FingerType1 { get; }

        int FingerType2 { get; }

        bool RightHand1 { get; }

        bool RightHand2 { get; }
    }

    public interface ILock
    {
        Guid DataSetId { get; }

        UnitType Type { get; }

        /// <summary>
        /// The AES code is exposed twice, as a string here and as a byte array in AesCode_n.
        /// </summary>
        string AesCode { get; }

        byte[] AesCode_n { get; }

        String Name { get; }

        byte[] SerialNumber { get; }

        byte[] MacAddress_n { get; }

        bool TimerAdjustment { get; }

        bool CalendarAdjustment { get; }

        bool BlockCodeChangeEnabled { get; }

        bool CurrentPcDate { get; }

        bool DaylightSavingTimeAdjustment { get; }

        int Priority { get; }

        int DoorMode { get; }

        long HotelLockCounter { get; }

        bool EnableEnergySavingMode { get; }

        bool EnableKeypadForIndoorApplication { get; }

        int SafeLockDelayTime { get; }

        bool CycleTime_UseRandomFunction { get; }

        int CycleTime_ValueStd { get; }

        int CycleTime_ValueMin { get; }

        int CycleTime_ValueSec { get; }

        bool ProgrammCardsAlways { get; }

        ITimer PermanentTimer { get; }

        ITimer ALROLIOControlTimer { get; }

        IOffsetTimer OffsetTimer { get; }

        IList<Tuple<IUser, UserToLockRelationTypes>> Users { get; }

        IList<IUnit> Units { get; }
    }

    public interface ILockDelta : ILock
    {
        IList<Tuple<IUser, UserToLockRelationTypes>> AddedUsers { get; }

        IList<IUserIdentity> DeletedUsersData { get; }

        IList<IUnit> AddedUnits { get; }

        IList<IUnitIdentity> DeletedUnitsData { get; }

        bool ProgramUnitsOnly { get; }

        bool PermanentTimerChanged { get; }

        bool ALROLIOControlTimerChanged { get; }

        bool OffsetTimerChanged { get; }
        
        /// <summary>
        /// Held in a byte, so the counter spans 0 to 255.
        /// </summary>
        byte DeltaProgrammingCounter { get; }
    }

    public interface IGuestCard
    {
        int VisitorsGroupNumber { get; }

        int OperatingMode { get; }

        /// <summary>
        /// Access time is a time-of-day range, while the access period is a date range.
        /// </summary>
        TimeSpan AccessTime_Start { get; }

        TimeSpan AccessTime_End { get; }

        DateTime AccessPeriod_Start { get; }

        DateTime AccessPeriod_End { get; }

        IList<ILock> Locks { get; }
    }
}
