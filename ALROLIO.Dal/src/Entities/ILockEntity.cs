/*
 * Describes a lock: the ITSEUnitBaseEntity identity plus lock settings, timers, counters, and the
 * groups, visitor groups and units linked to it. Of the members declared here, only LockId and
 * SwitchingTimeFunction are get-only, so implementers must supply them.
 */
using System.Collections.Generic;

namespace ALROLIO.Dal.Entities
{
    public interface ILockEntity : ITSEUnitBaseEntity
    {
        int LockId { get; }
        bool IsProgrammingRequired { get; set; }
        bool BlockCodeChangeEnabled { get; set; }
        bool CalendarAdjustment { get; set; }
        bool CurrentPcDate { get; set; }
        bool DaylightSavingTimeAdjustment { get; set; }
        /// <summary>
        /// DoorMode value 0 is Unspecified, meaning no mode has been chosen.
        /// </summary>
        DoorMode DoorModeTyped { get; set; }
        bool EnableEnergySavingMode { get; set; }
        /// <summary>
        /// Groups, Units and VisitorsGroups are settable IList references, so a caller can replace
        /// a whole list, not only edit its items.
        /// </summary>
        IList<Group> Groups { get; set; }
        long HotelLockCounter { get; set; }
        byte[] NetworkAdapterSN { get; set; }
        OffsetTimer OffsetTimer { get; set; }
        /// <summary>
        /// Timer for IntervalTimerType.Permanent; ALROLIOControlTimer below is the ALROLIOControl
        /// counterpart.
        /// </summary>
        Timer PermanentTimer { get; set; }
        int Priority { get; set; }
        /// <summary>
        /// ALROLIOUnitType 0 is UnspecifiedType, the value an unset field holds.
        /// </summary>
        ALROLIOUnitType ProductType { get; set; }
        bool ProgrammCardsAlways { get; set; }
        int SafeLockDelayTime_Min { get; set; }
        SwitchingTimeFunction SwitchingTimeFunction { get; }
        bool TimerAdjustment { get; set; }
        Timer ALROLIOControlTimer { get; set; }
        IList<ALROLIOUnit> Units { get; set; }
        IList<VisitorsGroup> VisitorsGroups { get; set; }
    }
}
