/*
 * Base view model for an intervals screen: subclasses choose which interval collection is shown
 * and how a new interval is made, while this class wires add, remove and save commands around
 * them. FunctionalityStarted must run before the commands are used, since it loads Intervals and
 * the days ranges from the injected timer data service. Add and remove edit that collection
 * directly, while save hands the work to the service, which also decides when saving is allowed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Unity;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal.Entities;
using ALROLIO.UI.Common;

namespace ALROLIO.UI
{
    /// <summary>
    /// Base view model for Intervals functionality.
    /// </summary>
    public abstract class IntervalsViewModel : FunctionalityViewModel
    {
        private ICommand _addIntervalCommand;
        private ICommand _removeIntervalCommand;
        private ICommand _saveIntervalsCommand;

        /// <summary>
        /// Unity fills this by property injection, so it is unset until the container builds the
        /// object.
        /// </summary>
        [Dependency]
        public ITimerDataService TimerDataService { get; set; }

        protected abstract ObservableCollection<Interval> GetIntervals();

        protected abstract Interval CreateEmptyInterval();

        public override void FunctionalityStarted()
        {
            // The setters raise no change notice, so both properties are announced explicitly
            // after loading.
            Intervals = GetIntervals();
            IntervalDaysRanges = TimerDataService.IntervalWeekRanges;
            RaisePropertyChanged("Intervals");
            RaisePropertyChanged("IntervalDaysRanges");
        }

        public ObservableCollection<Interval> Intervals { get; private set; }

        public IList<IntervalDaysRange> IntervalDaysRanges { get; private set; }

        public Interval SelectedInterval { get; set; }

        public ICommand AddIntervalCommand
        {
            get
            {
                // Each command is created on first read and reused afterwards.
                if (_addIntervalCommand == null)
                {
                    _addIntervalCommand = new DelegateCommand(AddIntervalExecute);
                }
                return _addIntervalCommand;
            }
        }

        public ICommand RemoveIntervalCommand
        {
            get
            {
                if (_removeIntervalCommand == null)
                {
                    // Remove is enabled only while an interval is selected.
                    _removeIntervalCommand = new DelegateCommand(RemoveIntervalExecute, RemoveIntervalCanExecute);
                }
                return _removeIntervalCommand;
            }
        }

        public override ICommand SaveCommand
        {
            get
            {
                if (_saveIntervalsCommand == null)
                {
                    _saveIntervalsCommand = new DelegateCommand(
                        SaveIntervalsExecute,
                        () => TimerDataService.IntervalsHaveChanges);
                }
                return _saveIntervalsCommand;
            }
        }
        
        private void AddIntervalExecute()
        {
            Intervals.Add(CreateEmptyInterval());
        }

        private void RemoveIntervalExecute()
        {
            Intervals.Remove(SelectedInterval);
        }

        private bool RemoveIntervalCanExecute()
        {
            return SelectedInterval != null;
        }

        private void SaveIntervalsExecute()
        {
            TimerDataService.SaveChanges();
        }
    }
}
