/*
 * Creates, lists, adds, removes and saves timers, intervals and offset timers on one shared
 * AlrolioContext, split by type: user, permanent and ALROLIO control. Each collection property
 * loads the rows of one type into the context and then returns the context's Local collection.
 * That collection is shared by all types, so after several properties have been read it holds
 * every loaded type. Additions and removals act on Local collections and reach the database only
 * through SaveChanges, which first recalculates lock programming demand and, when the version
 * strategy allows it, delta changes. CSV import and export are handed to a new TimerExpImp on each
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using Unity;
using ALROLIO.Common.Application;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.Modules.Common;
using ALROLIO.Dal.Entities;
using ALROLIO.Versioning;
using ALROLIO.Dal;
using ALROLIO.Dal.Validation;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.BL.Common;

namespace ALROLIO.BL.Timers
{
    /// <summary>
    /// Сервис работы (CRUD) с интервалами, таймерами и временными смещениями двери
    /// </summary>
    /// <remarks>
    /// Внутри &lt;see cref="AlrolioContext"/> не обказно использовать локальные коллекции для 
    /// всех сущностей, т.к. при сохранении данная методика работает "в обратную сторону" 
    /// (локальные коллекции, которые не были инициализированы просто не сохраняются)
    /// </remarks>
    internal class TimerDataService : ITimerDataService
    {
        /// <summary>
        /// The one context on which every member of this service works. The constructor registers
        /// the timer validators on it.
        /// </summary>
        private readonly AlrolioContext _context;
        private readonly IEntityFactory _entityFactory;
        private readonly BLCoreFunctionsService _coreFunctions;
        /// <summary>
        /// сервис дельта-программирования
        /// </summary>
        private readonly IDeltaProgrammingService _deltaProgService;
        private readonly IVersionStrategy _versionStrategy;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="entityFactory"></param>
        /// <param name="coreFunctions"></param>
        /// <param name="deltaProgService">сервис дельта-программирования</param>
        /// <param name="versionStrategy">версионная стратегия</param>
        public TimerDataService([Dependency] AlrolioContext context, [Dependency] IEntityFactory entityFactory, [Dependency] BLCoreFunctionsService coreFunctions,
            [Dependency] IDeltaProgrammingService deltaProgService, [Dependency] IVersionStrategy versionStrategy)
        {
            _entityFactory = entityFactory;
            _context = context;
            _coreFunctions = coreFunctions;
            _deltaProgService = deltaProgService;
            _versionStrategy = versionStrategy;
            // The validators receive the live Local collections, so name checks see unsaved
            // additions and removals as well as the rows already loaded.
            _context.SetEntityValidator(new OffsetTimerValidator(_context.OffsetTimers.Local));
            _context.SetEntityValidator(new TimerValidator(_context.Timers.Local));
        }

        #region ITimerDataService Members

        public bool IntervalsHaveChanges
        {
            get { return _context.HasChanges<Interval>() || _context.HasMultipleRelationChangesAsymmetric<Interval, Timer>(); }
        }

        public bool TimersHaveChanges
        {
            get { return _context.HasChanges<Timer>() || _context.HasMultipleRelationChangesAsymmetric<Timer, Interval>(); }
        }

        public bool OffsetTimersHaveChanges
        {
            // Only changes to OffsetTimer rows count here; unlike timers and intervals, no
            // relation check is added.
            get { return _context.HasChanges<OffsetTimer>(); }
        }

        public ObservableCollection<Timer> UserTimers
        {
            get
            {
                // Load brings only user timers into the context, but Local holds every Timer the
                // context tracks. This includes other types loaded earlier and timers added
                // through AddTimer.
                _context.Timers.Where(t => t.TimerType_DB == (int)IntervalTimerType.User).OrderBy(e => e.Order).Load();
                return _context.Timers.Local;
            }
        }

        public ObservableCollection<Timer> PermanentTimers
        {
            get
            {
                _context.Timers.Where(t => t.TimerType_DB == (int)IntervalTimerType.Permanent).OrderBy(e => e.Order).Load();
                return _context.Timers.Local;
            }
        }

        public ObservableCollection<Timer> ALROLIOControlTimers
        {
            get
            {
                _context.Timers.Where(t => t.TimerType_DB == (int)IntervalTimerType.ALROLIOControl).OrderBy(e => e.Order).Load();
                return _context.Timers.Local;
            }
        }

        public void AddTimer(Timer timer)
        {
            // In Entity Framework, adding to Local attaches the timer as Added, and it is inserted
            // on the next SaveChanges.
            _context.Timers.Local.Add(timer);
        }

        public void RemoveTimer(Timer timer)
        {
            // The timer is first detached from the users or locks that refer to it, chosen by its
            // type. A type outside these three is removed without any detaching.
            if ((timer.TimerType == IntervalTimerType.User))
                _coreFunctions.DetachUserTimerFromUsers(timer);
            else if ((timer.TimerType == IntervalTimerType.Permanent))
                _coreFunctions.DetachPermanentTimerFromLocks(timer);
            else if ((timer.TimerType == IntervalTimerType.ALROLIOControl))
                _coreFunctions.DetachAlrolioTimerFromLocks(timer);
            // Removing from Local marks a tracked timer as Deleted, so the row is deleted on
            // SaveChanges.
            _context.Timers.Local.Remove(timer);
        }

        public IList<Timer> GetDetachedTimers(IntervalTimerType type)
        {
            int typeValue = (int)type;
            // Unlike the properties, this runs a query and returns a new list, so the list does
            // not follow later AddTimer or RemoveTimer calls. The timers in it are still tracked
            // by the context.
            return _context.Timers.Where(t => t.TimerType_DB == typeValue).OrderBy(e => e.Order).ToList();
        }

        public ObservableCollection<Interval> UserIntervals
        {
            get
            {
                _context.Intervals.Where(i => i.IntervalType_DB == (int)IntervalTimerType.User).OrderBy(e => e.Order).Load();
                return _context.Intervals.Local;
            }
        }

        public ObservableCollection<Interval> PermanentIntervals
        {
            get
            {
                _context.Intervals.Where(i => i.IntervalType_DB == (int)IntervalTimerType.Permanent).OrderBy(e => e.Order).Load();
                return _context.Intervals.Local;
            }
        }

        public ObservableCollection<Interval> ALROLIOControlIntervals
        {
            get
            {
                _context.Intervals.Where(i => i.IntervalType_DB == (int)IntervalTimerType.ALROLIOControl).OrderBy(e => e.Order).Load();
                return _context.Intervals.Local;
            }
        }

        public ObservableCollection<OffsetTimer> OffsetTimers
        {
            get
            {
                _context.OffsetTimers.OrderBy(e => e.Order).Load();
                return _context.OffsetTimers.Local;
            }
        }

        public void AddOffsetTimer(OffsetTimer timer)
        {
            _context.OffsetTimers.Local.Add(timer);
        }

        public void RemoveOffsetTimer(OffsetTimer timer)
        {
            // As with RemoveTimer, the locks' links to the offset timer are removed before the
            // timer itself.
            _coreFunctions.DetachOffsetTimerFromLocks(timer);
            _context.OffsetTimers.Local.Remove(timer);
        }

        /// <summary>
        /// Статичный диапазон дней недели
        /// </summary>
        private static IList<IntervalDaysRange> _intervalWeekRanges;
        // создает статичные данные при первом обращении
        private static IList<IntervalDaysRange> IntervalWeekRangesStatic
        {
            get
            {
                // On first read this is filled with a list copied from IntervalDaysRange.Ranges.
                // After that, every instance of the service shares the same list.
                if (_intervalWeekRanges == null)
                {
                    _intervalWeekRanges = new List<IntervalDaysRange>(IntervalDaysRange.Ranges);
                }
                return _intervalWeekRanges;
            }
        }

        public IList<IntervalDaysRange> IntervalWeekRanges
        {
            // Every instance returns the same static list, so a change made through one instance
            // is seen by all.
            get { return IntervalWeekRangesStatic; }
        }

        public Timer CreateUserTimer()
        {
            return CreateTimer(IntervalTimerType.User);
        }

        public Timer CreatePermanentTimer()
        {
            return CreateTimer(IntervalTimerType.Permanent);
        }

        public Timer CreateALROLIOControlTimer()
        {
            return CreateTimer(IntervalTimerType.ALROLIOControl);
        }

        private Timer CreateTimer(IntervalTimerType type)
        {
            // The defaults are an empty name, a non-guest timer, the requested type and an empty
            // interval list, so Intervals is never null on a timer built here.
            return _entityFactory.CreateEntity<Timer>(timer =>
            {
                timer.Name = String.Empty;
                timer.TimerType = type;
                timer.IsGuestTimer = false;
                timer.Intervals = new List<Interval>();
            });
        }

        public OffsetTimer CreateOffsetTimer()
        {
            return _entityFactory.CreateEntity<OffsetTimer>(timer =>
            {
                timer.Name = String.Empty;
                // A new offset timer starts with IsBegin true and no shift.
                timer.IsBegin = true;
                timer.Shift = TimeSpan.Zero;
            });
        }

        public Interval CreateUserInterval()
        {
            return CreateInterval(IntervalTimerType.User);
        }

        public Interval CreatePermanentInterval()
        {
            return CreateInterval(IntervalTimerType.Permanent);
        }

        public Interval CreateALROLIOControlInterval()
        {
            return CreateInterval(IntervalTimerType.ALROLIOControl);
        }

        private Interval CreateInterval(IntervalTimerType type)
        {
            return _entityFactory.CreateEntity<Interval>(interval =>
            {
                interval.IntervalType = type;
                // A new interval starts with range id 0 and zero start and end times, which is the
                // same for all three types.
                interval.IntervalDaysRangeId = 0;
                interval.StartTime = TimeSpan.Zero;
                interval.EndTime = TimeSpan.Zero;
            });
        }

        public void SaveChanges()
        {
            // Lock programming demand is recalculated before anything is saved. Delta changes are
            // updated only when the version strategy reports that delta programming is available,
            // and the context is saved last.
            _coreFunctions.UpdateLocksProgrammingDemand();
            if (_versionStrategy.IsDeltaProgrammingAvailable)
            {
                _deltaProgService.UpdateDeltaChangesAndSave();
            }
            _context.SaveChanges();
        }

        public void ExportTimers2Csv(string fileName, IEnumerable<Timer> timers)
        {
            TimerExpImp imp = new TimerExpImp();
            imp.Save(fileName, timers);
        }

        public bool ImportTimersFromCsv(string filename, IntervalTimerType timerType, out List<CsvImportError> errorLog)
        {
            // The log is always created, even on early failure. The result is false only when a
            // header row is missing or an interval row comes before any timer row. Rejected timers
            // are logged while the result stays true.
            errorLog = new List<CsvImportError>();
            TimerExpImp imp = new TimerExpImp();
            return imp.Load(filename, _context, _entityFactory, timerType, errorLog);
        }

        #endregion
    }
}
