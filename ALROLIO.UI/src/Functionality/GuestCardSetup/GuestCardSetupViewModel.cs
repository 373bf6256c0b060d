using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Unity;
using ALROLIO.Common;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.GuestCardSetup
{
    /// <summary>
    /// Guest card setup: the guests' daily access time and the operating mode, which the settings
    /// hold and new visitors groups take over, and the offset timers the locks can use.
    /// </summary>
    public class GuestCardSetupViewModel : FunctionalityViewModel
    {
        private ObservableCollection<OffsetTimer> _offsetTimers;
        private OffsetTimer _selectedOffsetTimer;

        private ICommand _addOffsetTimerCommand;
        private ICommand _removeOffsetTimerCommand;
        private ICommand _saveCommand;

        [Dependency]
        public ISettingsService SettingsService { get; set; }

        [Dependency]
        public ITimerDataService TimerDataService { get; set; }

        public TimeSpan StartGuestTime
        {
            get { return SettingsService.StartGuestTime; }
            set
            {
                SettingsService.StartGuestTime = value;
                RaisePropertyChanged("StartGuestTime");
            }
        }

        public TimeSpan EndGuestTime
        {
            get { return SettingsService.EndGuestTime; }
            set
            {
                SettingsService.EndGuestTime = value;
                RaisePropertyChanged("EndGuestTime");
            }
        }

        public OperationMode OperationMode
        {
            get { return SettingsService.OperationMode; }
            set
            {
                SettingsService.OperationMode = value;
                RaisePropertyChanged("OperationMode");
            }
        }

        /// <summary>
        /// Caption and value of each operating mode, for the mode selector.
        /// </summary>
        public IList<Tuple<string, OperationMode>> OperationModes { get; } = new[]
        {
            Tuple.Create(GuestCardSetupViewStrings.OperatingModeObject, OperationMode.Object),
            Tuple.Create(GuestCardSetupViewStrings.OperatingModeHotel, OperationMode.Hotel)
        };

        /// <summary>
        /// Caption and IsBegin value of each offset timer entry: at the start or at the end of the
        /// cycle. Static, so the grid column's editor settings can take it through x:Static.
        /// </summary>
        public static IList<Tuple<string, bool>> OffsetTimerEntries { get; } = new[]
        {
            Tuple.Create(GuestCardSetupViewStrings.OffsetTimersEntryStart, true),
            Tuple.Create(GuestCardSetupViewStrings.OffsetTimersEntryEnd, false)
        };

        public ObservableCollection<OffsetTimer> OffsetTimers
        {
            get { return _offsetTimers; }
            private set { SetProperty(ref _offsetTimers, value, "OffsetTimers"); }
        }

        public OffsetTimer SelectedOffsetTimer
        {
            get { return _selectedOffsetTimer; }
            set { SetProperty(ref _selectedOffsetTimer, value, "SelectedOffsetTimer"); }
        }

        /// <summary>
        /// The offset timers are read once: each read of TimerDataService.OffsetTimers loads them
        /// again.
        /// </summary>
        public override void FunctionalityStarted()
        {
            base.FunctionalityStarted();
            OffsetTimers = TimerDataService.OffsetTimers;
        }

        public override Control RegisterButtonsControl()
        {
            return new GuestCardSetupViewButtonsControl();
        }

        public ICommand AddOffsetTimerCommand
        {
            get { return _addOffsetTimerCommand ?? (_addOffsetTimerCommand = new DelegateCommand(AddOffsetTimerExecute)); }
        }

        public ICommand RemoveOffsetTimerCommand
        {
            // Removal is only enabled while a row is selected.
            get { return _removeOffsetTimerCommand ?? (_removeOffsetTimerCommand = new DelegateCommand(RemoveOffsetTimerExecute, () => SelectedOffsetTimer != null)); }
        }

        public override ICommand SaveCommand
        {
            // Enabled while the settings or the offset timers have unsaved changes.
            get { return _saveCommand ?? (_saveCommand = new DelegateCommand(SaveExecute, () => SettingsService.SettingsHaveChanges || TimerDataService.OffsetTimersHaveChanges)); }
        }

        private void AddOffsetTimerExecute()
        {
            var timer = TimerDataService.CreateOffsetTimer();
            // The name is built from the default name and the names of the timers already listed.
            timer.Name = EntityNameGenerator.GenerateNumericName(
                OffsetTimers.Select(t => t.Name),
                GuestCardSetupViewStrings.OffsetTimerDefaultName);
            // Adding to the service adds to the collection the grid shows.
            TimerDataService.AddOffsetTimer(timer);
            SelectedOffsetTimer = timer;
        }

        private void RemoveOffsetTimerExecute()
        {
            // The service detaches the timer from every lock that uses it.
            TimerDataService.RemoveOffsetTimer(SelectedOffsetTimer);
            SelectedOffsetTimer = null;
        }

        /// <summary>
        /// The timer service's save also recalculates the programming demand of the locks that use
        /// a changed offset timer.
        /// </summary>
        private void SaveExecute()
        {
            TimerDataService.SaveChanges();
            SettingsService.SaveChanges();
        }
    }
}
