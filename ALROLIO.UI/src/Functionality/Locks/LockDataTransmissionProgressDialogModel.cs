/*
 * Drives a progress dialog that sends data to locks and their related units, or reads their
 * history. When the view is initialised it builds a flat row list in which each lock is followed
 * by its related units, fills the stage captions, and starts StartProcess on a background task.
 * That task runs verification (programming only), an optional timed delay, and then programming or
 * history readout through the interaction service. The value in _currentStage sets the caption,
 * whether OK and Cancel are enabled, and which break method cancellation calls. Progress callbacks
 * from the service update the counters and the selected row. Closing the window while work is
 * running asks for confirmation and cancels through the shared CancellationTokenSource.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Unity;
using ALROLIO.Common;
using ALROLIO.Common.ExceptionHandling;
using ALROLIO.Common.Extensions;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Common.Modules.Common;
using ALROLIO.Dal.Entities;
using ALROLIO.HW;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common.ChangePasswordDialog;
using ALROLIO.Versioning;

namespace ALROLIO.UI.Functionality.Locks
{
    /// <summary>
    /// Dialog view model for the transmission run. TransmissionAction must be set before the view
    /// is initialised, or OnInitView throws InvalidOperationException.
    /// </summary>
    internal class LockDataTransmissionProgressDialogModel : DialogViewModel<LockDataTransmissionProgressDialog, DataTransmissionViewModel>
    {
        /// <summary>
        /// Unity fills these four properties by property injection after construction, so they can
        /// be used in OnInitView and later but not in the constructor.
        /// </summary>
        [Dependency]
        public IUINotificationsService UINotifications { get; set; }

        [Dependency]
        public IUnitsInteractionService InteractionService { get; set; }

        [Dependency]
        public ISettingsService Settings { get; set; }

        [Dependency]
        public IVersionStrategy VersionStrategy { get; set; }

        /// <summary>
        /// In a normal run the stages follow this order: Initialization, then DataVerification
        /// (programming only), then Delay (only when a future time is set), then Transmission, then
        /// Finished. Delay has an empty caption because TimeDelayStatusDisplaying rewrites
        /// CurrentStage on each tick.
        /// </summary>
        private enum ProcessingStage
        {
            Initialization,
            DataVerification,
            Delay,
            Transmission,
            Finished,
            Failed,
            Canceled
        }

        /// <summary>
        /// Binding wrapper for the selected row. One instance is created lazily and reused, and
        /// only its Item changes. Update raises change notifications so that bindings read the
        /// current item's messages and indicators again.
        /// </summary>
        internal class ItemStatus : NotificationObject
        {
            /// <summary>
            /// Set once from ShowExtendedTransmissionInfo. When it is false, RSSI and LQI always
            /// return null and Update does not raise their notifications.
            /// </summary>
            private readonly bool _includeExtendedInfo;
            private IPrgItem _item;

            internal ItemStatus(bool includeExtendedInfo)
            {
                _includeExtendedInfo = includeExtendedInfo;
            }

            internal IPrgItem Item
            {
                get { return _item; }

                set
                {
                    // Compares by reference. Assigning the same item again raises no
                    // notifications.
                    if (_item != value)
                    {
                        _item = value;
                        Update();
                    }
                }
            }

            public void Update()
            {
                RaisePropertyChanged(EntityAttributes.LockPrgItem_DataTransmissionMessage);
                RaisePropertyChanged(EntityAttributes.LockPrgItem_VerificationMessage);

                if (_includeExtendedInfo)
                {
                    RaisePropertyChanged(EntityAttributes.LockPrgItem_LQI);
                    RaisePropertyChanged(EntityAttributes.LockPrgItem_RSSI);
                }
            }

            public string DataTransmissionMessage
            {
                get
                {
                    // With no item selected, both message properties return an empty string rather
                    // than null.
                    if (Item != null)
                    {
                        return Item.DataTransmissionMessage;
                    }

                    return string.Empty;
                }
            }

            public string VerificationMessage
            {
                get
                {
                    if (Item != null)
                    {
                        return Item.VerificationMessage;
                    }

                    return string.Empty;
                }
            }

            /// <summary>
            /// Returns the current frame of the item's RSSI indicator. Returns null when there is
            /// no item or when extended info is off.
            /// </summary>
            public ITransmitIndicatorsFrame RSSI
            {
                get
                {
                    if (Item != null && _includeExtendedInfo)
                    {
                        return Item.RSSI.CurrentFrame;
                    }

                    return null;
                }
            }

            public ITransmitIndicatorsFrame LQI
            {
                get
                {
                    if (Item != null && _includeExtendedInfo)
                    {
                        return Item.LQI.CurrentFrame;
                    }

                    return null;
                }
            }
        }

        /// <summary>
        /// Commands are created here so that OkActionCommand and CancelActionCommand are not null
        /// by the time the view binds to them.
        /// </summary>
        public LockDataTransmissionProgressDialogModel()
        {
            InitializeCommands();
        }

        /// <summary>
        /// Builds Items with each lock followed by its related units. For example, lock A with
        /// units a1 and a2 and lock B with unit b1 give Items = A, a1, a2, B, b1 and LockItems = A,
        /// B. CalculateRowIndex depends on this order.
        /// </summary>
        protected override void OnInitView(LockDataTransmissionProgressDialog view)
        {
            if (TransmissionAction == null)
            {
                throw new InvalidOperationException();
            }

            LockItems = new List<ILockPrgItem>();

            IList<IPrgItem> items = new List<IPrgItem>();

            foreach (var lockPrgItem in TransmissionAction.Locks)
            {
                // Delta programming mode is switched off on every lock before the run starts.
                lockPrgItem.SetIsDeltaProgrammingMode(false);

                items.Add(lockPrgItem as IPrgItem);

                LockItems.Add(lockPrgItem);

                foreach (var relatedUnit in lockPrgItem.RelatedUnits)
                {
                    items.Add(relatedUnit);
                }
            }

            Items = items;

            // The per-item DataPortionTransmitted handlers are only attached in extended mode,
            // because only that view shows data portions.
            if (ShowExtendedTransmissionInfo)
            {
                foreach (var item in Items)
                {
                    item.DataPortionTransmitted += prgItem_DataPortionTransmitted;
                }
            }

            // Dictionary.Add throws on a duplicate key, so this method can run only once per
            // instance. ChangeState must not run before these entries exist, because its indexer
            // would throw KeyNotFoundException.
            _stageCaptions.Add(ProcessingStage.Initialization, LocksViewStrings.TransmissionProgressDialog_StageCaption_Initialization);
            _stageCaptions.Add(ProcessingStage.DataVerification, LocksViewStrings.TransmissionProgressDialog_StageCaption_DataVerification);
            _stageCaptions.Add(ProcessingStage.Delay, string.Empty);
            _stageCaptions.Add(ProcessingStage.Transmission, LocksViewStrings.TransmissionProgressDialog_StageCaption_DataTransmission);
            _stageCaptions.Add(ProcessingStage.Finished, LocksViewStrings.TransmissionProgressDialog_StageCaption_Finished);
            _stageCaptions.Add(ProcessingStage.Failed, LocksViewStrings.TransmissionProgressDialog_StageCaption_Failed);
            _stageCaptions.Add(ProcessingStage.Canceled, LocksViewStrings.TransmissionProgressDialog_StageCaption_Canceled);

            ChangeState(ProcessingStage.Initialization);

            // Callbacks registered on a token run on the thread that calls Cancel. Here that is
            // the pool task started in OnCancel, so CancelProcess runs while
            // RequestProcessingCancel is executing.
            _cancelProcessing.Token.Register(() => CancelProcess());

            // The token is passed so that the task does not start if cancellation comes first. The
            // continuation runs only on a fault and passes each inner exception to
            // HandleProcessingException.
            _processingTask = Task.Factory.StartNew(() => StartProcess(null), _cancelProcessing.Token).
                ContinueWith(t => t.Exception.Handle(e => HandleProcessingException(e)),
                             TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Shared by the processing task, the CancelProcess registration, the IsCancelled checks
        /// and RequestProcessingCancel.
        /// </summary>
        private readonly CancellationTokenSource _cancelProcessing = new CancellationTokenSource();

        private Task _processingTask;

        private void prgItem_DataPortionTransmitted(IPrgItem progItem, HardwareTransmitAsyncResultDataPortion dataPortion)
        {
            View.UpdateDataPortion(progItem, dataPortion);
        }

        /// <summary>
        /// Written by ChangeState, mostly from the background task, and read by CanOk, CanCancel,
        /// OnCancel and CancelProcess.
        /// </summary>
        private ProcessingStage _currentStage;

        /// <summary>
        /// Set just before the token is cancelled and cleared when the cancelling task completes,
        /// so CanCancel disables Cancel while a cancel is under way.
        /// </summary>
        private volatile bool _isInCancellation;

        private readonly Dictionary<ProcessingStage, string> _stageCaptions = new Dictionary<ProcessingStage, string>();

        public UnitDataTransmissionAction TransmissionAction { get; set; }

        /// <summary>
        /// Brings the view to the front and reports the error. Returning true marks the exception
        /// as handled, so Handle does not rethrow it in an AggregateException.
        /// </summary>
        private bool HandleProcessingException(Exception e)
        {
            activateView();

            ExceptionHelper.HandleUiNotify(e);

            return true;
        }

        /// <summary>
        /// Chooses the break method from the stage that is running. Initialization has nothing to
        /// interrupt. Whatever the stage, the action is marked cancelled and the stage becomes
        /// Canceled.
        /// </summary>
        private void CancelProcess()
        {
            if (_currentStage == ProcessingStage.DataVerification)
            {
                BreakDataVerification();
            }
            else if (_currentStage == ProcessingStage.Delay)
            {
                BreakTimeDelay();
            }
            else if (_currentStage == ProcessingStage.Transmission)
            {
                BreakDataTransmission();
            }

            TransmissionAction.Cancelled = true;

            ChangeState(ProcessingStage.Canceled);
        }

        /// <summary>
        /// Runs on the background task. After each blocking stage it checks IsCancelled, so a break
        /// returns early and leaves the Canceled state that CancelProcess has already set.
        /// </summary>
        private void StartProcess(object arg)
        {
            try
            {
                View.SelectItem(0);

                if (TransmissionAction.DataTransmissionKind == UnitDataTransmissionKind.Programming)
                {
                    StartVerificationStage();

                    if (IsCancelled())
                    {
                        return;
                    }

                    // True when at least one lock failed verification. The user then decides
                    // whether to go on with the delay and transmission anyway.
                    if (TransmissionAction.Locks.Count(l => l.VerificationStatus == LockItemVerificationStatus.Failed) > 0)
                    {
                        activateView();
                        if (!UINotifications.RequireConfirmation(LocksViewStrings.TransmissionProgressDialog_DataVerificationFailedConfirmation))
                        {
                            // Declining here sets Canceled without cancelling the token, so
                            // TransmissionAction.Cancelled is not changed on this path.
                            ChangeState(ProcessingStage.Canceled);
                            return;
                        }
                    }
                }

                StartTimeDelayStage();

                if (IsCancelled())
                {
                    return;
                }

                StartDataTransmission();

                if (IsCancelled())
                {
                    return;
                }

                ChangeState(ProcessingStage.Finished);

                // If no progress callback selected a row during the run, the first row is selected
                // so that the status panel shows something.
                if (SelectedItem == null)
                {
                    View.SelectItem(0);
                }

                activateView();
            }
            catch (InvalidUnitInteractionParameters ex)
            {
                activateView();
                SetUnitsError(ex);
                ChangeState(ProcessingStage.Failed);
                UINotifications.ShowError(ex.Message);
            }
            catch (UnitNotFoundException ex)
            {
                activateView();
                SetUnitsError(ex);
                ChangeState(ProcessingStage.Failed);
                UINotifications.ShowError(ex.Message);

            }
            catch (WrongAdminCodeException ex)
            {
                activateView();
                SetUnitsError(ex);
                ChangeState(ProcessingStage.Failed);
                UINotifications.ShowError(ex.Message);
            }
            catch (Exception)
            {
                // Any other exception, including the ArgumentNullException from Programming, sets
                // Failed and is passed on to the continuation, which reports it.
                ChangeState(ProcessingStage.Failed);
                //Rethrow to process exception in the Task.ContinueWith()
                throw;
            }
        }

        /// <summary>
        /// Only locks whose status is still NotStarted are overwritten; locks that already have a
        /// result keep it.
        /// </summary>
        private void SetUnitsError(ALROLIO.Common.Exceptions.AlrolioException error)
        {
            foreach (var lockItem in TransmissionAction.Locks)
            {
                if (lockItem.DataTransmissionStatus == LockItemTransmissionStatus.NotStarted)
                {
                    lockItem.DataTransmissionStatus = LockItemTransmissionStatus.Error;
                    lockItem.DataTransmissionMessage = error.Message;
                }
            }
        }

        /// <summary>
        /// Shared by the verification and transmission breaks, because both stages are calls into
        /// the interaction service.
        /// </summary>
        private void BreakUnitInteraction()
        {
            InteractionService.CancelCurrentOperation();
        }

        /// <summary>
        /// The order matters: the stage is stored first, then the caption is set, then the status
        /// is refreshed, and only then are commands re-evaluated, so CanOk and CanCancel see the
        /// new stage.
        /// </summary>
        private void ChangeState(ProcessingStage stage)
        {
            _currentStage = stage;

            ChangeStateCaption(_stageCaptions[stage]);

            SelectedItemStatus.Update();

            RaiseCommandCanExecuteChanged();
        }

        private ProcessingStage GetCurrentStage()
        {
            return _currentStage;
        }

        private void ChangeStateCaption(string caption)
        {
            CurrentStage = caption;
        }

        /// <summary>
        /// Locks are passed by ref through a local variable. If the service reassigns it, only the
        /// local changes, not TransmissionAction.Locks.
        /// </summary>
        private void StartVerificationStage()
        {
            ChangeState(ProcessingStage.DataVerification);

            var locks = TransmissionAction.Locks;

            InteractionService.VerifyUnits(TransmissionAction.CommonProgrammingData, TransmissionAction.AdministrationCode, TransmissionAction.DatabaseIdentifier,
                TransmissionAction.Adapter, TransmissionAction.OverwriteFingerscans, ref locks, ProgressDisplayingCallback);
        }

        private void BreakDataVerification()
        {
            BreakUnitInteraction();
        }

        /// <summary>
        /// One timer per dialog. Start runs it, and Break is called from CancelProcess during the
        /// Delay stage.
        /// </summary>
        private readonly TimeDelayTimer _delay = new TimeDelayTimer();

        /// <summary>
        /// The stage is skipped when the delay is off or its time has already passed. For example,
        /// a TimeDelay of 10:00 checked at 10:05 skips straight to transmission. Otherwise the
        /// callback is called with a one-second interval.
        /// </summary>
        private void StartTimeDelayStage()
        {
            if (!TransmissionAction.UseTimeDelay)
            {
                return;
            }

            if (TransmissionAction.TimeDelay.Value <= DateTime.Now)
            {
                return;
            }

            ChangeState(ProcessingStage.Delay);

            _delay.Start(TransmissionAction.TimeDelay.Value,
                new TimeSpan(0, 0, 1),
                TimeDelayStatusDisplaying);
        }

        /// <summary>
        /// Formats the caption from the target time, as month/day/year hour:minute, and the timer's
        /// TimeSpan, as hh:mm:ss. For example, a span of 1 h 2 min 3 s shows as 01:02:03.
        /// </summary>
        private void TimeDelayStatusDisplaying(TimeSpan arg)

        {
            ChangeStateCaption(string.Format(LocksViewStrings.TransmissionProgressDialog_TimeDelayCaption,
                       TransmissionAction.TimeDelay.Value.ToString("MM/dd/yyyy H:mm"), arg.ToString(@"hh\:mm\:ss")));
        }

        private void BreakTimeDelay()
        {
            _delay.Break();
        }

        /// <summary>
        /// Kinds other than Programming and ReadoutHistory send nothing, and StartProcess then
        /// moves straight to Finished.
        /// </summary>
        private void StartDataTransmission()
        {
            if (TransmissionAction.DataTransmissionKind == UnitDataTransmissionKind.Programming)
            {
                Programming();

                return;
            }

            if (TransmissionAction.DataTransmissionKind == UnitDataTransmissionKind.ReadoutHistory)
            {
                ReadoutHistory();
            }
        }

        /// <summary>
        /// Selects the first lock before the readout. An empty lock list makes locks[0] throw, and
        /// a null ReadHistoryFromDate makes .Value throw InvalidOperationException. Either one ends
        /// in Failed.
        /// </summary>
        private void ReadoutHistory()
        {
            ChangeState(ProcessingStage.Transmission);

            var locks = TransmissionAction.Locks;

            SelectedItem = locks[0] as IPrgItem;

            InteractionService.ReadoutHistory(TransmissionAction.AdministrationCode, TransmissionAction.DatabaseIdentifier, TransmissionAction.Adapter, TransmissionAction.OverwriteFingerscans,
                Settings.HistoryFolder, TransmissionAction.ReadHistoryFromDate.Value, ref locks, RequestAdminCodeCallback, ProgressDisplayingCallback);
        }

        /// <summary>
        /// The history folder and start date are passed only when the action also asks for a
        /// history readout. Otherwise both are null.
        /// </summary>
        private void Programming()
        {
            if (TransmissionAction.CommonProgrammingData == null)
            {
                throw new ArgumentNullException("CommonProgrammingData must be set before programming");
            }

            ChangeState(ProcessingStage.Transmission);

            var locks = TransmissionAction.Locks;
            
            InteractionService.ProgramUnits(TransmissionAction.CommonProgrammingData, TransmissionAction.AdministrationCode, TransmissionAction.DatabaseIdentifier,
                        TransmissionAction.Adapter, TransmissionAction.OverwriteFingerscans, ref locks, TransmissionAction.ReadoutHistory ? Settings.HistoryFolder : null,
                        TransmissionAction.ReadoutHistory ? TransmissionAction.ReadHistoryFromDate : null,
                        RequestAdminCodeCallback, ProgressDisplayingCallback);
        }

        /// <summary>
        /// The interaction service calls this for a unit that needs a new admin code. The
        /// &amp;&amp; short-circuits, so the change-code dialog opens on the UI thread only after
        /// the user confirms. The method returns true only if both steps succeed.
        /// </summary>
        private bool RequestAdminCodeCallback(ILockPrgItem unit)
        {
            activateView();

            return UINotifications.RequireConfirmation(string.Format(LocksViewStrings.TransmissionProgressDialog_RequestNewAdminCodeMessage, unit.Name, unit.SerialNumber))
                   && Convert.ToBoolean(Application.Current.Dispatcher.Invoke(new Func<bool>(() => OverrideAdminCodeForUnit(unit))));
        }

        /// <summary>
        /// Backing fields for the bound progress properties below. They are reset by the
        /// Initialization notification.
        /// </summary>
        private string _currentStageString = string.Empty;

        private int _radioChannelCount;
        private string _currentRadiochannelName = string.Empty;
        private int _currentRadiochannelNumber;
        private int _unitsCount;
        private string _currentUnitName = string.Empty;
        private int _currentUnitNumber;

        /// <summary>
        /// Receives progress from the interaction service. Initialization sets totals and resets
        /// counters, NextStep advances, GotoStep sets the number from the data, and Finalization marks
        /// completion. Any other stage throws NotSupportedException.
        /// </summary>
        private void ProgressDisplayingCallback(UnitsInteractionProgressNotifyArg arg)
        {
            var stage = arg.Stage;

            if (stage == ProgressNotifyStages.Initialization)
            {
                if (arg.ChannelData != null)
                {
                    // In this stage ChannelData and UnitData hold totals, while in NextStep they hold
                    // names.
                    RadiochannelCount = Convert.ToInt32(arg.ChannelData);
                    CurrenRadiochannelNumber = 0;
                    CurrentRadiochannelName = string.Empty;
                }

                if (arg.UnitData != null)
                {
                    UnitsCount = Convert.ToInt32(arg.UnitData);
                    CurrentUnitNumber = 0;
                    CurrentUnitName = string.Empty;
                }
            }
            else if (stage == ProgressNotifyStages.NextStep)
            {
                if (arg.UnitData != null)
                {
                    //Do not call this in UpdateUnitStage method because this method calls only when
                    //Unit is in the transmission stage now
                    CurrentUnitNumber++;

                    CurrentUnitName = arg.UnitData.ToString();
                }

                if (arg.ChannelData != null)
                {
                    CurrenRadiochannelNumber++;

                    CurrentRadiochannelName = arg.ChannelData.ToString();
                }
            }
            else if (stage == ProgressNotifyStages.GotoStep)
            {
                if (arg.ChannelData != null)
                {
                    // GotoStep sets the number directly from the data instead of incrementing it.
                    CurrenRadiochannelNumber = Convert.ToInt32(arg.ChannelData);
                    CurrentRadiochannelName = string.Empty;
                }

                if (arg.UnitData != null)
                {
                    CurrentUnitNumber = Convert.ToInt32(arg.UnitData);
                    CurrentUnitName = string.Empty;
                }
            }
            else if (stage == ProgressNotifyStages.NextUnit)
            {
                // For NextUnit, UnitData holds a Tuple of lock index and related-unit index, which
                // is turned into a row in Items.
                Tuple<int, int> indexes = (Tuple<int, int>)arg.UnitData;

                View.SelectItem(CalculateRowIndex(indexes.Item1, indexes.Item2));
            }
            else if (stage == ProgressNotifyStages.Finalization)
            {
                // Finalization sets each number one past its total, for example UnitsCount 3 gives
                // CurrentUnitNumber 4, and shows the completed caption in both name fields.
                CurrenRadiochannelNumber = RadiochannelCount + 1;
                CurrentRadiochannelName = LocksViewStrings.TransmissionProgressDilaog_CompletedStatusCaption;

                CurrentUnitNumber = UnitsCount + 1;
                CurrentUnitName = LocksViewStrings.TransmissionProgressDilaog_CompletedStatusCaption;
            }
            else
            {
                throw new NotSupportedException();
            }

            // Runs after every recognised notification, so the status panel follows the selected
            // item's messages as they change.
            SelectedItemStatus.Update();
        }

        /// <summary>
        /// Counts rows up to the lockIndex-th lock and adds relatedUnitIndex + 1. With Items A, a1,
        /// a2, B, b1 and (1, 0), the loop stops at B with rowIndex 3 and returns 4, which is b1. A
        /// lockIndex beyond the lock count gives Items.Count plus the offset.
        /// </summary>
        private int CalculateRowIndex(int lockIndex, int relatedUnitIndex)
        {
            var lIndex = 0;
            var rowIndex = 0;

            foreach (var item in Items)
            {
                if (item is ILockPrgItem)
                {
                    if (lIndex == lockIndex)
                    {
                        break;
                    }
                    
                    lIndex++;
                }
                
                rowIndex++;
            }

            return rowIndex + (relatedUnitIndex + 1);
        }

        /// <summary>
        /// The Password starts with the current admin code as the old value. The dialog edits it in
        /// place, and only an accepted result copies NewPassword to the unit. A declined dialog
        /// leaves the unit unchanged.
        /// </summary>
        private bool OverrideAdminCodeForUnit(ILockPrgItem unit)
        {
            var currentCode = new Password();
            currentCode.OldPassword = TransmissionAction.AdministrationCode;
            currentCode.OldPasswordUnchanged = TransmissionAction.AdministrationCode;
            currentCode.ApplyDefaultCodeSettings();

            var result = ActivateDialogViewModelCommon<ChangePasswordDialogViewModel>(vm =>
            {
                vm.DialogCaption = LocksViewStrings.TransmissionProgressDialog_EnterNewAdminCodeTitle;
                vm.Password = currentCode;
            });

            if (result)
            {
                unit.AdministrationCode = currentCode.NewPassword;
            }

            return result;
        }
        
        private void BreakDataTransmission()
        {
            BreakUnitInteraction();
        }
        
        private bool IsCancelled()
        {
            return _cancelProcessing.Token.IsCancellationRequested;
        }

        /// <summary>
        /// The flag is set before Cancel so that CanCancel already sees the cancellation when the
        /// registered CancelProcess re-evaluates the commands.
        /// </summary>
        private void RequestProcessingCancel()
        {
            _isInCancellation = true;

            _cancelProcessing.Cancel();
        }

        public bool IsInCancellation
        {
            get { return _isInCancellation; }
        }

        public IList<ILockPrgItem> LockItems { get; private set; }

        public IList<IPrgItem> Items { get; private set; }

        private IPrgItem _selectedItem;

        /// <summary>
        /// Changing the row swaps the shared ItemStatus item, which raises its own updates. In
        /// extended mode the status is also pushed to the view directly.
        /// </summary>
        public IPrgItem SelectedItem
        {
            get { return _selectedItem; }

            set
            {
                if (_selectedItem != value)
                {
                    _selectedItem = value;

                    SelectedItemStatus.Item = _selectedItem;

                    RaisePropertyChanged("SelectedItem");

                    if (ShowExtendedTransmissionInfo)
                    {
                        View.UpdateItemStatus(SelectedItemStatus);
                    }
                }
            }
        }

        private ItemStatus _itemStatus = null;

        /// <summary>
        /// Created on first access. ShowExtendedTransmissionInfo is read at that moment, so
        /// VersionStrategy must already be injected.
        /// </summary>
        private ItemStatus GetItemStatus()
        {
            if (_itemStatus == null)
            {
                _itemStatus = new ItemStatus(ShowExtendedTransmissionInfo);
            }

            return _itemStatus;
        }

        public ItemStatus SelectedItemStatus
        {
            get { return GetItemStatus(); }
        }

        public bool ShowExtendedTransmissionInfo
        {
            get { return VersionStrategy.ShowExtendedTransmissionIndicatorsInfo; }
        }

        public bool IsDeltaProgrammingAvailable
        {
            get { return VersionStrategy.IsDeltaProgrammingAvailable; }
        }

        /// <summary>
        /// Set through ChangeStateCaption on each stage change and on each delay tick, often from
        /// the background task.
        /// </summary>
        public string CurrentStage
        {
            get
            {
                return _currentStageString;
            }

            set
            {
                _currentStageString = value;

                RaisePropertyChanged("CurrentStage");
            }
        }

        /// <summary>
        /// RadiochannelCount, UnitsCount and the current numbers and names are written only by
        /// ProgressDisplayingCallback in this class.
        /// </summary>
        public int RadiochannelCount
        {
            get { return _radioChannelCount; }

            private set
            {
                _radioChannelCount = value;

                RaisePropertyChanged("RadiochannelCount");
            }
        }

        public string CurrentRadiochannelName
        {
            get { return _currentRadiochannelName; }

            private set
            {
                _currentRadiochannelName = value;

                RaisePropertyChanged("CurrentRadiochannelName");
            }
        }

        public int CurrenRadiochannelNumber
        {
            get { return _currentRadiochannelNumber; }

            private set
            {
                _currentRadiochannelNumber = value;

                RaisePropertyChanged("CurrenRadiochannelNumber");
            }
        }

        public int UnitsCount
        {
            get { return _unitsCount; }

            private set
            {
                _unitsCount = value;

                RaisePropertyChanged("UnitsCount");
            }
        }

        public string CurrentUnitName
        {
            get { return _currentUnitName; }

            set
            {
                _currentUnitName = value;

                RaisePropertyChanged("CurrentUnitName");
            }
        }

        public int CurrentUnitNumber
        {
            get { return _currentUnitNumber; }

            set
            {
                _currentUnitNumber = value;

                RaisePropertyChanged("CurrentUnitNumber");
            }
        }

        private DelegateCommand<object> _okCommand;

        private DelegateCommand<object> _cancelCommand;

        /// <summary>
        /// Cached delegate that Dispatcher.Invoke uses when command refreshes come from a non-UI
        /// thread.
        /// </summary>
        private Action _callRaiseCommandCanExecute;

        private void InitializeCommands()
        {
            _callRaiseCommandCanExecute = () => RaiseCommandCanExecuteInternal();

            _okCommand = new DelegateCommand<object>(OnOk, CanOk);
            _cancelCommand = new DelegateCommand<object>(OnCancel, CanCancel);
        }

        /// <summary>
        /// InvalidateRequerySuggested and RaiseCanExecuteChanged must run on the UI thread. Calls
        /// from the processing task are marshalled there synchronously with Invoke.
        /// </summary>
        private void RaiseCommandCanExecuteChanged()
        {
            if (Application.Current.CheckAccess())
            {
                RaiseCommandCanExecuteInternal();

                return;
            }

            Application.Current.Dispatcher.Invoke(_callRaiseCommandCanExecute);
        }

        private void RaiseCommandCanExecuteInternal()
        {
            CommandManager.InvalidateRequerySuggested();

            _okCommand.RaiseCanExecuteChanged();
            _cancelCommand.RaiseCanExecuteChanged();
        }

        public ICommand OkActionCommand
        {
            get { return _okCommand; }
        }

        /// <summary>
        /// Sets DialogResult true before closing, so the later OnCancel call returns at its first
        /// check.
        /// </summary>
        private void OnOk(object arg)
        {
            View.DialogResult = true;

            View.Close();
        }

        /// <summary>
        /// OK is enabled only after Finished or Canceled. In Failed, CanCancel is still true, so
        /// the dialog is closed through Cancel.
        /// </summary>
        private bool CanOk(object arg)
        {
            return _currentStage == ProcessingStage.Finished || _currentStage == ProcessingStage.Canceled;
        }

        public ICommand CancelActionCommand
        {
            get { return _cancelCommand; }
        }

        private void OnCancel(object arg)
        {
            // Once a result is set (true by OK, false when the cancellation has finished) the
            // window closes: nothing is cancelled or confirmed.
            if (View.DialogResult != null)
            {
                return;
            }

            // Any argument other than CancelEventArgs just closes the view, which makes the
            // Closing step responsible for any confirmation.
            var closeArguments = arg as CancelEventArgs;

            if (closeArguments == null)
            {
                View.Close();

                return;
            }

            // Terminal stages close without asking, and nothing is left to cancel, so a finished
            // transmission is not marked cancelled.
            if (GetCurrentStage() == ProcessingStage.Finished ||
                GetCurrentStage() == ProcessingStage.Failed ||
                GetCurrentStage() == ProcessingStage.Canceled)
            {
                return;
            }

            // In any other stage, declining the prompt keeps the window open and processing
            // continues.
            if (!UINotifications.RequireConfirmation(LocksViewStrings.TransmissionProgressDialog_CancelTransmissionConfirmation))
            {
                closeArguments.Cancel = true;

                return;
            }

            // The close is blocked while cancellation runs. RequestProcessingCancel runs
            // CancelProcess through the token registration, then the continuation clears the flag
            // and sets DialogResult false on the view's thread.
            closeArguments.Cancel = true;

            Task.Factory.StartNew(() => RequestProcessingCancel()).ContinueWith(t =>
            {
                _isInCancellation = false;

                closeArguments.Cancel = false;

                View.RunAsynch(() =>
                {
                    View.DialogResult = false;
                });
            });
        }

        /// <summary>
        /// Cancel stays enabled in Failed and disabled in Finished, in Canceled and while a
        /// cancellation is in progress.
        /// </summary>
        private bool CanCancel(object arg)
        {
            return _currentStage != ProcessingStage.Finished &&
                   _currentStage != ProcessingStage.Canceled &&
                   !IsInCancellation;
        }
    }
}
