/*
 * View model for a dialog that edits one lock and the list of units attached to it. OnInitView
 * wraps Target in a LockEditProxy and offers the host's network adapters. Commands then change the
 * unit list through a hardware search, manual entry, replacement or deletion, or they fill the
 * lock's own fields by auto-configuration, serial-number verification or a QR scan. Each added and
 * deleted unit is recorded with a Guid edit marker, and a replacement gives its delete and its add
 * the same marker. Accepting checks the unit type and the user limit, commits the lock, reassigns
 * the units and updates the virtual users of face recognition units; cancelling rolls back the
 * unit entities.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Unity;
using ALROLIO.Common;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Common.Modules.Common;
using ALROLIO.Dal;
using ALROLIO.Dal.Entities;
using ALROLIO.Dal.Helpers;
using ALROLIO.HW.Data;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common.QrScanner;
using ALROLIO.UI.Functionality.Common.ScanQrCodeModels;
using ALROLIO.UI.Functionality.Locks.EditProxies;
using ALROLIO.Versioning;
using CM = ALROLIO.Common.Modules;

namespace ALROLIO.UI.Functionality.Locks
{
    /// <summary>
    /// The generic base ties this model to its dialog view and to a LocksListViewModel parent. That
    /// parent supplies the data service, the timer service and the allowed unit types used below.
    /// </summary>
    internal class LockManualConfigurationDialogViewModel : DialogViewModel<LockManualConfigurationDialog, LocksListViewModel>
    {
        private bool _createLockMode;
        /// <summary>
        /// Entity being edited. It must be assigned before the view initializes, otherwise
        /// OnInitView throws InvalidOperationException. OnAutoConfiguration also reads it directly
        /// to build the lock programming item.
        /// </summary>
        public ALROLIO.Dal.Entities.Lock Target;
        private LockEditProxy _selectedLock;
        private ALROLIOUnitEditProxy _selectedUnit;

        private DelegateCommand<object> _acceptChanges;
        private DelegateCommand<object> _cancelChanges;
        private DelegateCommand<ALROLIOUnitType> _addUnitCommand;
        private DelegateCommand<object> _addUnitManuallyCommand;
        private DelegateCommand<object> _deleteUnitCommand;
        private DelegateCommand<object> _modifyUnitCommand;
        private DelegateCommand<object> _testSNCommand;
        private DelegateCommand<object> _autoConfiguration;

        [Dependency]
        public ISettingsService Settings { get; set; }

        [Dependency]
        public IUnitsInteractionService InteractionService { get; set; }

        [Dependency]
        public IUINotificationsService UiNotificationsService { get; set; }

        [Dependency]
        public IVersionStrategy VersionStrategy { get; set; }

        /// <summary>
        /// Resolved through ParentViewModel on every access, so the parent must be set before any
        /// unit operation or validation runs.
        /// </summary>
        public ILocksDataService LocksDataService
        {
            get { return ParentViewModel.DataService; }
        }

        public LockManualConfigurationDialogViewModel()
        {
            // Commands are built in the constructor so they exist before the view binds to them.
            // The two lists are already created by their field initializers, which run before this
            // body.
            initializeCommands();

            _deletedUnits.Clear();
            _addedUnits.Clear();
        }

        /// <summary>
        /// Called when the view is attached. After the defaults are applied here, AcceptChanges on
        /// the proxy makes them part of the starting state that canAccept later tests with
        /// HasChanges.
        /// </summary>
        protected override void OnInitView(LockManualConfigurationDialog view)
        {
            if (Target == null)
            {
                throw new System.InvalidOperationException();
            }

            var adapters = InteractionService.GetAvailableAdapters();
            AvailableAdapters = new List<NetworkAdapterProxy>(adapters.Select(a => new NetworkAdapterProxy(a)));

            _selectedLock = new LockEditProxy(Target, AvailableAdapters);
            // The handler is subscribed before the timer flag is set, so later product-type
            // changes keep the timer selection consistent with the type.
            _selectedLock.PropertyChanged += _selectedLock_PropertyChanged;
            _selectedLock.ALROLIOControlTimerPropertyEnabled = ALROLIO.Dal.Entities.LockExtension.IsALROLIOControlTimerEnabled(Target, _selectedLock.ProductType);

            // The first adapter is the default for a lock without one. Otherwise the value from the proxy stays.
            if (AvailableAdapters.Count > 0 && _selectedLock.NetworkAdapter == null)
            {
                _selectedLock.NetworkAdapter = AvailableAdapters[0];
            }

            _selectedLock.AcceptChanges();
        }

        /// <summary>
        /// Fires on any proxy property change but acts only on a unit type change. A timer that the
        /// new type does not support is cleared first, then the flag that enables the timer field
        /// is recomputed from the entity and the product type.
        /// </summary>
        private void _selectedLock_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Dal.Entities.EntityAttributes.Lock_UnitTypeTyped)
            {
                if (Lock.ALROLIOControlTimer != null && !ALROLIO.Dal.Entities.LockExtension.IsALROLIOControlTimerEnabled(Lock.Entity, Lock.ProductType))
                {
                    Lock.ALROLIOControlTimer = null;
                }

                Lock.ALROLIOControlTimerPropertyEnabled = ALROLIO.Dal.Entities.LockExtension.IsALROLIOControlTimerEnabled(Lock.Entity, Lock.ProductType);
            }
        }


        /// <summary>
        /// Pairs each unit proxy with an edit marker. A plain add or delete gets a fresh Guid,
        /// while a replacement passes one Guid to both lists so UpdateVirtualUsers can pair the old
        /// unit with the new one.
        /// </summary>
        private readonly List<Tuple<ALROLIOUnitEditProxy, Guid>> _deletedUnits = new List<Tuple<ALROLIOUnitEditProxy, Guid>>();
        private readonly List<Tuple<ALROLIOUnitEditProxy, Guid>> _addedUnits = new List<Tuple<ALROLIOUnitEditProxy, Guid>>();

        /// <summary>
        /// Records the deletion, removes the proxy from the lock's list and marks its entity
        /// deleted in the data service. Example: a unit added and then deleted in the same session
        /// leaves _addedUnits empty but keeps one entry in _deletedUnits.
        /// </summary>
        private void DeleteUnitReference(ALROLIOUnitEditProxy unit, Guid? editMarker = null)
        {
            _deletedUnits.Add(Tuple.Create(unit, editMarker.HasValue ? editMarker.Value : Guid.NewGuid()));

            // SingleOrDefault throws if the same proxy was recorded as added more than once.
            var addedUnit = _addedUnits.SingleOrDefault(u => u.Item1 == unit);

            if (addedUnit != null)
            {
                _addedUnits.Remove(addedUnit);
            }

            Lock.Units.Remove(unit);
            LocksDataService.MarkUnitDeleted(unit.Entity);
        }

        /// <summary>
        /// The data service validates the type and serial number against the lock. For a new unit
        /// targetUnit is null; during a replacement it is the entity being replaced. On failure the
        /// service's message is shown and false is returned.
        /// </summary>
        private bool TestUnitParameters(ALROLIOUnitType type, byte[] sn, ALROLIOUnit targetUnit)
        {
            string message;

            if (!LocksDataService.TestUnitParameters(Lock.Entity, type, sn, targetUnit, out message))
            {
                UiNotificationsService.ShowError(string.Format(LocksViewStrings.UnitParametersCannotBeAppliedMessage, message));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Opens the manual unit dialog on a fresh proxy, with CheckUnitData as its validator. If
        /// the dialog is confirmed and the parameters pass, a new proxy built from the entered
        /// values is appended to Lock.Units. The entered proxy itself is not added. The method
        /// returns null in every path.
        /// </summary>
        private ALROLIOUnitEditProxy CreateUnitReference()
        {
            ALROLIOUnitEditProxy newUnitPrx = new ALROLIOUnitEditProxy();

            if (ActivateDialogViewModel(ParentViewModel, (UnitManualConfigurationDialogViewModel vm) =>
            {
                vm.Unit = newUnitPrx;
                vm.CheckUnitData = CheckUnitData;
            }))
            {
                if (TestUnitParameters(newUnitPrx.ProductType, newUnitPrx.SerialNumber_b, null))
                {
                    Lock.Units.Add(CreateUnitReference(newUnitPrx.ProductType, newUnitPrx.SerialNumber_b, newUnitPrx.MacAddress_b,
                                                       newUnitPrx.AesCode_n, newUnitPrx.Name));
                }
            }

            return null;
        }

        /// <summary>
        /// Creates the unit entity through the data service, names it, wraps it and records it in
        /// _addedUnits. It does not add the proxy to Lock.Units; each caller either appends it or
        /// inserts it at a chosen index.
        /// </summary>
        private ALROLIOUnitEditProxy CreateUnitReference(ALROLIOUnitType type, byte[] sn, byte[] macAddress, byte[] aesCode,
                                                     string name, Guid? editMarker = null)
        {
            ALROLIOUnit unit = LocksDataService.CreateALROLIOUnitReference(type, sn, macAddress, aesCode);
            unit.Name = name;
            var result = new ALROLIOUnitEditProxy(unit);

            _addedUnits.Add(Tuple.Create(result, editMarker.HasValue ? editMarker.Value : Guid.NewGuid()));

            return result;
        }

        /// <summary>
        /// The dialog edits a clone whose changes are accepted first, so the target is untouched if
        /// the dialog is cancelled or the test fails; both cases return null. On success the old
        /// unit is deleted and a new one is created under one shared edit marker.
        /// </summary>
        private ALROLIOUnitEditProxy ReplaceUnitReference(ALROLIOUnitEditProxy target)
        {
            ALROLIOUnitEditProxy newUnitPrx = (ALROLIOUnitEditProxy)target.Clone();
            newUnitPrx.AcceptChanges();

            if (ActivateDialogViewModel(ParentViewModel, (UnitManualConfigurationDialogViewModel vm) =>
            {
                vm.Unit = newUnitPrx;
                vm.CheckUnitData = CheckUnitData;
            }))
            {
                if (!TestUnitParameters(newUnitPrx.ProductType, newUnitPrx.SerialNumber_b, target.Entity))
                {
                    return null;
                }
            }
            else
            {
                return null;
            }

            var editMarker = Guid.NewGuid();
            // The index is taken before DeleteUnitReference removes the target. Example: target at
            // index 2 of 4 leaves 3 items, and the new proxy is inserted back at index 2.
            int i = Lock.Units.IndexOf(target);

            // Remove and add again!)
            DeleteUnitReference(target, editMarker);

            var result = CreateUnitReference(newUnitPrx.ProductType,
                                             newUnitPrx.SerialNumber_b, newUnitPrx.MacAddress_b,
                                             newUnitPrx.AesCode_n, newUnitPrx.Name, editMarker);

            Lock.Units.Insert(i, result);

            return result;
        }

        /// <summary>
        /// Only KeyPad, ReadUnit and FaceRecognition map to a search kind; any other type throws
        /// NotSupportedException. A programming-start dialog runs first, and the search runs only
        /// if it was confirmed.
        /// </summary>
        private ALROLIOUnitEditProxy FindUnitReference(ALROLIOUnitType arg)
        {
            UnitDataTransmissionAction action = new UnitDataTransmissionAction { Locks = null };

            switch (arg)
            {
                case ALROLIOUnitType.KeyPad:
                    action.DataTransmissionKind = UnitDataTransmissionKind.SearchKeyPad;
                    break;
                case ALROLIOUnitType.ReadUnit:
                    action.DataTransmissionKind = UnitDataTransmissionKind.SearchReadUnit;
                    break;
                case ALROLIOUnitType.FaceRecognition:
                    action.DataTransmissionKind = UnitDataTransmissionKind.SearchFaceUnit;
                    break;
                default:
                    throw new NotSupportedException();
            }

            if (!ActivateDialogViewModelCommon((StartLockPrgDialogModel vm) =>
            {
                vm.DataTransmissionAction = action;
            }))
            {
                return null;
            }

            if (ActivateDialogViewModelCommon((SearchUnitDialogModel vm) =>
            {
                vm.TransmissionAction = action;
                vm.CheckUnitData = CheckUnitData;
            }))
            {
                // On a confirmed search the first found unit is taken, so a confirmed dialog is
                // expected to leave at least one result. Units found this way get a null name.
                var unit = action.SearchResult.FoundUnits[0];

                if (TestUnitParameters(unit.UnitType, unit.SerialNumber, null))
                {
                    ALROLIOUnitEditProxy result = CreateUnitReference(unit.UnitType, unit.SerialNumber,
                                                                  unit.MacAddress, unit.AesCode, null);

                    Lock.Units.Add(result);
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Selection moves to the new proxy because the old one is no longer in the list.
        /// </summary>
        private void ModifyExistingUnitReference()
        {
            var newUnit = ReplaceUnitReference(SelectedUnit);

            if (newUnit != null)
            {
                SelectedUnit = newUnit;
            }
        }

        /// <summary>
        /// The lock proxy is committed first. Then every deleted unit is passed to AssignUnitToLock
        /// with true and every added unit with false; a replaced unit appears once in each loop.
        /// Virtual users are adjusted last.
        /// </summary>
        private void AcceptChanges()
        {
            Lock.AcceptChanges();

            foreach (var unit in _deletedUnits.Select(u => u.Item1))
            {
                LocksDataService.AssignUnitToLock(Lock.Entity, unit.Entity, true);
            }

            foreach (var unit in _addedUnits.Select(u => u.Item1))
            {
                LocksDataService.AssignUnitToLock(Lock.Entity, unit.Entity, false);
            }

            UpdateVirtualUsers();
        }

        /// <summary>
        /// Only face recognition units are considered, and they are matched by edit marker. A
        /// deletion with no matching add deletes the virtual user, a matched pair renames it from
        /// the old serial to the new one, and an add with no matching deletion creates one.
        /// Example: replacing face unit A with face unit B gives one UpdateVirtualUser(A, B).
        /// Replacing A with a KeyPad deletes A's user, because the KeyPad is filtered out of the
        /// adds.
        /// </summary>
        private void UpdateVirtualUsers()
        {
            var delUesrUnits = _deletedUnits.Where(u => u.Item1.ProductType == ALROLIOUnitType.FaceRecognition).ToArray();
            var delEditMarks = delUesrUnits.Select(u => u.Item2).ToArray();
            var addUesrUnits = _addedUnits.Where(u => u.Item1.ProductType == ALROLIOUnitType.FaceRecognition).ToArray();
            var addEditMarks = addUesrUnits.Select(u => u.Item2).ToArray();

            foreach (var u in delUesrUnits.Where(u => !addEditMarks.Contains(u.Item2)))
            {
                LocksDataService.DeleteVirtualUser(u.Item1.SerialNumber);
            }

            foreach (var unit in delUesrUnits.Where(u => addEditMarks.Contains(u.Item2)))
            {
                // Single expects exactly one added face unit per shared marker, which holds
                // because each replacement uses its own new Guid.
                var addUnit = addUesrUnits.Single(u => u.Item2 == unit.Item2);
                LocksDataService.UpdateVirtualUser(unit.Item1.SerialNumber, addUnit.Item1.SerialNumber);
            }

            foreach (var u in addUesrUnits.Where(u => !delEditMarks.Contains(u.Item2)))
            {
                LocksDataService.AddVirtualUser(u.Item1.SerialNumber);
            }
        }

        private void cancelChanges()
        {
            // Units still in the list and units deleted in this session are rolled back. Proxies
            // without an entity have nothing to roll back.
            foreach (ALROLIOUnitEditProxy unit in Lock.Units)
            {
                if (unit.Entity != null)
                {
                    LocksDataService.Rollback(unit.Entity);
                }
            }

            foreach (var unit in _deletedUnits.Select(u => u.Item1))
            {
                if (unit.Entity != null)
                {
                    LocksDataService.Rollback(unit.Entity);
                }
            }
        }

        /// <summary>
        /// Net change in face recognition units, added minus deleted, projected onto the current
        /// user count. Example: 8 users with 2 added and 1 deleted gives 9; if AvailableUsersCount
        /// is 8 the error text is returned. Null means the limit is respected.
        /// </summary>
        private string CheckUsersCount()
        {
            int createdUsers = _addedUnits.Where(u => u.Item1.ProductType == ALROLIOUnitType.FaceRecognition).Count() -
                               _deletedUnits.Where(u => u.Item1.ProductType == ALROLIOUnitType.FaceRecognition).Count();

            if (LocksDataService.Users.Count + createdUsers > VersionStrategy.AvailableUsersCount)
            {
                return string.Format(LocksViewStrings.LockEdit_VirtualUsersCountError, VersionStrategy.AvailableUsersCount);
            }

            return null;
        }

        /// <summary>
        /// Validator handed to the unit dialogs. Units that are not face recognition always pass.
        /// For a face unit, the name derived from the serial number must not match an existing
        /// user's nickname; otherwise the formatted error text is returned.
        /// </summary>
        private string CheckUnitData(byte[] serialNumber, ALROLIOUnitType type)
        {
            if (type != ALROLIOUnitType.FaceRecognition)
            {
                return null;
            }

            var nickName = VirtualUserHelper.SerialNumberToName(serialNumber);

            if (LocksDataService.Users.Any(u => u.NickName == nickName))
            {
                return string.Format(LocksViewStrings.LockEdit_VirtualUsersNicknameError, nickName);
            }

            return null;
        }

        /// <summary>
        /// Filled in OnInitView, so it is null before the view is initialized.
        /// </summary>
        public IList<NetworkAdapterProxy> AvailableAdapters { get; private set; }


        public IEnumerable<int> SafeLockDelayTimeRange
        {
            get { return Dal.Entities.Lock.SafeLockDelayTimeRange_Min; }
        }

        public IEnumerable AllowedUnitTypes
        {
            get { return ParentViewModel.AllowedExecutiveUnitTypes; }
        }

        /// <summary>
        /// Builds a fresh list on every read. The entry at index 0 pairs a placeholder caption with
        /// a null timer, so the selector can express no timer.
        /// </summary>
        public IEnumerable<Tuple<string, Timer>> ALROLIOControlTimersSelector
        {
            get
            {
                var result = (from t in ParentViewModel.TimerDataService.GetDetachedTimers(IntervalTimerType.ALROLIOControl)
                              select new Tuple<string, Timer>(t.Name, t)).ToList();

                result.Insert(0, new Tuple<string, Timer>("<" + LocksViewStrings.NullAttributeString + ">", null));

                return result;
            }
        }

        public IEnumerable CycleTime_AllowedStdValues
        {
            get { return SwitchingTimeFunction.CycleTime_StdRange; }
        }

        public IEnumerable CycleTime_AllowedMinValues
        {
            get { return SwitchingTimeFunction.CycleTime_MinutesRange; }
        }

        public IEnumerable CycleTime_AllowedSecValues
        {
            get { return SwitchingTimeFunction.CycleTime_SecondsRange; }
        }

        public bool CreateLockMode
        {
            get { return _createLockMode; }
        }

        public LockEditProxy Lock
        {
            get { return _selectedLock; }
            private set
            {
                _selectedLock = value;
                RaisePropertyChanged("Lock");
            }
        }

        /// <summary>
        /// Same list as Lock.Units, read through the backing field, so it is null until OnInitView
        /// has run.
        /// </summary>
        public System.ComponentModel.IBindingList Units
        {
            get { return _selectedLock.Units; }
        }

        public ALROLIOUnitEditProxy SelectedUnit
        {
            get
            {
                return _selectedUnit;
            }

            set
            {
                _selectedUnit = value;
                RaisePropertyChanged("SelectedUnit");
            }
        }

        /// <summary>
        /// Set from outside this class. It gates both the serial-number test and acceptance.
        /// </summary>
        public bool IsSerialNumberValid { get; set; }

        /// <summary>
        /// Each command pairs an execute handler with a can-execute check. The scan command uses
        /// the parameterless DelegateCommand type.
        /// </summary>
        private void initializeCommands()
        {
            _acceptChanges = new DelegateCommand<object>(onAcceptChanges, canAccept);
            _cancelChanges = new DelegateCommand<object>(onCancelChanges, canCancel);
            _addUnitCommand = new DelegateCommand<ALROLIOUnitType>(onAddUnit, canAddUnit);
            _deleteUnitCommand = new DelegateCommand<object>(onDeleteUnitCommand, canDeleteUnit);
            _addUnitManuallyCommand = new DelegateCommand<object>(onAddUnitManually, canAddUnitManually);
            _modifyUnitCommand = new DelegateCommand<object>(onModifyUnit, canModifyUnit);
            _testSNCommand = new DelegateCommand<object>(onTestSN, canTestSN);
            _autoConfiguration = new DelegateCommand<object>(OnAutoConfiguration, canAutoConfiguration);
            _scanSerialNumberAndMacAddress = new DelegateCommand(OnScanSerialNumberAndMacAddress, AlwaysCan);
        }

        public ICommand AutoConfiguration
        {
            get
            {
                return _autoConfiguration;
            }
        }

        public ICommand ScanSerialNumberAndMacAddress
        {
            get
            {
                return _scanSerialNumberAndMacAddress;
            }
        }

        /// <summary>
        /// Searches for the lock itself, using a programming item built from Target and no history
        /// readout. The programming-start dialog must be confirmed before the search dialog opens.
        /// </summary>
        private void OnAutoConfiguration(object arg)
        {
            UnitDataTransmissionAction action = new UnitDataTransmissionAction
            {
                Locks = new List<ALROLIO.Common.Modules.Common.ILockPrgItem> { LocksDataService.CreateLockPrgItem(Target) },
                DataTransmissionKind = UnitDataTransmissionKind.SearchLocks,
                ReadoutHistory = false
            };

            if (!ActivateDialogViewModelCommon((StartLockPrgDialogModel vm) =>
            {
                vm.DataTransmissionAction = action;
            }))
            {
                return;
            }

            if (ActivateDialogViewModelCommon((SearchUnitDialogModel vm) =>
            {
                vm.TransmissionAction = action;
            }))
            {
                // More than one found unit throws, and FoundUnits[0] assumes that a confirmed
                // search found at least one.
                if (action.SearchResult.FoundUnits.Count > 1)
                {
                    throw new System.InvalidOperationException();
                }

                UnitSearchResultItem parameters = action.SearchResult.FoundUnits[0];
                applyUnitParameters(parameters);
            }
        }

        /// <summary>
        /// Accepts only the lock types AWE, STE and SafeUnit and throws for any other. The serial
        /// number is split into four string parts and the MAC address into six, so ToStrings must
        /// return at least that many. Timer settings are copied only when the search result defines
        /// them; otherwise the lock keeps its current values.
        /// </summary>
        private void applyUnitParameters(UnitSearchResultItem parameters)
        {
            if (parameters == null)
            {
                throw new System.ArgumentNullException("parameters");
            }

            if (parameters.UnitType != ALROLIOUnitType.AWE &&
                parameters.UnitType != ALROLIOUnitType.STE &&
                parameters.UnitType != ALROLIOUnitType.SafeUnit)
            {
                throw new System.InvalidOperationException("Invalid unit type parameter");
            }

            // Apply serial number
            var serialNumberStrings = parameters.SerialNumber.ToStrings();
            Lock.SerialNumber_q1 = serialNumberStrings[0];
            Lock.SerialNumber_q2 = serialNumberStrings[1];
            Lock.SerialNumber_q3 = serialNumberStrings[2];
            Lock.SerialNumber_q4 = serialNumberStrings[3];


            // Apply mac address
            var macAddressStrings = parameters.MacAddress.ToStrings();
            Lock.MacAddress_q1 = macAddressStrings[0];
            Lock.MacAddress_q2 = macAddressStrings[1];
            Lock.MacAddress_q3 = macAddressStrings[2];
            Lock.MacAddress_q4 = macAddressStrings[3];
            Lock.MacAddress_q5 = macAddressStrings[4];
            Lock.MacAddress_q6 = macAddressStrings[5];

            // Unit type
            Lock.ProductType = parameters.UnitType;

            // Timers
            if (parameters.SwitchingTimeFunction.IsDefined)
            {
                Lock.SwitchingTimeFunction.UseRandomFunction = parameters.SwitchingTimeFunction.UseRandomFunction;
                Lock.SwitchingTimeFunction.CycleTime_Minutes = parameters.SwitchingTimeFunction.CycleTime_Minutes;
                Lock.SwitchingTimeFunction.CycleTime_Seconds = parameters.SwitchingTimeFunction.CycleTime_Seconds;
                Lock.SwitchingTimeFunction.CycleTime_Std = parameters.SwitchingTimeFunction.CycleTime_Std;
            }
        }

        private bool canAutoConfiguration(object arg)
        {
            return true;
        }

        private DelegateCommand _scanSerialNumberAndMacAddress;
        /// <summary>
        /// A scanned code whose type reports IsUnit is rejected with an error. Otherwise serial
        /// number, MAC, AES code and type are copied into the lock in one step.
        /// </summary>
        private void OnScanSerialNumberAndMacAddress()
        {
            QrScanRunner.Run<UnitQrScanResultModel>(this, (r) =>
            {
                if (r.UnitType.IsUnit())
                {
                    UiNotificationsService.ShowError(string.Format(LocksViewStrings.WrongScanUnitTypeMessage,
                                                                        r.UnitType.Format()));
                }
                else
                {
                    Lock.SerialNumber_n = r.SerialNumber;
                    Lock.MacAddress_n = r.MacAddress;
                    Lock.AesCode_n = r.AesCode;
                    Lock.ProductType = r.UnitType;
                }
            });
        }

        private bool AlwaysCan()
        {
            return true;
        }

        public ICommand TestSerialNumberCommand
        {
            get
            {
                return _testSNCommand;
            }
        }

        /// <summary>
        /// Runs a SearchLocks transmission with an empty lock list, then a verification dialog
        /// filled with the lock's current name, type and serial number.
        /// </summary>
        private void onTestSN(object arg)
        {
            UnitDataTransmissionAction action = new UnitDataTransmissionAction();
            action.Locks = new List<ALROLIO.Common.Modules.Common.ILockPrgItem>();
            action.DataTransmissionKind = UnitDataTransmissionKind.SearchLocks;
            action.ReadoutHistory = false;

            if (!ActivateDialogViewModelCommon((StartLockPrgDialogModel vm) =>
            {
                vm.DataTransmissionAction = action;
            }))
            {
                return;
            }

            if (ActivateDialogViewModelCommon((VerifyUnitParametersDialogModel vm) =>
            {
                vm.TransmissionAction = action;
                vm.UnitName = Lock.Name;
                vm.UnitType = Lock.ProductType;
                vm.UnitSerialNumber = Lock.SerialNumber_n;
                vm.UnitSerialString = Lock.SerialNumber;
            }))
            {
                // Value throws if the verification left no type. A detected SafeUnit is refused
                // unless the application runs from a removable medium.
                var unitType = action.VerifyResult.UnitType.Value;

                if (!DirectoryHelper.IsApplicationOnRemovableMedium && unitType == ALROLIOUnitType.SafeUnit)
                {
                    UiNotificationsService.ShowError(LocksViewStrings.ManualConfigurationDlg_DetectedTypeOfUnitIsSafeUnitErrorMessage);
                    return;
                }

                // A differing type is accepted only if it is AWE, STE or SafeUnit and the user
                // confirms it. Only then are the channel id and the detected type written to the
                // lock.
                if (unitType != Lock.ProductType)
                {
                    if (unitType != ALROLIOUnitType.AWE &&
                        unitType != ALROLIOUnitType.STE &&
                        unitType != ALROLIOUnitType.SafeUnit)
                    {
                        UiNotificationsService.ShowError(LocksViewStrings.ManualConfigurationDlg_DetectedTypeOfUnitIsWrongMessage);
                        return;
                    }
                    else
                    {
                        if (!UiNotificationsService.RequireConfirmation(LocksViewStrings.ManualConfigurationDlg_DetectedTypeOfUnitIsDifferMessage))
                        {
                            return;
                        }
                    }
                }

                Lock.ChannelId = action.VerifyResult.ChannelId.Value;
                Lock.ProductType = unitType;
            }
        }

        /// <summary>
        /// The test can run only on a serial number marked valid.
        /// </summary>
        private bool canTestSN(object arg)
        {
            return IsSerialNumberValid;
        }

        public ICommand ModifyUnitCommand
        {
            get
            {
                return _modifyUnitCommand;
            }
        }

        /// <summary>
        /// The can-execute check requires a selection, so ReplaceUnitReference always receives a
        /// unit from the list.
        /// </summary>
        private void onModifyUnit(object arg)
        {
            ModifyExistingUnitReference();
        }

        private bool canModifyUnit(object arg)
        {
            return SelectedUnit != null;
        }

        public ICommand AddUnitManuallyCommand
        {
            get
            {
                return _addUnitManuallyCommand;
            }
        }

        /// <summary>
        /// Because the creation method returns null, the selection is left as it was after a manual
        /// add.
        /// </summary>
        private void onAddUnitManually(object arg)
        {
            var newUnit = CreateUnitReference();

            if (newUnit != null)
            {
                SelectedUnit = newUnit;
            }
        }

        private bool canAddUnitManually(object arg)
        {
            return true;
        }

        public ICommand DeleteUnitCommand
        {
            get
            {
                return _deleteUnitCommand;
            }
        }

        /// <summary>
        /// The confirmation text shows the selected unit's name and serial number. The deletion
        /// happens only if the user confirms.
        /// </summary>
        private void onDeleteUnitCommand(object arg)
        {
            if (UiNotificationsService.RequireConfirmation(string.Format(LocksViewStrings.ManualConfigurationDlg_DeleteUnitConfirmation,
                                                                         SelectedUnit.Name, SelectedUnit.SerialNumber)))
            {
                DeleteUnitReference(SelectedUnit);
            }
        }

        private bool canDeleteUnit(object arg)
        {
            return SelectedUnit != null;
        }

        public ICommand AddUnitCommand
        {
            get
            {
                return _addUnitCommand;
            }
        }

        /// <summary>
        /// The command parameter picks the unit type to search for; types without a search kind
        /// throw inside FindUnitReference.
        /// </summary>
        private void onAddUnit(ALROLIOUnitType arg)
        {
            var newUnit = FindUnitReference(arg);

            if (newUnit != null)
            {
                SelectedUnit = newUnit;
            }
        }

        private bool canAddUnit(ALROLIOUnitType arg)
        {
            return true;
        }

        public ICommand AcceptChangesCommand
        {
            get
            {
                return _acceptChanges;
            }
        }

        /// <summary>
        /// The unit type is derived from the serial number, not from the edited type field. An
        /// unknown type is refused. A SafeUnit serial is allowed only on a removable medium and,
        /// after confirmation, forces the SafeUnit type. A non-safe serial on a SafeUnit lock
        /// resets the type to unspecified after confirmation.
        /// </summary>
        private void onAcceptChanges(object arg)
        {
            ALROLIOUnitType unitType = InteractionService.GetUnitType(Lock.SerialNumber_n);

            if (unitType == ALROLIOUnitType.UnspecifiedType)
            {
                UiNotificationsService.ShowError(LocksViewStrings.ManualConfigurationDlg_UnknownUnitTypeErrorMessage);
                return;
            }

            if (unitType == ALROLIOUnitType.SafeUnit)
            {
                if (!DirectoryHelper.IsApplicationOnRemovableMedium)
                {
                    UiNotificationsService.ShowError(LocksViewStrings.ManualConfigurationDlg_SerialNumberSafeUnitCreateError);
                    return;
                }
                else
                {
                    if (Lock.ProductType != ALROLIOUnitType.SafeUnit)
                    {
                        if (!UiNotificationsService.RequireConfirmation(
                             string.Format(LocksViewStrings.ManualConfigurationDlg_SerialNumberSafeUnitTypeReplaceConfirmation,
                                           LocksViewStrings.UnitTypeSafeUnitCaption)))
                        {
                            return;
                        }

                        Lock.ProductType = ALROLIOUnitType.SafeUnit;
                    }
                }
            }
            else
            {
                if (Lock.ProductType == ALROLIOUnitType.SafeUnit)
                {
                    if (!UiNotificationsService.RequireConfirmation(
                        string.Format(LocksViewStrings.ManualConfigurationDlg_SerialNumberNotSafeUnitTypeReplaceConfirmation,
                                      LocksViewStrings.UnitTypeUnspecifiedCaption)))
                    {
                        return;
                    }

                    Lock.ProductType = ALROLIOUnitType.UnspecifiedType;
                }
            }

            // The user limit is checked last, after all type prompts, so nothing is committed if
            // either check fails.
            var error = CheckUsersCount();
            if (error != null)
            {
                UiNotificationsService.ShowError(error);
                return;
            }

            AcceptChanges();
            // DialogResult is set before Close because onCancelChanges returns at once when it is
            // true, which keeps a close event from running the cancel path after a commit.
            View.DialogResult = true;
            View.Close();
        }

        /// <summary>
        /// The MAC address is valid only if all six parts are empty or every part is exactly two
        /// hex digits. Example: "0A" passes, "A" fails, and a mix of empty and filled parts fails.
        /// Lock errors, unchanged state, an invalid serial number or AES validation errors also
        /// block acceptance. The method reads View, so the view must be attached.
        /// </summary>
        private bool canAccept(object arg)
        {
            var arr = new List<string> { Lock.MacAddress_q1, Lock.MacAddress_q2, Lock.MacAddress_q3, Lock.MacAddress_q4, Lock.MacAddress_q5, Lock.MacAddress_q6 };
            var re = new System.Text.RegularExpressions.Regex("^[0-9A-Fa-f]{2}$");
            bool isCorrectMac = arr.All(string.IsNullOrEmpty) || arr.All(re.IsMatch);
            bool isAesCodeProvided = !View.AesCodeEditor.HasValidationErrors;

            return string.IsNullOrEmpty(Lock.Error) && Lock.HasChanges() && IsSerialNumberValid && isCorrectMac && isAesCodeProvided;
        }

        public ICommand CancelChangesCommand
        {
            get
            {
                return _cancelChanges;
            }
        }

        /// <summary>
        /// After a successful accept this does nothing. Called without CancelEventArgs it only
        /// closes the view. With closing arguments, a lock that has changes asks for confirmation:
        /// declining sets Cancel so the dialog stays open, and confirming rolls back the units.
        /// Units are rolled back only when the lock proxy reports changes.
        /// </summary>
        private void onCancelChanges(object arg)
        {
            if (View.DialogResult == true)
            {
                return;
            }

            var e = arg as System.ComponentModel.CancelEventArgs;

            if (e == null)
            {
                View.Close();
                return;
            }

            if (Lock.HasChanges())
            {
                if (!UiNotificationsService.RequireConfirmation(LocksViewStrings.ManualConfigurationDlg_CancelConfirmation))
                {
                    if (e != null)
                    {
                        e.Cancel = true;
                    }

                    return;
                }

                cancelChanges();
            }

            View.DialogResult = false;
        }

        private bool canCancel(object arg)
        {
            return true;
        }
    }
}
