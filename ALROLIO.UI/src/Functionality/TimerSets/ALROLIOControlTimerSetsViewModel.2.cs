using ALROLIO.Dal.Entities;
using System.Collections.ObjectModel;
using ALROLIO.Localization.LocalizationFiles.Dal;

namespace ALROLIO.UI.Functionality.TimerSets
{
    /// <summary>
    /// Timer sets screen bound to the ALROLIOControl timers and intervals, with the timer limit
    /// taken from the version strategy.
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
            get { return VersionStrategy.AvailableALROLIOControlTimersCount; }
        }

        protected override IntervalTimerType TimerType
        {
            get { return IntervalTimerType.ALROLIOControl; }
        }
    }
}
