/*
 * Describes the schedule data sent with a lock: weekday flags, dated intervals, timers that group
 * intervals, an offset shift and vacation periods. ICommonProgrammingData holds user, permanent
 * and control schedules, each as loose intervals plus timers, and two vacation lists. The delta
 * form adds one Changed flag per list.
 */
using System;
using System.Collections.Generic;

namespace ALROLIO.HW.Interfaces
{
    public interface IDaysRange
    {
        bool Monday { get; }
        bool Tuesday { get; }
        bool Wednesday { get; }
        bool Thursday { get; }
        bool Friday { get; }
        bool Saturday { get; }
        bool Sunday { get; }
    }

    /// <summary>
    /// Each interval pairs a start and end DateTime with the weekdays on which it applies.
    /// </summary>
    public interface IInterval
    {
        int IntervalIndex { get; }
        DateTime StartDateTime { get; }
        DateTime EndDateTime { get; }
        IDaysRange DaysRange { get; }
    }

    public interface ITimer
    {
        IList<IInterval> Intervals { get; }
    }

    public interface IOffsetTimer
    {
        bool IsBegin { get; }
        DateTime ShiftDateTime { get; }
        TimeSpan Shift { get; }
    }

    public interface IVacation
    {
        DateTime DateStart { get; }
        DateTime DateEnd { get; }
    }

    public interface ICommonProgrammingData
    {
        IList<IInterval> UserIntervals { get; }

        IList<ITimer> UserTimers { get; }

        IList<IInterval> PermanentIntervals { get; }

        IList<ITimer> PermanentTimers { get; }

        IList<IInterval> ControlIntervals { get; }

        IList<ITimer> ControlTimers { get; }

        IList<IVacation> PermanentVacations { get; }

        IList<IVacation> OneTimeVacations { get; }
    }

    /// <summary>
    /// Because it extends ICommonProgrammingData, a delta can be passed wherever full programming
    /// data is expected, such as the programmingData parameter of ProgramLockDelta.
    /// </summary>
    public interface ICommonProgrammingDataDelta : ICommonProgrammingData
    {
        bool UserIntervalsChanged { get; }

        bool UserTimersChanged { get; }

        bool PermanentIntervalsChanged { get; }

        bool PermanentTimersChanged { get; }

        bool ControlIntervalsChanged { get; }

        bool ControlTimersChanged { get; }

        bool PermanentVacationsChanged { get; }

        bool OneTimeVacationsChanged { get; }

    }
}
