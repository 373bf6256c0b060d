using Unity;
using CommonServiceLocator;

using ALROLIO.Dal.Entities;
using System.Collections.ObjectModel;

namespace ALROLIO.UI.Functionality.Intervals
{
    /// <summary>
    /// Intervals view over the same ALROLIOControlIntervals collection that the ALROLIOControl
    /// timer sets view uses.
    /// </summary>
    public class ALROLIOControlIntervalsViewModel : IntervalsViewModel
    {
        protected override ObservableCollection<Interval> GetIntervals()
        {
            return TimerDataService.ALROLIOControlIntervals;
        }

        protected override Interval CreateEmptyInterval()
        {
            return TimerDataService.CreateALROLIOControlInterval();
        }
    }
}
