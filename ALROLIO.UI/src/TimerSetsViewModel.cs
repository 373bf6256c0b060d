/*
 * Base view model for a timer-sets screen whose subclasses supply the timers, intervals, empty
 * timer, timer limit and timer type. FunctionalityStarted loads the collections and builds the
 * interval-to-timer relation list, which OnViewReady binds to the TimerSetsView. The add, remove
 * and rename commands then update the data service, the relation list and the view together.
 * SaveCommand is enabled only while the data service reports changes, and a save over the timer
 * limit leaves a flag that makes the next FunctionalityClosing refuse once. Import, export and CSV
 * print appear as view actions when the version strategy allows them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ALROLIO.Common;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization.LocalizationFiles.Common;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common;
using ALROLIO.UI.Functionality.TimerSets;
using ALROLIO.Versioning;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Unity;
using ALROLIO.Common.Modules.Common;

namespace ALROLIO.UI
{
    public abstract class TimerSetsViewModel : FunctionalityViewModel
    {
        private ObservableCollection<Timer> _timers;

        private ObservableCollection<Interval> _intervals;

        private ICommand _saveTimersCommand;

        private ICommand _addTimerCommand;

        private ICommand _removeTimerCommand;

        private ICommand _renameTimerCommand;

        private ICommand _exportTimersCommand;

        private ICommand _importTimersCommand;

        private ICommand _csvPrintTimersCommand;

        /// <summary>
        /// Timer and Interval relation list created on FunctionalityStarted() and bound to the view.
        /// </summary>
        private IntervalToTimerRelationList _intervalsRelationList;

        /// <summary>
        /// One-shot result of the last save check, read and reset to true by FunctionalityClosing;
        /// NavigationService calls that right after a Yes-save to decide whether the view may
        /// close.
        /// </summary>
        private bool _validationOnClosingSuccessful;

        private Timer _selectedTimer;

        public TimerSetsViewModel()
        {
        }

        /// <summary>
        /// Unity property injection fills these when NavigationService resolves the view model from
        /// its child container.
        /// </summary>
        [Dependency]
        public IUserDataService UserDataService { get; set; }

        [Dependency]
        public ITimerDataService TimerDataService { get; set; }

        [Dependency]
        public ILocksDataService LocksDataService { get; set; }

        [Dependency]
        public IVersionStrategy VersionStrategy { get; set; }

        [Dependency]
        public IUINotificationsService UINotificationsService { get; set; }

        public Timer SelectedTimer
        {
            get
            {
                return _selectedTimer;
            }
            set
            {
                this.SetProperty(ref _selectedTimer, value, nameof(SelectedTimer));
            }
        }

        /// <summary>
        /// The button is shown when import/export or CSV print is available, which is exactly when
        /// ViewActionsButtonItems returns a non-empty list.
        /// </summary>
        public override bool IsViewActionsButtonVisible => VersionStrategy.IsImportExportAvailable || VersionStrategy.IsCsvPrintAvailable;

        public override IList<ViewActionItem> ViewActionsButtonItems
        {
            get
            {
                var result = new List<ViewActionItem>();
                if (VersionStrategy.IsImportExportAvailable)
                {
                    result.AddRange(new[]
                    {
                        new ViewActionItem
                        {
                            Caption = TimerSetsViewStrings.ImportCaption,
                            Command = ImportTimersCommand
                        },
                        new ViewActionItem
                        {
                            Caption = TimerSetsViewStrings.ExportCaption,
                            Command = ExportTimersCommand
                        }
                    });
                }

                if (VersionStrategy.IsCsvPrintAvailable)
                {
                    // The separator always precedes the print item; SetViewActionsButtonItems
                    // drops it when nothing comes before it, so with only CSV print the menu holds
                    // just the print item.
                    result.Add(new ViewActionItem
                    {
                        IsSeparator = true
                    });
                    result.Add(new ViewActionItem
                    {
                        Caption = TimerSetsViewStrings.CsvPrintMenuItemCaption,
                        Command = CsvPrintTimersCommand
                    });
                }

                // The list is built anew on each read, so the version strategy is consulted every
                // time it is requested.
                return result.ToArray();
            }
        }

        public int MaxEditableGuestTimerIntervals => VersionStrategy.GuestTimerPeriodsCount;

        public IList<IntervalDaysRange> IntervalDaysRanges { get; private set; }

        public override ICommand SaveCommand
        {
            get
            {
                // Created once and cached, so ViewHandler subscribes to and later unsubscribes
                // from the same instance. CanExecute is true while intervals or timers have
                // unsaved changes, which drives the asterisk caption and the save prompt on close.
                if (_saveTimersCommand != null)
                {
                    return _saveTimersCommand;
                }
                _saveTimersCommand = new DelegateCommand(SaveTimersExecute, () => TimerDataService.IntervalsHaveChanges || TimerDataService.TimersHaveChanges);
                return _saveTimersCommand;
            }
        }

        #region Timers list command

        public ICommand AddTimerCommand
        {
            get
            {
                if (_addTimerCommand != null)
                {
                    return _addTimerCommand;
                }
                _addTimerCommand = new DelegateCommand(AddTimerExecute, AddTimerCanExecute);
                return _addTimerCommand;
            }
        }

        public ICommand RemoveTimerCommand
        {
            get
            {
                if (_removeTimerCommand != null)
                {
                    return _removeTimerCommand;
                }
                _removeTimerCommand = new DelegateCommand(RemoveTimerExecute, RemoveTimerCanExecute);
                return _removeTimerCommand;
            }
        }

        public ICommand RenameTimerCommand
        {
            get
            {
                if (_renameTimerCommand != null)
                {
                    return _renameTimerCommand;
                }
                _renameTimerCommand = new DelegateCommand(RenameTimerExecute, RenameTimerCanExecute);
                return _renameTimerCommand;
            }
        }

        public ICommand ExportTimersCommand
        {
            get
            {
                if (_exportTimersCommand != null)
                {
                    return _exportTimersCommand;
                }
                // Export writes the current _timers to the chosen file; a cancelled dialog writes
                // nothing.
                _exportTimersCommand = new DelegateCommand(() =>
                {
                    var dlg = new SaveFileDialog
                    {
                        FileName = TimerSetsViewStrings.DefaultCsvExportName,
                        DefaultExt = ".csv",
                        Filter = UiCommon.CsvExportFilter
                    };

                    if (dlg.ShowDialog() == true)
                    {
                        TimerDataService.ExportTimers2Csv(dlg.FileName, _timers);
                    }
                });
                return _exportTimersCommand;
            }
        }

        public ICommand ImportTimersCommand
        {
            get
            {
                if (_importTimersCommand != null)
                {
                    return _importTimersCommand;
                }
                _importTimersCommand = new DelegateCommand(() =>
                {
                    var dlg = new OpenFileDialog
                    {
                        DefaultExt = ".csv",
                        Filter = UiCommon.CsvImportFilter
                    };

                    if (dlg.ShowDialog() == true)
                    {
                        try
                        {
                            List<CsvImportError> errorsLog;
                            // Example: 3 timers before the import and 7 after it reports 4
                            // imported entries.
                            var timersCountBefore = _timers.Count;

                            using (CursorOverrider.Wait())
                            {
                                TimerDataService.ImportTimersFromCsv(dlg.FileName, TimerType, out errorsLog);
                                // The old relation list reloads its timers, then a fresh list is
                                // built over the same _intervals and _timers and rebound to the
                                // view, all under the wait cursor.
                                _intervalsRelationList.ReloadAllTimers();
                                _intervalsRelationList = new IntervalToTimerRelationList(_intervals, _timers, VersionStrategy);
                                View<TimerSetsView>().BindData(_intervalsRelationList);
                            }

                            ActivateDialogViewModel<ImportReportDialogViewModel<TimerSetsViewModel>>(vm =>
                            {
                                vm.ImportedEntriesCount = _timers.Count - timersCountBefore;
                                vm.Errors = errorsLog;
                            });
                        }
                        catch (Exception)
                        {
                            // Any exception from the import, reload or rebinding ends in a generic
                            // error message and skips the report dialog.
                            UINotificationsService.ShowError(TimerSetsViewStrings.ErrImportTimersData);
                        }
                    }
                });
                return _importTimersCommand;
            }
        }

        public ICommand CsvPrintTimersCommand
        {
            get
            {
                if (_csvPrintTimersCommand != null)
                {
                    return _csvPrintTimersCommand;
                }
                _csvPrintTimersCommand = new DelegateCommand(CsvPrintTimersExecute);
                return _csvPrintTimersCommand;
            }
        }

        #endregion

        #region Abstract and virtual methods

        /// <summary>
        /// Subclasses supply these members; the collections are first read in FunctionalityStarted,
        /// and AvailableTimersCount caps both adding and saving timers.
        /// </summary>
        protected abstract ObservableCollection<Timer> GetTimers();

        protected abstract ObservableCollection<Interval> GetIntervals();

        protected abstract Timer CreateEmptyTimer();

        protected abstract int AvailableTimersCount
        {
            get;
        }

        /// <summary>
        /// Its only use here is as the type argument of ImportTimersFromCsv.
        /// </summary>
        protected abstract IntervalTimerType TimerType
        {
            get;
        }

        #endregion

        #region FunctionalityViewModel implementation

        /// <summary>
        /// The collections are fetched once per start and kept for every command;
        /// IntervalDaysRanges must be set before FormatInterval runs.
        /// </summary>
        public override void FunctionalityStarted()
        {
            IntervalDaysRanges = TimerDataService.IntervalWeekRanges;
            _timers = GetTimers();
            _intervals = GetIntervals();
            _intervalsRelationList = new IntervalToTimerRelationList(_intervals, _timers, VersionStrategy);
            // A fresh start clears any refusal left from an earlier save.
            _validationOnClosingSuccessful = true;
        }

        public override bool FunctionalityClosing()
        {
            // Returns the flag and resets it, so a refusal caused by an over-limit save blocks
            // only the close attempt that follows it.
            var result = _validationOnClosingSuccessful;
            _validationOnClosingSuccessful = true;
            return result;
        }

        /// <summary>
        /// A new buttons control on every call; NavigationService sets its DataContext to this view
        /// model.
        /// </summary>
        public override Control RegisterButtonsControl()
        {
            return new TimerSetsButtonsControl();
        }

        public override void OnViewReady()
        {
            base.OnViewReady();
            // Requires FunctionalityStarted to have built _intervalsRelationList first.
            View<TimerSetsView>().BindData(_intervalsRelationList);
        }

        #endregion

        #region Command handlers

        /// <summary>
        /// Invoked by save new or modified timers and intervals to appropriate repository
        /// Execution forbidden when NO new or modified timers nor intervals available.
        /// </summary>
        private void SaveTimersExecute()
        {
            // Example: with AvailableTimersCount 10, eleven timers in the relation list shows an
            // error naming 10 and saves nothing, while exactly ten saves.
            if (_intervalsRelationList.TimersCount > AvailableTimersCount)
            {
                UINotificationsService.ShowError(string.Format(TimerSetsViewStrings.TimersCountError, AvailableTimersCount));
                // Clearing the flag makes FunctionalityClosing refuse, so a Yes-save on close that
                // fails here keeps the view open.
                _validationOnClosingSuccessful = false;
                return;
            }
            _validationOnClosingSuccessful = true;
            TimerDataService.SaveChanges();
        }

        /// <summary>
        /// Invoked by add new timer command
        /// Execution forbidden when added timers count is equal or greater than maximum available timers for application version 
        /// </summary>
        private void AddTimerExecute()
        {
            var newTimer = CreateEmptyTimer();
            // The name is generated against the names of all current timers with the localized
            // prefix.
            newTimer.Name = EntityNameGenerator.GenerateNumericName(
                from t in _timers select t.Name,
                TimerSetsViewStrings.GeneratedTimerNamePrefix);

            // The timer is added to both the data service and the relation list before it is
            // selected in the view.
            TimerDataService.AddTimer(newTimer);
            _intervalsRelationList.AddTimer(newTimer);
            SelectedTimer = newTimer;
            View<TimerSetsView>().SelectTimer(SelectedTimer);
        }

        /// <summary>
        /// Determines if adding timer can be executed
        /// </summary>
        private bool AddTimerCanExecute()
        {
            // Strictly less than, so with a limit of 10 adding stops once there are 10 timers.
            return _intervalsRelationList.TimersCount < AvailableTimersCount;
        }

        private void RemoveTimerExecute()
        {
            // Removal needs a confirmation that names the selected timer; declining changes
            // nothing.
            if (!UINotificationsService.RequireConfirmation(string.Format(TimerSetsViewStrings.TimerDeleteConfirmationMessage, SelectedTimer.Name)))
            {
                return;
            }

            // The next selection is taken before removal, while the timer can still be located in
            // _timers.
            var newSelection = _timers.GetItemAfterThis(SelectedTimer);
            TimerDataService.RemoveTimer(SelectedTimer);
            _intervalsRelationList.RemoveTimer(SelectedTimer);
            // The new selection is whatever GetItemAfterThis returned; when it is null,
            // RemoveTimerCanExecute blocks further removals.
            SelectedTimer = newSelection;
            View<TimerSetsView>().SelectTimer(SelectedTimer);
        }

        /// <summary>
        /// Checks if the command can execute
        /// </summary>
        private bool RemoveTimerCanExecute()
        {
            return SelectedTimer != null;
        }

        private void RenameTimerExecute()
        {
            // The dialog opens with the current name, checks each entry through the timer's Name
            // validation, and renames the timer and its view column only on accepted text.
            var nameEditor = new QueryTextDialog(
                TimerSetsViewStrings.EnterTimerNameCaption,
                SelectedTimer.Name)
            {
                ValidateAction = name => SelectedTimer.Validate(nameof(Timer.Name), name),
                OnTextEnteredAction = name =>
                {
                    SelectedTimer.Name = name;
                    View<TimerSetsView>().RenameTimerColumn(SelectedTimer);
                }
            };
            nameEditor.ShowDialog();
        }

        private bool RenameTimerCanExecute()
        {
            return SelectedTimer != null;
        }

        private void CsvPrintTimersExecute()
        {
            // The helper runs the file dialog and the messages; the lambda receives the chosen
            // file and prints from _timers and _intervals, formatting intervals with
            // FormatInterval.
            CsvPrintHelper.ExecuteFileDialog(
                TimerSetsViewStrings.CsvPrintDataFileName,
                TimerSetsViewStrings.CsvPrintSuccessMessage,
                UINotificationsService,
                file => new CsvTimersPrinter
                {
                    Timers = _timers,
                    Intervals = _intervals,
                    FormatInterval = FormatInterval,
                    MaxEditableGuestTimerIntervals = MaxEditableGuestTimerIntervals
                }.PrintToFile(file));
        }
        #endregion

        public string FormatInterval(Interval interval )
        {
            // Single requires exactly one day range whose Id matches the interval's; none or
            // several throws.
            var range = IntervalDaysRanges.Single(r => r.Id == interval.IntervalDaysRangeId);
            // Each time keeps the first five characters of its string form, giving the range short
            // name, a comma, then start - end.
            return $"{range.ShortName}, {interval.StartTime.ToString().Substring(0, 5)} - {interval.EndTime.ToString().Substring(0, 5)}";
        }
    }
}
