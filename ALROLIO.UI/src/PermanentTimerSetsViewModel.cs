/*
 * Fills in the TimerSetsViewModel hooks for permanent timers. Timers and intervals come from the
 * service's permanent collections and new timers from its permanent factory. The available timer
 * count comes from VersionStrategy's permanent count, and the reported type is Permanent.
 */
using System.Collections.ObjectModel;
using ALROLIO.Dal.Entities;

namespace ALROLIO.UI
{
    /// <summary>
    /// Controls permanent timers displayed in view.
    /// </summary>
    public class PermanentTimerSetsViewModel : TimerSetsViewModel
    {
        protected override ObservableCollection<Timer> GetTimers()
        {
            return TimerDataService.PermanentTimers;
        }

        protected override ObservableCollection<Interval> GetIntervals()
        {
            return TimerDataService.PermanentIntervals;
        }

        protected override Timer CreateEmptyTimer()
        {
            return TimerDataService.CreatePermanentTimer();
        }

        protected override int AvailableTimersCount
        {
            get { return VersionStrategy.AvailablePermanentTimersCount; }
        }

        protected override IntervalTimerType TimerType
        {
            get { return IntervalTimerType.Permanent; }
        }
    }
}
