/*
 * Fills in the TimerSetsViewModel hooks for user timers. Timers and intervals come from the
 * service's user collections and new timers from its user factory. The available timer count comes
 * from VersionStrategy's user count, and the reported type is User.
 */
using System.Collections.ObjectModel;
using ALROLIO.Dal.Entities;

namespace ALROLIO.UI
{
    /// <summary>
    /// Controls user timers displayed in view.
    /// </summary>
    public class UserTimerSetsViewModel : TimerSetsViewModel
    {
        protected override ObservableCollection<Timer> GetTimers()
        {
            return TimerDataService.UserTimers;
        }

        protected override ObservableCollection<Interval> GetIntervals()
        {
            return TimerDataService.UserIntervals;
        }

        protected override Timer CreateEmptyTimer()
        {
            return TimerDataService.CreateUserTimer();
        }

        protected override int AvailableTimersCount
        {
            get { return VersionStrategy.AvailableUserTimersCount; }
        }

        protected override IntervalTimerType TimerType
        {
            get { return IntervalTimerType.User; }
        }
    }
}
