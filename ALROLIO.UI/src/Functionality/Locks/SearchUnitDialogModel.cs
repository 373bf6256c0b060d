/*
 * Searches for units of the kind named by TransmissionAction and lets the user pick one. A pool
 * task runs StartSearch, which fills _foundUnits through the unit interaction service and then
 * keeps only the strongest results by RSSI. The service reports progress through
 * ProgressDisplayingCallback, which brackets the grid update and disables the grid while it is
 * filled. _searchIsStarted is set for the whole run and gates the OK and start-search commands. OK
 * appends the selected unit to TransmissionAction.SearchResult. A confirmed cancel cancels a token
 * that also asks the service to stop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Unity;
using ALROLIO.UI.Common;
using ALROLIO.Common;
using ALROLIO.Dal.Entities;
using ALROLIO.Common.ExceptionHandling;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Localization.LocalizationFiles.Common;
using ALROLIO.Localization.LocalizationFiles.UI;


namespace ALROLIO.UI.Functionality.Locks
{
    internal class SearchUnitDialogModel : DialogViewModelCommon<SearchUnitDialog>
    {
        /// <summary>
        /// FilterUnits applies this cap after every run: if 25 units are found, only the 10 with
        /// the highest RSSI remain.
        /// </summary>
        private const int MaxSearchResultNumber = 10;
        #region service propeties and fields

        [Dependency]
        public IUINotificationsService UINotificationService { get; set; }

        [Dependency]
        public IUnitsInteractionService UnitsInteractionService { get; set; }

        /// <summary>
        /// One source serves the dialog's whole lifetime. Once cancelled it stays cancelled, and
        /// the CancelSearch registration made in OnInitView runs at that moment.
        /// </summary>
        private readonly CancellationTokenSource _cancelProcessing = new CancellationTokenSource();

        #endregion

        #region members
        /// <summary>
        /// Shared by the background search, which clears, fills and trims it, and the grid, which
        /// binds to it through Units.
        /// </summary>
        private IList<UnitSearchResultItem> _foundUnits = new List<UnitSearchResultItem>();
        private UnitSearchResultItem _selectedUnit;

        /// <summary>
        /// Set for the duration of StartSearch. While it is set, StartSearchCommand and
        /// OkActionCommand report that they cannot execute.
        /// </summary>
        private readonly ThreadSafeMarker _searchIsStarted = new ThreadSafeMarker();

        /// <summary>
        /// Assigned only through its public property. Finalization copies it into the current step
        /// so the bar shows as complete.
        /// </summary>
        private int _searchProgress_ExpectedStepsCount;
        private int _searchProgress_CurrentStep;
        private string _searchProgress_CurrentStepCaption = String.Empty;

        #endregion

        #region constructors

        public SearchUnitDialogModel()
        {
            InitializeCommands();
        }

        #endregion

        #region DialogViewModelCommon implementation

        /// <summary>
        /// Accepts only the four search kinds, so StartSearch's switch receives a supported kind.
        /// It then wires cancellation and starts the first search as soon as the view is
        /// initialized.
        /// </summary>
        protected override void OnInitView(SearchUnitDialog view)
        {
            if (TransmissionAction == null
                || (TransmissionAction.DataTransmissionKind != UnitDataTransmissionKind.SearchKeyPad
                     && TransmissionAction.DataTransmissionKind != UnitDataTransmissionKind.SearchReadUnit
                     && TransmissionAction.DataTransmissionKind != UnitDataTransmissionKind.SearchFaceUnit
                     && TransmissionAction.DataTransmissionKind != UnitDataTransmissionKind.SearchLocks))
            {
                throw new InvalidOperationException();
            }

            // Registered before the search starts, so cancelling the token also tells the service
            // to stop its running operation.
            _cancelProcessing.Token.Register(CancelSearch);
            StartSearchAsynch();
        }

        #endregion

        #region private helpers

        private void StartSearchAsynch()
        {
            // Only a faulted task reaches the continuation, where each inner exception is passed
            // to HandleProcessingException.
            Task.Factory.StartNew(StartSearch, _cancelProcessing.Token)
                .ContinueWith(t => t.Exception.Handle(HandleProcessingException), TaskContinuationOptions.OnlyOnFaulted);
        }

        private bool HandleProcessingException(Exception e)
        {
            // Returning true marks every inner exception as handled, so Handle does not rethrow.
            // activateView is called before the notification is shown.
            activateView();
            ExceptionHelper.HandleUiNotify(e);
            return true;
        }

        private void CancelSearch()
        {
            UnitsInteractionService.CancelCurrentOperation();
        }

        private void StartSearch()
        {
            // Set before any work begins and reset in the finally block, so the marker covers
            // failed runs too.
            _searchIsStarted.Set();

            try
            {
                // Empties the results of a previous run inside an update batch.
                ClearResults();

                switch (TransmissionAction.DataTransmissionKind)
                {
                    case UnitDataTransmissionKind.SearchKeyPad:
                    case UnitDataTransmissionKind.SearchReadUnit:
                    case UnitDataTransmissionKind.SearchFaceUnit:
                        {
                            // Maps each of the three single-type search kinds to its unit type.
                            // SearchLocks uses SearchExecutiveUnits instead and needs no type.
                            var UnitType = new Dictionary<UnitDataTransmissionKind, ALROLIOUnitType>
                                                {
                                                    {UnitDataTransmissionKind.SearchKeyPad, ALROLIOUnitType.KeyPad},
                                                    {UnitDataTransmissionKind.SearchReadUnit, ALROLIOUnitType.ReadUnit},
                                                    {UnitDataTransmissionKind.SearchFaceUnit, ALROLIOUnitType.FaceRecognition}
                                                }[TransmissionAction.DataTransmissionKind];
                            // _foundUnits is passed by ref, so the service may fill it or replace
                            // the instance. Units returns whatever the field holds afterwards.
                            UnitsInteractionService.SearchUnits(TransmissionAction.AdministrationCode, TransmissionAction.DatabaseIdentifier, TransmissionAction.Adapter, UnitType, ref _foundUnits, ProgressDisplayingCallback);
                            break;
                        }
                    case UnitDataTransmissionKind.SearchLocks:
                        {
                            UnitsInteractionService.SearchExecutiveUnits(TransmissionAction.AdministrationCode, TransmissionAction.DatabaseIdentifier, TransmissionAction.Adapter, ref _foundUnits, ProgressDisplayingCallback);
                            break;
                        }
                    default:
                        // OnInitView admits only the kinds above; this covers a kind set later
                        // through the public TransmissionAction setter.
                        throw new NotSupportedException();
                }
            }
            finally
            {
                // This also runs after a failed search: partial results are trimmed, the marker is
                // cleared and the commands are refreshed so a new search can start.
                FilterUnits();
                _searchIsStarted.Reset();
                activateView();
                RaiseCommandCanExecuteChanged();
            }
        }

        private void ClearResults()
        {
            // The bracket makes the bound grid treat the clear as one batch. EndUpdate also refits
            // the columns.
            View.BeginUpdate();
            _foundUnits.Clear();
            View.EndUpdate();
        }

        /// <returns>true - if cancellation is complete, false - s.o.o</returns>
        private bool RequestProcessingCancel()
        {
            // Cancelling runs the registered CancelSearch, which asks the service to stop the
            // current operation.
            _cancelProcessing.Cancel();
            // A token's wait handle is signalled once Cancel has run, so this wait returns
            // immediately and the method returns true.
            WaitHandle.WaitAny(new WaitHandle[] {_cancelProcessing.Token.WaitHandle});
            return true;
        }

        #endregion

        #region public commands property logic

        /// <summary>
        /// Must be set before the view initializes. It supplies the search kind, the connection
        /// arguments and the SearchResult that OK appends to.
        /// </summary>
        public UnitDataTransmissionAction TransmissionAction { get; set; }

        #endregion

        #region progress notification

        /// <summary>
        /// Receives progress from SearchUnits or SearchExecutiveUnits. A null argument is ignored,
        /// and any stage other than the three listed throws.
        /// </summary>
        private void ProgressDisplayingCallback(UnitsInteractionProgressNotifyArg arg)
        {
            if (arg == null)
            {
                return;
            }

            switch (arg.Stage)
            {
                case ProgressNotifyStages.Initialization:
                    {
                        // Opens a batch that Finalization closes. The grid stays disabled
                        // in between so no row is picked while it is being filled.
                        View.BeginUpdate();
                        SearchProgress_CurrentStep = 0;
                        SearchProgress_CurrentStepCaption = LocksViewStrings.SearchUnitDialog_Searching;

                        // The grid is changed through the view's dispatcher because the search
                        // runs on a pool task.
                        View.Dispatcher.Invoke(() =>
                                                {
                                                    View._unitsGrid.IsEnabled = false;
                                                });

                        break;
                    }
                // Intermediate steps do not change the displayed progress.
                case ProgressNotifyStages.NextStep:
                    break;
                case ProgressNotifyStages.Finalization:
                    {
                        View.EndUpdate();
                        // Moves the bar to the expected total, however many steps were reported.
                        SearchProgress_CurrentStep = SearchProgress_ExpectedStepsCount;
                        SearchProgress_CurrentStepCaption = LocksViewStrings.SearchUnitDialog_SearchCompltedStatusCaption;
                        View.Dispatcher.Invoke(() =>
                        {
                            View._unitsGrid.IsEnabled = true;
                        });

                        break;
                    }
                default:
                    throw new NotSupportedException();
            }

        }

        #endregion

        #region Properties

        /// <summary>
        /// Sorts ascending by RSSI and reverses the order, so the highest RSSI comes first. It then
        /// keeps the first MaxSearchResultNumber. For example, RSSI values -70, -40, -55 come out
        /// as -40, -55, -70.
        /// </summary>
        private void FilterUnits()
        {
            var unitsList =
                _foundUnits.OrderBy(u => u.RSSI).Reverse().
                    Take(MaxSearchResultNumber).ToList();

            // Refills the same list instance instead of assigning a new one, so anything holding
            // the Units reference sees the trimmed contents.
            _foundUnits.Clear();
            unitsList.ForEach(_foundUnits.Add);
        }

        public IList<UnitSearchResultItem> Units
        {
            get { return _foundUnits; }
        }

        public UnitSearchResultItem SelectedUnit
        {
            get { return _selectedUnit; }
            set
            {
                _selectedUnit = value;
                // Also lets the view re-read the selection; CanOk depends on this value.
                RaisePropertyChanged("SelectedUnit");
            }
        }

        public int SearchProgress_ExpectedStepsCount
        {
            get { return _searchProgress_ExpectedStepsCount; }
            set
            {
                _searchProgress_ExpectedStepsCount = value;
                RaisePropertyChanged("SearchProgress_ExpectedStepsCount");
            }
        }

        public int SearchProgress_CurrentStep
        {
            get { return _searchProgress_CurrentStep; }
            set
            {
                _searchProgress_CurrentStep = value;
                RaisePropertyChanged("SearchProgress_CurrentStep");
            }
        }

        public string SearchProgress_CurrentStepCaption
        {
            get { return _searchProgress_CurrentStepCaption; }
            set
            {
                _searchProgress_CurrentStepCaption = value;
                RaisePropertyChanged("SearchProgress_CurrentStepCaption");
            }
        }

        /// <summary>
        /// Passes through the cycle-time ranges defined on SwitchingTimeFunction for binding.
        /// </summary>
        public IEnumerable CycleTime_AllowedStdValues
        {
            get
            {
                return SwitchingTimeFunction.CycleTime_StdRange;
            }
        }

        public IEnumerable CycleTime_AllowedMinValues
        {
            get
            {
                return SwitchingTimeFunction.CycleTime_MinutesRange;
            }
        }

        public IEnumerable CycleTime_AllowedSecValues
        {
            get
            {
                return SwitchingTimeFunction.CycleTime_SecondsRange;
            }
        }

        #endregion


        #region commands

        private void InitializeCommands()
        {
            // This cached delegate is used when the can-execute refresh must be marshalled to the
            // application dispatcher.
            _callRaiseCommandCanExecute = RaiseCommandCanExecuteInternal;

            _okCommand = new DelegateCommand<object>(OnOk, CanOk);
            _cancelCommand = new DelegateCommand<object>(OnCancel, canCancel);
            _startSearchCommand = new DelegateCommand<object>(OnStartSearch, CabStartSearch);
        }


        /// <summary>
        /// Called from the search task's finally block. It refreshes directly on the UI thread, and
        /// otherwise invokes the refresh synchronously on the application dispatcher.
        /// </summary>
        private void RaiseCommandCanExecuteChanged()
        {
            if (Application.Current.CheckAccess())
                RaiseCommandCanExecuteInternal();
            else
                Application.Current.Dispatcher.Invoke(_callRaiseCommandCanExecute);
        }

        private void RaiseCommandCanExecuteInternal()
        {
            CommandManager.InvalidateRequerySuggested();

            _okCommand.RaiseCanExecuteChanged();
            _cancelCommand.RaiseCanExecuteChanged();
        }

        private Action _callRaiseCommandCanExecute;


        #region Start search command

        public ICommand StartSearchCommand { get { return _startSearchCommand; } }
        private DelegateCommand<object> _startSearchCommand;
        private void OnStartSearch(object arg)
        {
            StartSearchAsynch();
        }

        private bool CabStartSearch(object arg)
        {
            // Enabled only while no search is running.
            return !_searchIsStarted.IsSet();
        }
        #endregion

        #region Implementation of OkCommand

        public ICommand OkActionCommand { get { return _okCommand; } }
        private DelegateCommand<object> _okCommand;

        public Func<byte[], ALROLIOUnitType, string> CheckUnitData { get; set; }

        private void OnOk(object arg)
        {
            // A unit of type SafeUnit can be accepted only when the application runs from
            // removable media. Otherwise an error is shown and the dialog stays open.
            if (!DirectoryHelper.IsApplicationOnRemovableMedium && SelectedUnit.UnitType == ALROLIOUnitType.SafeUnit)
            {
                UINotificationService.ShowError(LocksViewStrings.SafeUnitCreationError);
                return;
            }

            // The optional CheckUnitData hook receives the serial number and type. A non-null
            // string is an error message that blocks acceptance, and null means the unit is
            // accepted.
            var str = CheckUnitData != null ? CheckUnitData(SelectedUnit.SerialNumber, SelectedUnit.UnitType): null;
            if (str != null)
            {
                UINotificationService.ShowError(str);
                return;
            }

            TransmissionAction.SearchResult.FoundUnits.Add(SelectedUnit);

            // With DialogResult set to true, OnCancel returns early if it is reached while
            // closing.
            View.DialogResult = true;
            View.Close();
        }

        private bool CanOk(object arg)
        {
            // Requires a finished search and a selected unit that has a serial number, which OnOk
            // passes to CheckUnitData.
            return !_searchIsStarted.IsSet()
                   && SelectedUnit != null
                   && SelectedUnit.SerialNumber != null;
        }

        #endregion

        #region Implementation of CancelCommand

        public ICommand CancelActionCommand { get { return _cancelCommand; } }
        private DelegateCommand<object> _cancelCommand;
        private void OnCancel(object arg)
        {
            // A dialog that was already accepted closes without prompting.
            if (View.DialogResult == true)
                return;

            var cancelEventArgs = arg as System.ComponentModel.CancelEventArgs;
            // A call without CancelEventArgs simply closes the window. With event args, the close
            // is held until the user confirms.
            if (cancelEventArgs == null)
            {
                View.Close();
                return;
            }

            var cancelationConfirmed
                = UINotificationService.RequireConfirmation(LocksViewStrings.SearchUnitDialog_CancelSearchConfirmation);

            if (!cancelationConfirmed)
            {
                // Declining keeps the window open and leaves the search running.
                cancelEventArgs.Cancel = true;
                return;
            }

            // On confirmation, processing is cancelled, the action is marked cancelled and the
            // close goes ahead with DialogResult false.
            if (RequestProcessingCancel())
            {
                TransmissionAction.Cancelled = true;
                View.DialogResult = false;
                return;
            }

            cancelEventArgs.Cancel = true;
        }

        private bool canCancel(object arg)
        {
            return true;
        }

        #endregion

        #endregion


    }
}
