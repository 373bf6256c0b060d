/*
 * Declares timer, interval and offset-timer data: timers and intervals each split into user,
 * permanent and ALROLIOControl collections with matching create methods, while offset timers form
 * one list. Three flags track changes to timers, intervals and offset timers separately before
 * SaveChanges.
 */
using ALROLIO.Dal.Common;
using ALROLIO.Dal.Entities;
using System.Collections.Generic;
using System.Collections.ObjectModel;
namespace ALROLIO.Common.Modules.BlServices
{
    public interface ITimerDataService
    {
        bool IntervalsHaveChanges { get; }
        bool TimersHaveChanges { get; }
        bool OffsetTimersHaveChanges { get; }

        ObservableCollection<Timer> UserTimers { get; }
        ObservableCollection<Timer> PermanentTimers { get; }
        ObservableCollection<Timer> ALROLIOControlTimers { get; }

        void AddTimer(Timer timer);
        void RemoveTimer(Timer timer);

        ObservableCollection<Interval> UserIntervals { get; }
        ObservableCollection<Interval> PermanentIntervals { get; }
        ObservableCollection<Interval> ALROLIOControlIntervals { get; }

        ObservableCollection<OffsetTimer> OffsetTimers { get; }

        void AddOffsetTimer(OffsetTimer timer);
        void RemoveOffsetTimer(OffsetTimer timer);

        IList<IntervalDaysRange> IntervalWeekRanges { get; }

        Timer CreateUserTimer();
        Timer CreatePermanentTimer();
        Timer CreateALROLIOControlTimer();
        OffsetTimer CreateOffsetTimer();
        
        Interval CreateUserInterval();
        Interval CreatePermanentInterval();
        Interval CreateALROLIOControlInterval();

        /// <summary>
        /// IntervalTimerType selects which category GetDetachedTimers and ImportTimersFromCsv work
        /// on.
        /// </summary>
        IList<Timer> GetDetachedTimers(IntervalTimerType type);

        void SaveChanges();

        void ExportTimers2Csv(string fileName, IEnumerable<Timer> timers);
        /// <summary>
        /// The bool result is paired with an errorLog list of CsvImportError entries, which as an
        /// out parameter is assigned on every return.
        /// </summary>
        bool ImportTimersFromCsv(string filename, IntervalTimerType timerType,  out List<ALROLIO.Common.Modules.Common.CsvImportError> errorLog);
    }
}
