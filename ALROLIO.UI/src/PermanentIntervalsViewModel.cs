/*
 * Points the shared intervals screen at the permanent intervals: the list comes from the service's
 * permanent collection and new rows from its permanent-interval factory.
 */
using System.Collections.ObjectModel;
using ALROLIO.Dal.Entities;

namespace ALROLIO.UI
{
    /// <summary>
    /// Controls permanent intervals displayed in view.
    /// </summary>
    public class PermanentIntervalsViewModel : IntervalsViewModel
    {
        protected override ObservableCollection<Interval> GetIntervals()
        {
            return TimerDataService.PermanentIntervals;
        }

        protected override Interval CreateEmptyInterval()
        {
            return TimerDataService.CreatePermanentInterval();
        }
    }
}
