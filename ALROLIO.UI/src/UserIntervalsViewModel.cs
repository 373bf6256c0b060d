/*
 * Points the shared intervals screen at the user intervals: the list comes from the service's user
 * collection and new rows from its user-interval factory.
 */
using System.Collections.ObjectModel;
using ALROLIO.Dal.Entities;

namespace ALROLIO.UI
{
    /// <summary>
    /// Controls user intervals displayed in view.
    /// </summary>
    public class UserIntervalsViewModel : IntervalsViewModel
    {
        protected override ObservableCollection<Interval> GetIntervals()
        {
            return TimerDataService.UserIntervals;
        }

        protected override Interval CreateEmptyInterval()
        {
            return TimerDataService.CreateUserInterval();
        }
    }
}
