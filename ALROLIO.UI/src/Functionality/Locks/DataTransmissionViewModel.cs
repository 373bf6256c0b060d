/*
 * View model for the lock data transmission screen. When the view is ready, it turns each lock
 * from the data service into a program item and binds that list to the grid. It exposes four
 * string-parameter commands: export, programming, history readout and admin code change. The
 * parameter "batch" makes a command work on every item marked Include; any other value makes it
 * work on the selected lock only. Each operation resets the chosen items and runs confirmation and
 * progress dialogs. It then clears the selection flags, and for export and programming it also
 * writes item state back to the service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Unity;
using ALROLIO.Common;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Common.Modules.Common;
using ALROLIO.Dal.Entities;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common;
using ALROLIO.UI.Functionality.Common.ChangePasswordDialog;
using ALROLIO.UI.Functionality.Common.ExportLockDatabaseDialog;
using ALROLIO.Versioning;
using System.IO;

namespace ALROLIO.UI.Functionality.Locks
{
    public class DataTransmissionViewModel : FunctionalityViewModel
    {
        #region Dependencies

        /// <summary>
        /// These dependencies are property-injected by Unity after construction, so the constructor
        /// must not use them; only InitializeCommands runs there.
        /// </summary>
        [Dependency]
        public ILocksDataService LockDataService { get; set; }

        [Dependency]
        public IUnitsInteractionService UnitsInteractionService { get; set; }

        [Dependency]
        public IUINotificationsService UiNotifications { get; set; }

        [Dependency]
        public ISettingsService SettingsService { get; set; }

        [Dependency]
        public IVersionStrategy VersionStrategy { get; set; }

        [Dependency]
        public ILockBinaryExporter LockBinaryExporter { get; set; }

        [Dependency]
        public IHotelSetupService HotelSetupService { get; set; }

        [Dependency]
        public IUserDataService UserDataService { get; set; }
        #endregion

        #region Data
        /// <summary>
        /// A single list instance: PrepareDataSource clears and refills it, DataSource exposes it,
        /// and batch operations read the Include flags of its items.
        /// </summary>
        private readonly List<ILockPrgItem> _dataSource = new List<ILockPrgItem>();
        
        private ILockPrgItem _selectedLock;

        #endregion

        #region Constructor

        public DataTransmissionViewModel()
        {
            // The commands must exist before SelectedLock is set, because its setter raises
            // CanExecuteChanged on all four of them.
            InitializeCommands();
        }

        #endregion

        #region FunctionalityViewModel members

        protected new DataTransmissionView View
        {
            get { return base.View<DataTransmissionView>(); }
        }
        public override void FunctionalityStarted()
        {
            base.FunctionalityStarted();
            // Reloads the service data that OnViewReady later reads through LockDataService.Locks
            // to build the grid items.
            LockDataService.RefreshData();
        }
        public override void OnViewReady()
        {
            base.OnViewReady();
            // The list must be filled before Bind so that the grid receives the prepared items.
            PrepareDataSource();
            View.Bind(DataSource);
        }

        public override System.Windows.Controls.Control RegisterButtonsControl()
        {
            // Returns a new button control instance on every call.
            return new DataTransmissionViewButtonControl();
        }

        #endregion

        #region Properties

        public ILockPrgItem SelectedLock
        {
            get { return _selectedLock; }
            set
            {
                _selectedLock = value;
                // The selection decides CanExecute for every single-lock command, so all four
                // commands are re-queried on each change.
                RaiseCommandCanExecuteChanged();
            }
        }
 
        public bool IsDataTransmissionBatchOperationsAvailable
        {
            // Read from VersionStrategy on every access, with no cached value.
            get { return VersionStrategy.IsDataTransmissionBatchOperationsAvailable; }
        }

        public bool IsDeltaProgrammingAvailable
        { 
            get { return VersionStrategy.IsDeltaProgrammingAvailable; } 
        }
        #endregion

        #region Data management
        private void PrepareDataSource()
        {
            _dataSource.Clear();
            // Creates one program item per lock, in the order the service returns them; no locks
            // gives an empty grid.
            foreach (var lk in LockDataService.Locks)
            {
                _dataSource.Add(LockDataService.CreateLockPrgItem(lk));
            }

        }

        public IList<ILockPrgItem> DataSource
        {
            get { return _dataSource; }
        }
        #endregion

        #region Command handling

        #region Initialization

        private void InitializeCommands()
        {
            _exportLockDatabaseCommand =
                new DelegateCommand<string>(OnExportLockDatabase, CanExportLockDatabase);
            _adjustmentCommand =
                new DelegateCommand<string>(OnAdjustment, CanAdjustment);
            _readHistoryCommand =
                new DelegateCommand<string>(OnReadHistory, CanReadHistory);
            _changeAdminCodeCommand =
                new DelegateCommand<string>(OnChangeAdminCode, CanChangeAdminCode);
        }
        #endregion

        /// <summary>
        /// Called only from the SelectedLock setter.
        /// </summary>
        private void RaiseCommandCanExecuteChanged()
        {
            _exportLockDatabaseCommand.RaiseCanExecuteChanged();
            _adjustmentCommand.RaiseCanExecuteChanged();
            _readHistoryCommand.RaiseCanExecuteChanged();
            _changeAdminCodeCommand.RaiseCanExecuteChanged();
        }
        #region ExportLockDatabase

        private DelegateCommand<string> _exportLockDatabaseCommand;
        public ICommand ExportLockDatabaseCommand
        {
            get { return _exportLockDatabaseCommand; }
        }

        private void OnExportLockDatabase(string arg)
        {
            // Used only in the single-lock case, where it holds SelectedLock as it is.
            var itemList = new List<ILockPrgItem> {SelectedLock};

            var items = isBatchCommand(arg) ? GetItemsAvailableForOperation(true) : itemList;

            // Every chosen item is reset before the export dialog opens, even if the dialog is
            // then cancelled.
            items.ForEach(item => item.ResetItem());

            ExportLockDatabaseDialogViewModel viewModel = null;
            try
            {
                // The lambda configures the dialog and captures its view model; the block below
                // runs only when the dialog returns true.
                if (ActivateDialogViewModelCommon<ExportLockDatabaseDialogViewModel>(vm =>
                {
                    vm.CommonProgrammingData = LockDataService.CreateCommonProgrammingData();
                    vm.Locks = items;
                    viewModel = vm;
                }))
                {
                    List<LockExportResult> results;
                    IList<ILockPrgItem> locks = items;
                    ICollection<String> fileNames;
                    var changeAdminMode = false;
                    var oldAdminCode = string.Empty;
                    var newAdminCode = string.Empty;
                    if (viewModel.NeedChangeAdminCode)
                    {

                        // This second dialog starts with the stored admin code as the unchanged
                        // password and the export dialog's code as the old password. Old-password
                        // validation and editing are switched off.
                        ChangePasswordDialogViewModel changeViewModel = null;
                        if(ActivateDialogViewModelCommon<ChangePasswordDialogViewModel>(vm =>
                        {
                            vm.Password.OldPasswordUnchanged = SettingsService.AdminCode;
                            vm.Password.OldPassword = viewModel.AdministrationCode;
                            vm.Password.IsValidateOldPassword = false;
                            vm.AllowEditOldPassword = false;
                            vm.ShowPasswordInPlainText = SettingsService.ShowAdminCodeInPlainText;
                            vm.Password.ApplyDefaultCodeSettings();
                            changeViewModel = vm;
                        }))
                        {
                            changeAdminMode = true;
                            oldAdminCode = changeViewModel.Password.OldPassword;
                            newAdminCode = changeViewModel.Password.NewPassword;
                        }
                        else
                        {
                            // Cancelling this dialog aborts the whole export: the return skips the
                            // service update, the selection reset and View.Refresh.
                            UiNotifications.ShowError(Localization.LocalizationFiles.UI.DataTransmissionViewModelStrings.NeedSpecifyAdminCode);
                            return;
                        }
                    }

                    // Without delta programming, every item is switched to full programming before
                    // the export.
                    if (!VersionStrategy.IsDeltaProgrammingAvailable)
                    { 
                        items.ForEach(it=>
                        {
                            it.IsDeltaProgrammingMode = false;
                            it.ForceFullProgramming = true;
                        });  
                    }
                    // locks is passed by ref, so the archive name and the Bluetooth step below use
                    // the list as ExportLocks leaves it. The service update uses items.
                    UnitsInteractionService.ExportLocks(viewModel.Path, viewModel.CommonProgrammingData, viewModel.AdministrationCode, 
                        viewModel.DatabaseIdentifier, viewModel.SelectedAdapter.Adapter, 
                        changeAdminMode, oldAdminCode, newAdminCode, false, ref locks, out results, out fileNames);


                    // The results dialog is shown whether or not the export succeeded.
                    ActivateDialogViewModelCommon<LockExportResultDialogViewModel>(vm =>
                    {
                        vm.ExportResults = results;
                    });

                    // All returns true for an empty result list, so the follow-up steps also run
                    // in that case.
                    if (results.All(r => r.IsSuccess))
                    {
                        //save relation file
                        const string extFileOnDisc = ".xml";
                        // Produces "Relations of key to locks.xml" in the export folder; the name
                        // is added to fileNames so the archive includes it.
                        var newFileNameForBind =
                            Path.ChangeExtension("Relations of key to locks", extFileOnDisc);
                        var fullFilePath = Path.Combine(viewModel.Path,
                            newFileNameForBind);
                        HotelSetupService
                            .ExportRelationshipsBetweenUsersAndLocks(UserDataService.Users, fullFilePath);
                        fileNames.Add(newFileNameForBind);
                        if (viewModel.NeedCreateArchive)
                        {

                            // Example: a single lock named "A" gives "A.zip", and three locks
                            // starting with "A" give "A(and-2-others).zip".
                            var fileName = locks.Count == 1
                                ? $"{locks.First().Name}.zip"
                                : $"{locks.First().Name}(and-{locks.Count - 1}-others).zip";
                            MailMessageHelper.CreateZipAndEmailMessage(fileNames, viewModel.Path, fileName);
                        }

                        if (viewModel.NeedProgramViaBluetooth)
                        {
                            ActivateDialogViewModelCommon(
                                (ProgramViaBluetoothDialogViewModel vm) =>
                                {
                                    vm.AdminCode = viewModel.AdministrationCode;
                                    vm.DirPath = viewModel.Path;
                                    vm.Adapter = viewModel.SelectedAdapter.Adapter;
                                    vm.OriginalLocks = locks;
                                });
                            
                        }
                    }

                    // Runs after success or failure of the export: it writes item state back to
                    // the service and clears the include and programming flags.
                    LockDataService.UpdateLocksByProgItems(items);
                    ResetProgSelection(items);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the dialogs or the export is shown to the user; View.Refresh
                // still runs afterwards.
                UiNotifications.ShowException(ex);
            }
            View.Refresh();
        }

        private bool CanExportLockDatabase(string arg)
        {
            // In batch mode this needs at least one included item; in single mode it needs a
            // selected lock.
            return GetItemsAvailableForOperation(isBatchCommand(arg)).Count > 0;
        }
        #endregion

        #region ChangeAdminCode
        private DelegateCommand<string> _changeAdminCodeCommand;
        public ICommand ChangeAdminCodeCommand
        {
            get { return _changeAdminCodeCommand; }
        }

        private void OnChangeAdminCode(string arg)
        {

            ChangePasswordDialogViewModel viewModel = null;
            if (ActivateDialogViewModelCommon<ChangePasswordDialogViewModel>(vm =>
            {
                vm.DialogCaption = Localization.LocalizationFiles.UI.LocksViewStrings.ChangeAdminCodeDialogTitle;
                vm.ChangeButtonCaption = Localization.LocalizationFiles.UI.LocksViewStrings.ChangeLockAdminCode_ChangeButtonCaption;
                vm.ShowPasswordInPlainText = SettingsService.ShowAdminCodeInPlainText;
                // This is null when no lock is selected, for example in batch mode with nothing
                // selected.
                vm.Password.OldPasswordUnchanged = SelectedLock?.AdministrationCode;
                vm.Password.ApplyDefaultCodeSettings();
                vm.Password.IsValidateOldPassword = false;
                viewModel = vm;
            }))
            {
                string oldCode = viewModel.Password.OldPassword;
                string newCode = viewModel.Password.NewPassword;
                if (isBatchCommand(arg))
                {
                    var items = GetItemsAvailableForOperation(true);
                    // The progress dialog receives the items and an action that calls
                    // ChangeAdminCode for each lock with the same old and new codes. Only the
                    // batch path resets the selection afterwards.
                    ActivateDialogViewModel<ChangeAdminCodeProgressDialogViewModel>(vm =>
                    {
                        vm.SetProgItems(items);
                        vm.ChangeCodeAction = lk => UnitsInteractionService.ChangeAdminCode(lk.SerialNumber_n, oldCode, newCode);
                    });
                    ResetProgSelection(items);
                }
                else
                {
                    try
                    {
                        // The wait cursor covers only the device call; the success message appears
                        // after the cursor is restored.
                        using (CursorOverrider.Wait())
                        {

                            UnitsInteractionService.ChangeAdminCode(SelectedLock.SerialNumber_n, oldCode, newCode);
                        }
                        
                        UiNotifications.ShowInformation(Localization.LocalizationFiles.UI.LocksViewStrings.ChangeLockAdminCode_SuccessMessage);
                    }
                    catch (BlException e)
                    {
                        ALROLIO.Common.ExceptionHandling.ExceptionHelper.HandleLog(e);
                        UiNotifications.ShowError(e.Message);
                    }
                    catch (Exception e)
                    {
                        ALROLIO.Common.ExceptionHandling.ExceptionHelper.HandleUiNotify(e);
                    }
                }
            }
            
        }

        private bool CanChangeAdminCode(string arg)
        {
            return GetItemsAvailableForOperation(isBatchCommand(arg)).Count > 0;
        }

        #endregion

        #region Helper methods
        /// <summary>
        /// Throws on a null or empty argument, so every command must be bound with a parameter.
        /// "batch" in any letter case selects batch mode, and any other text, such as "single",
        /// selects the selected lock only.
        /// </summary>
        private bool isBatchCommand(string commandArg)
        {
            if (string.IsNullOrEmpty(commandArg))
                throw new InvalidOperationException(@"Unexpected parameter for lock command");

            return string.Compare(commandArg, @"batch", StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// In batch mode, returns every DataSource item with Include set, which may be none.
        /// Otherwise it returns the selected lock, or an empty list when nothing is selected.
        /// </summary>
        private List<ILockPrgItem> GetItemsAvailableForOperation(bool batch)
        {
            var result = new List<ILockPrgItem>();
            if (batch)
            {
                result.AddRange(DataSource.Where(item => item.Include));
            }
            else if (SelectedLock != null)
            {
                result.Add(SelectedLock);
            }
            return result;
        }

        #endregion
        #region Adjusment

        private DelegateCommand<string> _adjustmentCommand;

        public ICommand ProgrammingCommand
        {
            get { return _adjustmentCommand; }
        }
        private void OnAdjustment(string arg)
        {
            // Yes programs the locks and reads history, No programs only, and Cancel aborts before
            // any item is touched.
            var result = UiNotifications.RequireYNC(Localization.LocalizationFiles.UI.LocksViewStrings.ReadHistoryBeforeLockProgrammingConfirmationText);
            if (result == MessageBoxResult.Cancel)
                return;


            var itemsForOperation = GetItemsAvailableForOperation(isBatchCommand(arg));
            // Selects items whose next delta counter is not available and which are not forced to
            // full programming.
            var badItems = itemsForOperation.Where(it => !it.Lock.IsNextDeltaProgrammingCounterAvailable && !it.ForceFullProgramming).ToList();
            if (badItems.Any())
            {
                // The prompt depends on how many items are processed, not how many are flagged. A
                // single processed lock gets a fixed message. Several locks get the flagged names,
                // for example "A, B", with a line break as the second format argument.
                if (itemsForOperation.Count==1)
                {
                    if (
                        !UiNotifications
                            .RequireConfirmation(Localization.LocalizationFiles.UI.LocksViewStrings
                                .DeltaCounterExceedOneLockConfirmation))
                        return;
                }
                else
                {
                    var itemsForLog = string.Join(", ", badItems.Select(lk => lk.Name));

                    var logMessageFormat =
                        string.Format(
                            Localization.LocalizationFiles.UI.LocksViewStrings.DeltaCounterExceedManyLocksConfirmation,
                            itemsForLog, Environment.NewLine);

                    if (!UiNotifications.RequireConfirmation(logMessageFormat))
                        return;
                }
            }

            // Items are reset only after the confirmations pass, so declining leaves them
            // unchanged.
            var action = new UnitDataTransmissionAction();
            itemsForOperation.ForEach(item => item.ResetItem());
            action.Locks = itemsForOperation;
            action.DatabaseIdentifier = SettingsService.DatabaseIdentifier;
            action.DataTransmissionKind = UnitDataTransmissionKind.Programming;
            action.ReadoutHistory = result == MessageBoxResult.Yes;
            action.CommonProgrammingData = LockDataService.CreateCommonProgrammingData();
            // The start dialog must be confirmed before the progress dialog runs the transmission.
            // After that, item state goes back to the service and the view is refreshed.
            if (ActivateDialogViewModel<StartLockPrgDialogModel>(vm =>
            {
                vm.DataTransmissionAction = action;
            }))
            {
                ActivateDialogViewModel<LockDataTransmissionProgressDialogModel>(vm =>
                {
                    vm.TransmissionAction = action;
                });
                LockDataService.UpdateLocksByProgItems(itemsForOperation);
                ResetProgSelection(itemsForOperation);
                View.Refresh();
            }
        }

        private bool CanAdjustment(string arg)
        {
            return GetItemsAvailableForOperation(isBatchCommand(arg)).Count > 0;
        }

        #endregion

        #region ReadHistory

        private DelegateCommand<string> _readHistoryCommand;

        public ICommand ReadHistoryCommand
        {
            get { return _readHistoryCommand; }
        }
        private void OnReadHistory(string arg)
        {
            // Follows the same flow as programming with history readout always on. Afterwards it
            // neither updates the service nor refreshes the view.
            var action = new UnitDataTransmissionAction();

            var items = GetItemsAvailableForOperation(isBatchCommand(arg));
            items.ForEach(item => item.ResetItem());
            action.Locks = items;
            action.DatabaseIdentifier = SettingsService.DatabaseIdentifier;
            action.DataTransmissionKind = UnitDataTransmissionKind.ReadoutHistory;
            action.ReadoutHistory = true;
            if (ActivateDialogViewModel<StartLockPrgDialogModel>(vm =>
            {
                vm.DataTransmissionAction = action;
            }))
            {
                ActivateDialogViewModel<LockDataTransmissionProgressDialogModel>(vm =>
                {
                    vm.TransmissionAction = action;
                });
                ResetProgSelection(items);
            }
        }

        private bool CanReadHistory(string arg)
        {
            return GetItemsAvailableForOperation(isBatchCommand(arg)).Count > 0;
        }
        #endregion

        public override bool IsSaveCommandEnabled
        {
            get
            {
                // The save command is never enabled on this screen.
                return false;
            }
        }

        #endregion

        private bool _progAllChecked;
        /// <summary>
        /// The two header flags are mutually exclusive: setting one to true sets the other to false
        /// through that property's setter, which raises its own notification. The inequality check
        /// ends the chain. For example, setting ProgAllChecked true while the force flag is true
        /// makes the force setter set false and skip its own check. Then ProgAllChecked raises its
        /// notification.
        /// </summary>
        public bool ProgAllChecked
        {
            get { return _progAllChecked; }
            set
            {
                if (_progAllChecked != value)
                {
                    _progAllChecked = value;
                    if (_progAllChecked && _forceFullProgAllChecked)
                    {
                        ForceFullProgAllChecked = false;
                    }
                    RaisePropertyChanged(nameof(ProgAllChecked));
                }
            }
        }
        private bool _forceFullProgAllChecked;
        public bool ForceFullProgAllChecked
        {
            get { return _forceFullProgAllChecked; }
            set
            {
                if (_forceFullProgAllChecked != value)
                {
                    _forceFullProgAllChecked = value;
                    if (_forceFullProgAllChecked && _progAllChecked)
                    {
                        ProgAllChecked = false; 
                    }
                    RaisePropertyChanged(nameof(ForceFullProgAllChecked));
                }
            }
        }

        /// <summary>
        /// Clears both header flags and the include, delta and force-full flags of the given items
        /// only; other grid items keep their flags.
        /// </summary>
        private void ResetProgSelection(List<ILockPrgItem> items)
        {
            ProgAllChecked = false;
            ForceFullProgAllChecked = false;
            items.ForEach(item =>
            {
                item.Include = false;
                item.IsDeltaProgrammingMode = false;
                item.ForceFullProgramming = false;
            });
        }
    }
}
