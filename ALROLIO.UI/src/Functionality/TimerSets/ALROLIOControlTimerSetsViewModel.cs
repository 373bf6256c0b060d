/*
 * Supplies the ALROLIOControl-specific pieces that TimerSetsViewModel asks for. It hands over the
 * timer and interval collections held by TimerDataService, a factory for new timers, the
 * available-timers count from VersionStrategy and the timer type tag. The interval collection is
 * the same one that ALROLIOControlIntervalsViewModel returns, so edits made in either view show up
 * in the other.
 */
using Unity;

using ALROLIO.Dal.Entities;
using System.Collections.ObjectModel;

namespace ALROLIO.UI.Functionality.TimerSets
{
    /// <summary>
    /// Timer sets view for the ALROLIOControl timer type. Timers, intervals and new timers come
    /// from TimerDataService.
    /// </summary>
    public class ALROLIOControlTimerSetsViewModel : TimerSetsViewModel
    {
        protected override ObservableCollection<Timer> GetTimers()
        {
            return TimerDataService.ALROLIOControlTimers;
        }

        protected override ObservableCollection<Interval> GetIntervals()
        {
            return TimerDataService.ALROLIOControlIntervals;
        }

        protected override Timer CreateEmptyTimer()
        {
            return TimerDataService.CreateALROLIOControlTimer();
        }

        protected override int AvailableTimersCount
        {
            get
            {
                // The value comes from the version strategy, so the count can differ between
                // application versions.
                return VersionStrategy.AvailableALROLIOControlTimersCount;
            }
        }

        protected override IntervalTimerType TimerType
        {
            get
            {
                return IntervalTimerType.ALROLIOControl;
            }
        }
    }
}
