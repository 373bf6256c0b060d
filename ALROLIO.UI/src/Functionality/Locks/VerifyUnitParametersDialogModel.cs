/*
 * View model of a dialog that searches for a unit by serial number and records the outcome in
 * TransmissionAction.VerifyResult. Initializing the view starts the search on a thread-pool task,
 * and the unit service reports progress through ProgressDisplayingCallback, which drives the
 * progress properties bound by the view. The _inProgress marker and the _cancelProcessing token
 * are shared by the worker and the UI thread: closing the dialog during a search asks for
 * confirmation, then cancels the token, whose registered callback tells the service to stop. OK is
 * enabled only after a successful verification, and command state is refreshed on the UI thread
 * when the search ends.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Unity;
using ALROLIO.Common;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Locks
{
    class VerifyUnitParametersDialogModel : DialogViewModelCommon<VerifyUnitParametersDialog>
    {
        /// <summary>
        /// Step count and position of the progress bar, written by ProgressDisplayingCallback.
        /// </summary>
        private int _searchProgress_ExpectedStepsCount;
        private int _searchProgress_CurrentStep;
        private DelegateCommand<object> _okCommand;
        private DelegateCommand<object> _cancelCommand;
        /// <summary>
        /// Created once in InitializeCommands and handed to Dispatcher.Invoke when command state
        /// must be refreshed from another thread.
        /// </summary>
        private Action _callRaiseCommandCanExecute;

        /// <summary>
        /// Filled by Unity property injection, so it is null until the container builds the
        /// instance up.
        /// </summary>
        [Dependency]
        public IUINotificationsService UINotifications { get; set; }

        [Dependency]
        public IUnitsInteractionService UnitsInteractionService { get; set; }

        /// <summary>
        /// One-shot for the dialog's lifetime: once cancelled, a CancellationTokenSource cannot be
        /// reset.
        /// </summary>
        readonly System.Threading.CancellationTokenSource _cancelProcessing = new System.Threading.CancellationTokenSource();
        /// <summary>
        /// Set while StartSearch runs on the worker thread; OnCancel reads it on the UI thread to
        /// decide whether closing needs confirmation.
        /// </summary>
        readonly ThreadSafeMarker _inProgress = new ThreadSafeMarker();
        string _message = string.Empty;
        string _searchProgress_CurrentStepCaption = string.Empty;
        
        public VerifyUnitParametersDialogModel()
        {
            this.InitializeCommands();
        }

        protected override void OnInitView(VerifyUnitParametersDialog view)
        {
            // TransmissionAction must be set before the view is initialized; StartSearch and CanOk
            // both read it.
            if (this.TransmissionAction == null) throw new InvalidOperationException();
            // Cancelling the token runs this callback, so cancellation reaches the unit service
            // even though StartSearch itself never checks the token.
            _cancelProcessing.Token.Register(() => CancelSearch());
            StartSearchAsynch();
        }

        private void StartSearchAsynch()
        {
            // The token only keeps the task from starting if cancellation came first; a running
            // search is stopped through the registered callback.
            System.Threading.Tasks.Task.Factory.StartNew(
                () => StartSearch(),
                _cancelProcessing.Token
                );                
        }

        private void CancelSearch()
        {
            UnitsInteractionService.CancelCurrentOperation();
        }

        private void StartSearch()
        {
            _inProgress.Set();
            try
            {
                this.Message = string.Format(
                    Localization.LocalizationFiles.UI.LocksViewStrings.CheckUnitParametersDialog_UnitIsBeingSearchedMessage,
                    SerialNumberFormatter.ToString(this.UnitSerialNumber, @"."));

                // Blocks until the service finds the unit or gives up; null means not found,
                // otherwise Item1 is the channel id and Item2 the unit type.
                var data = this.UnitsInteractionService.GetChannelForUnit(
                    this.TransmissionAction.AdministrationCode,
                    this.TransmissionAction.DatabaseIdentifier,
                    this.TransmissionAction.Adapter,
                    this.UnitName,
                    this.UnitSerialString,
                    this.UnitSerialNumber,
                    ProgressDisplayingCallback);

                if (data == null)
                {
                    this.Message = string.Format(
                        Localization.LocalizationFiles.UI.LocksViewStrings.CheckUnitParametersDialog_UnitIsNotFoundMessage,
                        SerialNumberFormatter.ToString(this.UnitSerialNumber, @"."));

                    // A failed search also clears ChannelId and UnitType, so the result holds no
                    // channel or type left from before.
                    this.TransmissionAction.VerifyResult.VerificationResult = false;
                    this.TransmissionAction.VerifyResult.ChannelId = null;
                    this.TransmissionAction.VerifyResult.UnitType = null;
                }
                else
                {
                    this.Message = string.Format(
                        Localization.LocalizationFiles.UI.LocksViewStrings.CheckUnitParametersDialog_UnitIsFoundMessage,
                        SerialNumberFormatter.ToString(this.UnitSerialNumber, @"."),
                        data.Item1);

                    this.TransmissionAction.VerifyResult.VerificationResult = true;
                    this.TransmissionAction.VerifyResult.ChannelId = data.Item1;
                    this.TransmissionAction.VerifyResult.UnitType = data.Item2;
                }
            }
            catch (BlException blex)
            {
                // Business-layer errors are shown to the user; the result fields are left
                // unchanged.
                this.UINotifications.ShowError(blex.Message);
            }
            finally
            {
                // Reset in finally so OnCancel stops asking for confirmation even after an
                // exception.
                _inProgress.Reset();
            }
            // Runs on the worker thread, so the helper marshals to the UI thread; OK becomes
            // available once VerificationResult is true.
            RaiseCommandCanExecuteChanged();
        }


        #region Параметры

        public ILockEntity Lock
        {
            get;
            set;
        }

        public ALROLIOUnitType UnitType
        {
            get;
            set;
        }

        public byte[] UnitSerialNumber
        {
            get;
            set;
        }

        public String UnitSerialString
        {
            get;
            set;
        }

        public String UnitName
        {
            get;
            set;
        }

        public UnitDataTransmissionAction TransmissionAction
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Cancel runs the callback registered in OnInitView synchronously on this thread, so
        /// CancelCurrentOperation has been called before it returns and the token's wait handle is
        /// already signalled, so WaitAny does not block; the method returns true in every case.
        /// </summary>
        bool CancelProcessing()
        {
            _cancelProcessing.Cancel();
            System.Threading.WaitHandle.WaitAny(new[] { _cancelProcessing.Token.WaitHandle });

            return true;
        }

        #region SearchProgressDisplaying

        /// <summary>
        /// Called by the unit service during GetChannelForUnit; null arguments are ignored and an
        /// unknown stage throws NotSupportedException.
        /// </summary>
        private void ProgressDisplayingCallback(UnitsInteractionProgressNotifyArg arg)
        {
            if (arg == null) return;

            switch (arg.Stage)
            {
                case ProgressNotifyStages.Initialization:
                    // ChannelData holds the channel count here, and one extra step is reserved for
                    // completion. For example, 4 channels give 5 steps: the channels advance the
                    // bar to 4, and Finalization sets it to 5.
                    this.SearchProgress_ExpectedStepsCount = arg.ChannelData != null
                        ? Convert.ToInt32(arg.ChannelData) + 1
                        : 0;
                    this.SearchProgress_CurrentStep = 0;
                    break;
                case ProgressNotifyStages.NextStep:
                    ++this.SearchProgress_CurrentStep;
                    // Each channel advances the bar by one and shows its ChannelData as the
                    // caption, or "-" when there is none.
                    this.SearchProgress_CurrentStepCaption = arg.ChannelData != null
                        ? Convert.ToString(arg.ChannelData)
                        : @"-";
                    break;
                case ProgressNotifyStages.Finalization:
                    // Fills the bar whatever number of NextStep calls came before.
                    this.SearchProgress_CurrentStep = this.SearchProgress_ExpectedStepsCount;
                    this.SearchProgress_CurrentStepCaption = Localization.LocalizationFiles.UI.LocksViewStrings.
                        SearchUnitDialog_SearchCompltedStatusCaption;
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// This and the progress setters below raise PropertyChanged on every set, even when the
        /// value is unchanged.
        /// </summary>
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                RaisePropertyChanged("Message");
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

        #endregion

        #region Команды

        /// <summary>
        /// Runs from the constructor, so the commands exist before any parameter property is
        /// assigned.
        /// </summary>
        private void InitializeCommands()
        {
            _callRaiseCommandCanExecute = () => this.RaiseCommandCanExecuteInternal();
            _okCommand = new DelegateCommand<object>(OnOk, CanOk);
            _cancelCommand = new DelegateCommand<object>(OnCancel, CanCancel);
        }

        /// <summary>
        /// Callable from the search task: on the UI thread it runs directly, otherwise
        /// Dispatcher.Invoke blocks the caller until the UI thread has run it.
        /// </summary>
        private void RaiseCommandCanExecuteChanged()
        {
            if (Application.Current.CheckAccess())
            {
                this.RaiseCommandCanExecuteInternal();
            }
            else
            {
                Application.Current.Dispatcher.Invoke(_callRaiseCommandCanExecute);
            }
        }

        /// <summary>
        /// Raises both the global CommandManager requery and each DelegateCommand's own
        /// CanExecuteChanged.
        /// </summary>
        private void RaiseCommandCanExecuteInternal()
        {
            CommandManager.InvalidateRequerySuggested();
            _okCommand.RaiseCanExecuteChanged();
            _cancelCommand.RaiseCanExecuteChanged();
        }
        
        #region ОК

        public ICommand OkActionCommand
        {
            get { return this._okCommand; }
        }

        private void OnOk(object arg)
        {
            // The true result is what makes OnCancel ignore the close that follows.
            this.View.DialogResult = true;
            this.View.Close();
        }

        private bool CanOk(object arg)
        {
            // Reads TransmissionAction, so that property must be set before the command is
            // queried; false until a search has succeeded.
            return this.TransmissionAction.VerifyResult.VerificationResult;
        }

        #endregion

        #region Отмена

        public ICommand CancelActionCommand
        {
            get { return this._cancelCommand; }
        }

        private void OnCancel(object arg)
        {
            // A close that follows a successful OK is left alone.
            if (this.View.DialogResult == true)
            {
                return;
            }

            var cancelArg = arg as System.ComponentModel.CancelEventArgs;
            // Without CancelEventArgs there is no close to veto, so the result is set and the
            // window closed here; with it, the window is already closing and only DialogResult or
            // Cancel is set below.
            if (cancelArg == null)
            {
                this.View.DialogResult = false;
                this.View.Close();
                return;
            }

            // No search running: let the close proceed without asking.
            if (!_inProgress.IsSet())
            {
                this.View.DialogResult = false;
                return;
            }

            // User declined: veto the close and let the search continue.
            if (!this.UINotifications.RequireConfirmation(Localization.LocalizationFiles.UI.LocksViewStrings.SearchUnitDialog_CancelSearchConfirmation))
            {
                cancelArg.Cancel = true;
                return;
            }

            if (CancelProcessing())
            {
                // Records that the search was aborted, separately from VerificationResult.
                this.TransmissionAction.Cancelled = true;
                this.View.DialogResult = false;
                return;
            }

            cancelArg.Cancel = true;
        }

        /// <summary>
        /// Cancel stays enabled at all times, also during a search.
        /// </summary>
        private bool CanCancel(object arg)
        {
            return true;
        }

        #endregion

        #endregion
    }
}
