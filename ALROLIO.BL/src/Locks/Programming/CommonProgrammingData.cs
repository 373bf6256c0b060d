/*
 * Loads the shared schedule data (intervals, timers and vacations) from the database context into
 * in-memory lists. The lists are grouped by interval/timer type or by vacation kind, and each list
 * is sorted by `Order`. `CreateFromDb` is the entry point. Interval entities go through
 * `InitializeIntervals`, which wraps each one in an `HWInterval` that carries its zero-based
 * position in its ordered group. Timers and vacations are kept as the entity objects, typed
 * through their interfaces. The `Changed` flags are plain settable properties, and `CreateFromDb`
 * leaves them all false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALROLIO.Dal;
using ALROLIO.Dal.Entities;
using ALROLIO.HW.Interfaces;
using IInterval = ALROLIO.HW.Interfaces.IInterval;
using ITimer = ALROLIO.HW.Interfaces.ITimer;

namespace ALROLIO.BL.Locks.Programming
{
    class CommonProgrammingData : ICommonProgrammingDataDelta
    {
        public IList<IInterval> UserIntervals { get; set; }
        public IList<ITimer> UserTimers { get; set; }
        public IList<IInterval> PermanentIntervals { get; set; }
        public IList<ITimer> PermanentTimers { get; set; }
        public IList<IInterval> ControlIntervals { get; set; }
        public IList<ITimer> ControlTimers { get; set; }
        public IList<IVacation> PermanentVacations { get; set; }
        public IList<IVacation> OneTimeVacations { get; set; }

        public bool UserIntervalsChanged { get; set; }
        public bool UserTimersChanged { get; set; }
        public bool PermanentIntervalsChanged { get; set; }
        public bool PermanentTimersChanged { get; set; }
        public bool ControlIntervalsChanged { get; set; }
        public bool ControlTimersChanged { get; set; }
        public bool PermanentVacationsChanged { get; set; }
        public bool OneTimeVacationsChanged { get; set; }

        public static CommonProgrammingData CreateFromDb(AlrolioContext context)
        {
            CommonProgrammingData result = new CommonProgrammingData();
            // Each type gets its own index sequence from `InitializeIntervals`: three User
            // intervals get indices 0, 1 and 2, and the first Permanent interval starts again at
            // 0.
            result.UserIntervals = InitializeIntervals(context.Intervals.Where(i => i.IntervalType_DB == (int) IntervalTimerType.User).OrderBy(e => e.Order));
            result.UserTimers = context.Timers.Where(t => t.TimerType_DB == (int) IntervalTimerType.User).OrderBy(e => e.Order).ToList<ITimer>();
            result.PermanentIntervals = InitializeIntervals(context.Intervals.Where(i => i.IntervalType_DB == (int) IntervalTimerType.Permanent).OrderBy(e => e.Order));
            result.PermanentTimers = context.Timers.Where(t => t.TimerType_DB == (int)IntervalTimerType.Permanent).OrderBy(e => e.Order).ToList<ITimer>();
            result.ControlIntervals = InitializeIntervals(context.Intervals.Where(i => i.IntervalType_DB == (int) IntervalTimerType.ALROLIOControl).OrderBy(e => e.Order));
            result.ControlTimers = context.Timers.Where(t => t.TimerType_DB == (int)IntervalTimerType.ALROLIOControl).OrderBy(e => e.Order).ToList<ITimer>();
            // Vacations are split by `IsPermanent` alone, so every vacation row lands in exactly
            // one of the two lists.
            result.PermanentVacations = context.Vacations.Where(v => v.IsPermanent).OrderBy(e => e.Order).ToList<IVacation>();
            result.OneTimeVacations = context.Vacations.Where(v => !v.IsPermanent).OrderBy(e => e.Order).ToList<IVacation>();

            return result;
        }

        static IList<IInterval> InitializeIntervals(IEnumerable<Interval> intervals)
        {
            // The query is materialized once so that `Count` and indexing in the loop work on one
            // fixed result, not a re-run query.
            List<Interval> list = intervals.ToList();

            List<IInterval> result = new List<IInterval>();
            for (int i = 0; i < list.Count; i++)
            {
                // The index is the position in the `Order`-sorted list, not the `Order` value
                // itself: `Order` values 5, 9 and 12 become indices 0, 1 and 2.
                result.Add(new HWInterval(list[i]) { IntervalIndex = i });
            }

            return result;
        }
    }

    /// <summary>
    /// Holds an interval's start, end and days range together with `IntervalIndex`, so the index
    /// can be attached without changing the entity.
    /// </summary>
    class HWInterval : IInterval
    {
        public HWInterval(Interval baseInterval)
        {
            this.StartDateTime = baseInterval.StartDateTime;
            this.EndDateTime = baseInterval.EndDateTime;
            // `DaysRange` is read through the `IInterval` interface of the entity, not through a
            // member of `Interval` itself.
            this.DaysRange = ((IInterval) baseInterval).DaysRange;
        }

        public int IntervalIndex { get; set; }
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public IDaysRange DaysRange { get; set; }
    }
}
