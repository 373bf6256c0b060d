/*
 * Drives the locks list screen. FunctionalityStarted refreshes the data service, wraps each lock
 * in a LockViewModel and pages the result by the configured page size. The commands create,
 * delete, configure (by hand, by a unit search, or by QR scan) and save locks. Each action changes
 * the data service first, then updates PagedSource and refreshes the view. Changing the selection
 * re-evaluates most command availability, and the lock and user limits come from the version
 * strategy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Unity;
using ALROLIO.Common.Modules;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Common.Modules.Common;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common.QrScanner;
using ALROLIO.UI.Functionality.Common.ScanQrCodeModels;
using ALROLIO.Versioning;

namespace ALROLIO.UI.Functionality.Locks
{
    public partial class LocksListViewModel : FunctionalityViewModel
    {
        #region Dependencies
        /// <summary>
        /// These properties are filled by Unity after construction, so none of them can be used
        /// from the constructor.
        /// </summary>
        [Dependency]
        public ILocksDataService DataService { get; set; }
        [Dependency]
        public ISettingsService SettingsDataService { get; set; }
        [Dependency]
        public ITimerDataService TimerDataService { get; set; }
        [Dependency]
        public IUINotificationsService UiNotificationsService { get; set; }
        [Dependency]
        public IVersionStrategy VersionStrategy { get; set; }
        [Dependency]
        public IClientsManager ClientsManager { get; set; }
        #endregion

        /// <summary>
        /// Only builds the command objects, because the injected services are still unset at this
        /// point.
        /// </summary>
        public LocksListViewModel()
        {
            initializeCommands();
        }

        #region View
        protected LocksListView View
        {
            get { return View<LocksListView>(); }
        } 
        #endregion

        #region Properties
        /// <summary>
        /// Choices for the unit type selector. Each enumeration yields fresh items that pair an
        /// enum value with its localized caption.
        /// </summary>
        public IEnumerable AllowedUnitTypes
        {
            get
            {
                yield return new UnitTypeDescription { Value = ALROLIOUnitType.UnspecifiedType, Name = LocksViewStrings.UnitTypeUnspecifiedCaption };
                yield return new UnitTypeDescription { Value = ALROLIOUnitType.KeyPad, Name = LocksViewStrings.UnitTypeKeyPadCaption };
                yield return new UnitTypeDescription { Value = ALROLIOUnitType.FpKeyPad, Name = LocksViewStrings.UnitTypeFpKeyPadCaption };
                yield return new UnitTypeDescription { Value = ALROLIOUnitType.ReadUnit, Name = LocksViewStrings.UnitTypeReadUnitCaption };
                yield return new UnitTypeDescription { Value = ALROLIOUnitType.FaceRecognition, Name = LocksViewStrings.UnitTypeFaceUnitCaption };
            }
        }

        /// <summary>
        /// Choices for the executive unit type selector. It shares only the Unspecified entry with
        /// AllowedUnitTypes.
        /// </summary>
        public IEnumerable AllowedExecutiveUnitTypes
        {
            get
            {
                yield return new UnitTypeDescription { Value = ALROLIOUnitType.UnspecifiedType, Name = LocksViewStrings.UnitTypeUnspecifiedCaption };
                yield return new UnitTypeDescription { Value = ALROLIOUnitType.STE, Name = LocksViewStrings.UnitTypeSTECaption };
                yield return new UnitTypeDescription { Value = ALROLIOUnitType.AWE, Name = LocksViewStrings.UnitTypeAWECaption };
                yield return new UnitTypeDescription { Value = ALROLIOUnitType.SafeUnit, Name = LocksViewStrings.UnitTypeSafeUnitCaption };
            }
        }

        /// <summary>
        /// Choices for the door mode selector, starting with Unspecified.
        /// </summary>
        public IEnumerable AllowedDoorModes
        {
            get
            {
                yield return new DoorModeDescription {Value = DoorMode.Unspecified, Name = LocksViewStrings.DoorModeUnspecifiedCaption};
                yield return new DoorModeDescription {Value = DoorMode.RoomDoor, Name = LocksViewStrings.DoorModeRoomDoorCaption};
                yield return new DoorModeDescription {Value = DoorMode.AdditionalEntrance, Name = LocksViewStrings.DoorModeAdditionalEntranceCaption};
            }
        }

        /// <summary>
        /// Fixed priority choices from 1 to 4.
        /// </summary>
        public IEnumerable<int> AllowedPriorities
        {
            get { return new[] {1, 2, 3, 4}; }
        } 

        public PagedLocksSource PagedSource
        {
            get { return _pagedSource; }
            set { SetProperty(ref _pagedSource, value, nameof(PagedSource)); }
        }
        
        /// <summary>
        /// The setter does not go through SetProperty. It re-evaluates command availability and
        /// tells the view directly that the selection changed.
        /// </summary>
        public LockViewModel SelectedLock
        {
            get { return _selectedLock; }
            set
            {
                _selectedLock = value;
                raiseCommandCanExecuteChanged();
                View.SelectedItemChanged();
            }
        }

        public bool IsSelectedLockEditable
        {
            get { return SelectedLock != null; }
        }

        /// <summary>
        /// Builds a new list on every read. A null timer is put first under a "&lt;...&gt;" caption
        /// so a lock can have no timer. With permanent timers A and B the list is (caption, null),
        /// (A, A), (B, B).
        /// </summary>
        public IEnumerable<Tuple<string, Timer>> PermanentTimersSelector
        {
            get
            {
                var result = TimerDataService.PermanentTimers.Select(t => Tuple.Create(t.Name, t)).ToList();
                result.Insert(0, new Tuple<string, Timer>(string.Format("<{0}>", LocksViewStrings.NullAttributeString), null));
                return result;
            }
        }

        /// <summary>
        /// Same shape as PermanentTimersSelector, with the null entry first, but built from the
        /// offset timers.
        /// </summary>
        public IEnumerable<Tuple<string, OffsetTimer>> OffsetTimersSelector
        {
            get
            {
                var result = TimerDataService.OffsetTimers.Select(t => Tuple.Create(t.Name, t)).ToList();
                result.Insert(0, new Tuple<string, OffsetTimer>(string.Format("<{0}>", LocksViewStrings.NullAttributeString), null));
                return result;
            }
        }
        #endregion

        #region Overrides of FunctionalityViewModel
        /// <summary>
        /// RefreshData runs before Locks is read so the list shows current data. The page size
        /// comes from casting the settings service to ISettings, which throws InvalidCastException
        /// if the injected service does not implement it.
        /// </summary>
        public override void FunctionalityStarted()
        {
            base.FunctionalityStarted();
            
            DataService.RefreshData();
            _locks = DataService.Locks;
            PagedSource = new PagedLocksSource(_locks.Select(lk => new LockViewModel(lk)), ((ISettings) SettingsDataService).PageSize);
        }

        /// <summary>
        /// Depends on CSV availability alone, even though the menu may also hold the import item.
        /// </summary>
        public override bool IsViewActionsButtonVisible => VersionStrategy.IsCsvPrintAvailable;

        /// <summary>
        /// Rebuilt on each read. The import item comes before the CSV item, and each is added only
        /// when the version strategy allows it.
        /// </summary>
        public override IList<ViewActionItem> ViewActionsButtonItems
        {
            get
            {
                var res = new List<ViewActionItem>();

                if (VersionStrategy.IsImportFromAnotherClientAvailable)
                {
                    res.Add(new ViewActionItem
                    {
                        Caption = LocksViewStrings.ImportLocksFromAnotherClientMenuCaption,
                        Command = _importFromAnotherClientCommand
                    });
                }

                if (VersionStrategy.IsCsvPrintAvailable)
                {
                    res.Add(new ViewActionItem
                    {
                        Caption = LocksViewStrings.CsvPrintMenuItemCaption,
                        Command = CsvPrintLocksCommand
                    });
                }
                
                return res;
            }
        }

        /// <summary>
        /// Reads straight from the data service, not from the paged view models.
        /// </summary>
        public IList<Lock> DataSource
        {
            get { return DataService.Locks; }
        }

        public override System.Windows.Controls.Control RegisterButtonsControl()
        {
            return new LocksListViewButtonControl();
        }

        public override void OnViewReady()
        {
            base.OnViewReady();
        }
        #endregion

        #region PropertyChanged handler
        /// <summary>
        /// Lets outside code ask for command availability to be re-evaluated after a property
        /// change.
        /// </summary>
        public void OnPropertyChanged()
        {
            raiseCommandCanExecuteChanged();
        }
        #endregion

        #region Commands
        /// <summary>
        /// Every field used by raiseCommandCanExecuteChanged must be assigned here, because that
        /// method calls them without null checks.
        /// </summary>
        private void initializeCommands()
        {
            _createLockCommand = new DelegateCommand<object>(onCreateLock, canCreateLock);
            _deleteLockCommand = new DelegateCommand<object>(onDeleteLock, canDeleteLock); 
            _manualConfigurationCommand = new DelegateCommand<object>(onManualConfiguration, canManualConfiguration);
            _autoConfigurationCommand = new DelegateCommand<object>(onAutoConfiguration, canAutoConfiguration);
            _scanQrCodeCommand = new DelegateCommand<object>(onScanQrCode, canScanQrCode);
            _saveCommand = new DelegateCommand<object>(onSave, canSave);
            _deleteAllLocksCommand = new DelegateCommand<object>(onDeleteAllLocks, canDeleteAllLocks);
            _initializeCommand = new DelegateCommand<object>(onInitialize, canInitialize);
            _csvPrintLocksCommand = new DelegateCommand(CsvPrintLocksExecute);
            _importFromAnotherClientCommand = new DelegateCommand(ImportFromAnotherClientExecute);
        }

        /// <summary>
        /// Delete-all, CSV print and import are not re-evaluated here. The first two are checked
        /// only when their own can-execute is queried, and the last two have no check at all.
        /// </summary>
        private void raiseCommandCanExecuteChanged()
        {
            _deleteLockCommand.RaiseCanExecuteChanged();
            _createLockCommand.RaiseCanExecuteChanged();
            _manualConfigurationCommand.RaiseCanExecuteChanged();
            _autoConfigurationCommand.RaiseCanExecuteChanged();
            _scanQrCodeCommand.RaiseCanExecuteChanged();
            _saveCommand.RaiseCanExecuteChanged();
            _initializeCommand.RaiseCanExecuteChanged();
        }
        #region InitializeCommand
        public ICommand InitializeCommand
        {
            get { return _initializeCommand; }
        }

        private void onInitialize(object arg)
        {
            // Nothing is initialized unless the user confirms.
            if (UiNotificationsService.RequireConfirmation(LocksViewStrings.InitializeAllLocksConfirmation))
            {
                DataService.InitializeHotelDoorLocks();
                UiNotificationsService.ShowInformation(LocksViewStrings.InitializeAllLocksCompletedMessage);
            }
        }

        private bool canInitialize(object arg)
        {
            // Availability depends only on the version strategy, not on the selection.
            return VersionStrategy.DoorModeManagementIsEnabled;
        }
        #endregion
        #region ManualConfiguration
        public ICommand ManualConfigurationCommand
        {
            get { return _manualConfigurationCommand; }
        }

        private void onManualConfiguration(object arg)
        {
            if (SelectedLock == null) return;

            // The selected lock's entity is edited in place by the dialog.
            var activated = ActivateDialogViewModel<LockManualConfigurationDialogViewModel>(
                vm => { vm.Target = SelectedLock.Lock; }
            );

            // The grid is refreshed only if the dialog was accepted. Commands are re-evaluated
            // either way.
            if (activated)
            {
                View.Refresh();
            }
            raiseCommandCanExecuteChanged();
        }

        private bool canManualConfiguration(object arg)
        {
            return SelectedLock != null;
        }
        #endregion
        #region AutoConfiguration
        public ICommand AutoConfigurationCommand
        {
            get { return _autoConfigurationCommand; }
        }

        private void onAutoConfiguration(object arg)
        {
            // A lock that already has a serial number is treated as configured. Declining the
            // confirmation leaves it untouched.
            if (!string.IsNullOrEmpty(SelectedLock.SerialNumber) && !UiNotificationsService.RequireConfirmation(LocksViewStrings.AutomaticLockConfiguration_LockAlreadyConfiguredConfirmation)) return;

            // One action object is shared by both dialogs. It asks for a lock search over this one
            // lock, without reading history.
            var action = new UnitDataTransmissionAction();
            action.Locks = new List<ILockPrgItem>();
            action.Locks.Add(DataService.CreateLockPrgItem(SelectedLock.Lock));
            action.DataTransmissionKind = UnitDataTransmissionKind.SearchLocks;
            action.ReadoutHistory = false;

            var activated = ActivateDialogViewModel<StartLockPrgDialogModel>(vm => {
                vm.DataTransmissionAction = action;
            });

            // If the start dialog is cancelled, the search dialog is never shown.
            if (!activated) return;

            // The search dialog stores its result on the same action object, and that result is
            // read below.
            activated = ActivateDialogViewModelCommon<SearchUnitDialogModel>(vm =>
            {
                vm.TransmissionAction = action;
            });
            
            if (activated)
            {
                // More than one found unit throws InvalidOperationException instead of picking
                // one. Otherwise the first found unit's parameters are applied to the lock.
                if (action.SearchResult.FoundUnits.Count > 1) throw new InvalidOperationException();
                var resultItem = action.SearchResult.FoundUnits[0];

                DataService.ApplyUnitParameters(SelectedLock.Lock, resultItem);
                View.Refresh();
            }
        }

        private bool canAutoConfiguration(object arg)
        {
            return SelectedLock != null;
        }
        #endregion
        #region ScanQrCode
        public ICommand ScanQrCodeCommand
        {
            get { return _scanQrCodeCommand; }
        }

        private void onScanQrCode(object arg)
        {
            // The callback runs with the scanned result and changes the selected lock.
            QrScanRunner.Run<UnitQrScanResultModel>(this,  r =>
            {
                // Results whose type IsUnit are rejected with an error, and the lock is left
                // unchanged.
                if (r.UnitType.IsUnit())
                {
                    UiNotificationsService.ShowError(
                        string.Format(LocksViewStrings.WrongScanUnitTypeMessage,
                                      r.UnitType.Format()));
                    return;
                }
                
                // Byte arrays are shown as two-digit uppercase hex joined by dots. Bytes 0x0A,
                // 0xFF, 0x03 become "0A.FF.03".
                SelectedLock.SerialNumber = string.Join(".", r.SerialNumber.Select(b => b.ToString("X2")));
                SelectedLock.Lock.MacAddress = string.Join(".", r.MacAddress.Select(b => b.ToString("X2")));
                SelectedLock.Lock.AesCode_n = r.AesCode;
                SelectedLock.ProductType = r.UnitType;

                View.Refresh();
            });
        }

        private bool canScanQrCode(object arg)
        {
            return SelectedLock != null;
        }
        #endregion
        #region CreateLock
        public ICommand CreateLockCommand
        {
            get { return _createLockCommand; }
        }

        private void onCreateLock(object arg)
        {
            // The lock is created in the data service before the dialog opens, so a cancelled
            // dialog has to roll it back.
            var newLock = DataService.CreateLock();
            var activated = ActivateDialogViewModel<LockManualConfigurationDialogViewModel>(
                vm => { vm.Target = newLock; });

            if (activated)
            {
                View.Refresh();
                var lockViewModel = new LockViewModel(newLock);
                PagedSource.Add(lockViewModel);
                // The new row is selected so the user sees the lock just added.
                View<LocksListView>().GridRowSelector.SelectRow(lockViewModel);
            }
            else
            {
                DataService.Rollback(newLock);
            }
        }

        /// <summary>
        /// Creation stops at the version's lock limit. With AvailableLocksCount 50, a list of 50
        /// locks disables the command.
        /// </summary>
        private bool canCreateLock(object arg)
        {
            return PagedSource != null && PagedSource.TotalLocksCount < VersionStrategy.AvailableLocksCount;
        }
        #endregion
        #region DeleteLock
        public ICommand DeleteLockCommand
        {
            get { return _deleteLockCommand; }
        }

        private void onDeleteLock(object arg)
        {
            // The confirmation text names the selected lock.
            if (UiNotificationsService.RequireConfirmation(string.Format(LocksViewStrings.DeleteLockConfirmationText, SelectedLock.Name)))
            {
                // The row index is read before removal and selected again afterwards. This moves
                // the selection to the row that took the deleted lock's place.
                var pos = View<LocksListView>().GridRowSelector.CurrentRowIndex;
                // The lock is deleted from the data service first, then from the paged list.
                DataService.DeleteLock(SelectedLock.Lock);
                PagedSource.Remove(SelectedLock);
                View.Refresh();
                View<LocksListView>().GridRowSelector.SelectRow(pos);
            }
        }

        private bool canDeleteLock(object arg)
        {
            return SelectedLock != null;
        }
        #endregion
        #region DeleteAllLocks
        public ICommand DeleteAllLocksCommand
        {
            get { return _deleteAllLocksCommand; }
        }

        private void onDeleteAllLocks(object arg)
        {
            // After confirmation, both the data service and the paged list are emptied.
            if (UiNotificationsService.RequireConfirmation(LocksViewStrings.DeleteAllLocksConfirmationText))
            {
                DataService.DeleteAllLocks();
                PagedSource.RemoveAll();
                View.Refresh();
            }
        }

        private bool canDeleteAllLocks(object arg)
        {
            // Disabled before the list is loaded and when it holds no locks.
            return PagedSource != null && PagedSource.TotalLocksCount != 0;
        }
        #endregion
        #region Save
        public override ICommand SaveCommand
        {
            get { return _saveCommand; }
        }

        private void onSave(object arg)
        {
            // Closing is allowed unless the user count check below fails. A failure from
            // SaveChanges does not reset this flag.
            _allowViewModelClose = true;
            // With 12 users and AvailableUsersCount 10, an error is shown, nothing is saved and
            // closing is blocked.
            if (DataService.Users.Count > VersionStrategy.AvailableUsersCount)
            {
                UiNotificationsService.ShowError(
                    string.Format(LocksViewStrings.LocksList_VirtualUsersCountError,
                        DataService.Users.Count, VersionStrategy.AvailableUsersCount)
                    );
                _allowViewModelClose = false;
                return;
            }
            DataService.SaveChanges();
        }

        private bool canSave(object arg)
        {
            // Enabled only while the data service reports unsaved lock changes.
            return DataService.LocksHaveChanges;
        }
        #endregion
        #region CsvPrintLocks
        public ICommand CsvPrintLocksCommand
        {
            get { return _csvPrintLocksCommand; }
        }

        private void CsvPrintLocksExecute()
        {
            // Writes a CSV through a file dialog. The callback runs with the chosen file.
            CsvPrintHelper.ExecuteFileDialog(
                LocksViewStrings.CsvPrintDataFileName,
                LocksViewStrings.CsvPrintSuccessMessage,
                UiNotificationsService,
                file =>
                {
                    // Exports every lock in the paged source, not just the current page. The timer
                    // lists include their leading null entries.
                    var printer = new CsvLocksPrinter
                    {
                        Locks = PagedSource.AllLocks.Select(lk => lk.Lock).ToList(),
                        PermanentTimersData = PermanentTimersSelector.ToList(),
                        OffsetTimersData = OffsetTimersSelector.ToList()
                    };

                    printer.PrintToFile(file);
                });
        }
        #endregion
        #endregion

        /// <summary>
        /// Registers imported locks with the data service and shows them in the list.
        /// </summary>
        private void addLocks(IList<Lock> locks)
        {
            try
            {
                // Begin and end update are paired in try/finally, so the view leaves update mode
                // even if adding a lock throws. Locks added before the failure stay added.
                View<LocksListView>().BeginUpdate();
            
                foreach (var lk in locks)
                {
                    // Each lock is registered with the data service first, then wrapped for
                    // display.
                    DataService.AddImportedLock(lk);
                    PagedSource.Add(new LockViewModel(lk));
                }
            }
            finally
            {
                View<LocksListView>().EndUpdate();
            }
        }

        /// <summary>
        /// Value and caption pair used for the unit type selectors.
        /// </summary>
        private class UnitTypeDescription
        {
            public ALROLIOUnitType Value { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// Value and caption pair used for the door mode selector.
        /// </summary>
        private class DoorModeDescription
        {
            public DoorMode Value { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// Holds the collection read from the data service when the functionality starts.
        /// </summary>
        private ObservableCollection<Lock> _locks;
        private PagedLocksSource _pagedSource;
        private LockViewModel _selectedLock;
        private DelegateCommand<object> _createLockCommand;
        private DelegateCommand<object> _deleteLockCommand;
        private DelegateCommand<object> _manualConfigurationCommand;
        private DelegateCommand<object> _autoConfigurationCommand;
        private DelegateCommand<object> _scanQrCodeCommand;
        private DelegateCommand<object> _saveCommand;
        private DelegateCommand<object> _deleteAllLocksCommand;
        private DelegateCommand<object> _initializeCommand;
        private DelegateCommand _csvPrintLocksCommand;
        private DelegateCommand _importFromAnotherClientCommand;
        /// <summary>
        /// False until onSave runs. It is set true there, then back to false when the user count
        /// limit is exceeded.
        /// </summary>
        private bool _allowViewModelClose;
        /// <summary>
        /// Returns the flag as onSave last left it, so it stays false until a save is attempted.
        /// </summary>
        public override bool FunctionalityClosing()
        {
            return _allowViewModelClose;
        }
    }
}
