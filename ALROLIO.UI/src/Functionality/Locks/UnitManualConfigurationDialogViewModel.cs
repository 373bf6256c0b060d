/*
 * View model for a dialog where a non-lock unit is entered by hand or from a QR scan, tested
 * against the device, and optionally given a new admin code. Edits go into the Unit proxy. The
 * test command opens StartLockPrgDialogModel with a search action, then
 * VerifyUnitParametersDialogModel on that same action, and copies the detected type and channel
 * back into Unit. Accept runs the optional CheckUnitData callback and closes with true. Unit must
 * be set before any command is evaluated, since their can-execute checks read it.
 */
namespace ALROLIO.UI.Functionality.Locks
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;
    using ALROLIO.Common;
    using ALROLIO.Common.Exceptions;
    using ALROLIO.UI.Functionality.Common.ChangePasswordDialog;
    using ALROLIO.UI.Functionality.Common.QrScanner;
    using ALROLIO.UI.Functionality.Common.ScanQrCodeModels;
    using ALROLIO.UI.Functionality.Locks.EditProxies;

    using Unity;

    using ALROLIO.Common.ExceptionHandling;
    using ALROLIO.Common.Modules.BlServices;
    using ALROLIO.Dal.Entities;
    using ALROLIO.UI.Common;
    using StartLockPrgResources = Localization.LocalizationFiles.UI.LocksViewStrings;

    internal class UnitManualConfigurationDialogViewModel : DialogViewModel<UnitManualConfigurationDialog, LocksListViewModel>
    {
        private DelegateCommand _acceptChanges;
        private DelegateCommand _cancelChanges;
        private DelegateCommand _testSnCommand;
        private DelegateCommand _changeReadUnitAdminCodeCommand;

        private DelegateCommand _scanQrCodeCommand;

        [Dependency]
        public IUnitsInteractionService UnitsInteractionService { get; set; }

        [Dependency]
        public IUINotificationsService UINotificationService { get; set; }

        [Dependency]
        public ISettingsService SettingsService { get; set; }

        public UnitManualConfigurationDialogViewModel()
        {
            // Starts false, which keeps the test and admin-code commands disabled until it becomes
            // true.
            IsSerialNumberValid = false; //test this attribute if test-SN-button is pressed
            InitializeCommands();
        }

        protected override void OnInitView(UnitManualConfigurationDialog view)
        {
        }

        /// <summary>
        /// Edit proxy that every command reads and writes. CanTestSn, CanAccept and
        /// CanChangeReadUnitAdminCode dereference it.
        /// </summary>
        public ALROLIOUnitEditProxy Unit { get; set; }

        public System.Collections.IEnumerable AllowedUnitTypes
        {
            get
            {
                // Taken from the parent view model, so ParentViewModel must be set before the view
                // binds to this.
                return ParentViewModel.AllowedUnitTypes;
            }
        }
        public bool IsSerialNumberValid { get; set; }

        private void InitializeCommands()
        {
            _acceptChanges = new DelegateCommand(OnAcceptChanges, CanAccept);
            _cancelChanges = new DelegateCommand(OnCancelChanges);
            _testSnCommand = new DelegateCommand(OnTestSn, CanTestSn);
            _scanQrCodeCommand = new DelegateCommand(OnScanQrCode, CanScanQrCode);
            _changeReadUnitAdminCodeCommand = new DelegateCommand(OnChangeReadUnitAdminCode, CanChangeReadUnitAdminCode);
        }

        public ICommand ScanQrCodeCommand
        {
            get
            {
                return _scanQrCodeCommand;
            }
        }

        private bool CanScanQrCode()
        {
            return true;
        }

        private void OnScanQrCode()
        {
            // A scanned lock type is rejected with an error and leaves Unit untouched. Any other
            // type has its serial number, MAC address, AES code and type copied into Unit.
            QrScanRunner.Run<UnitQrScanResultModel>(this, delegate(UnitQrScanResultModel r)
            {
                if (ALROLIOUnitTypeExtension.IsLock(r.UnitType))
                {
                    UINotificationService.ShowError(string.Format(StartLockPrgResources.WrongScanUnitTypeMessage, r.UnitType.Format()));
                    return;
                }

                Unit.SerialNumber_b = r.SerialNumber;
                Unit.MacAddress_b = r.MacAddress;
                Unit.AesCode_n = r.AesCode;
                Unit.ProductType = r.UnitType;
            });
        }

        public ICommand TestSerialNumberCommand
        {
            get
            {
                return _testSnCommand;
            }
        }

        /// <summary>
        /// Maps the unit type to a search kind. Other types throw NotSupportedException, but
        /// CanTestSn enables this command only for the three mapped types. The empty Locks list
        /// makes the start dialog show the blank lock captions.
        /// </summary>
        private void OnTestSn()
        {
            UnitDataTransmissionAction action;
            action = new UnitDataTransmissionAction
            {
                Locks = new List<ALROLIO.Common.Modules.Common.ILockPrgItem>()
            };
            switch (Unit.ProductType)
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
            // With ReadoutHistory false, history readout stays disabled in the start dialog.
            action.ReadoutHistory = false;
            var act = action;
            // The verification dialog runs only when the start dialog reports true. It gets the
            // same action object, which now holds the chosen adapter and admin code.
            if (ActivateDialogViewModelCommon<StartLockPrgDialogModel>(vm =>
            {
                vm.DataTransmissionAction = act;
            }))
            {
                //run VerifyUnitParametersDialog
                if (ActivateDialogViewModelCommon<VerifyUnitParametersDialogModel>(delegate(VerifyUnitParametersDialogModel vm)
                {
                    vm.TransmissionAction = action;
                    vm.UnitName = Unit.Name;
                    vm.UnitSerialNumber = Unit.SerialNumber_b;
                    vm.UnitSerialString = Unit.SerialNumber;
                    vm.UnitType = Unit.ProductType;
                }))
                {
                    // Nullable .Value throws when UnitType or ChannelId is null, so this depends
                    // on the verification filling VerifyResult. A detected type that differs is
                    // rejected if it is not a testable type. Otherwise the user must confirm, and
                    // a refusal leaves Unit unchanged.
                    var type = action.VerifyResult.UnitType.Value;
                    if (type != Unit.ProductType)
                    {
                        if (!IsValidUnitType(type))
                        {
                            UINotificationService.ShowError(ALROLIO.Localization.LocalizationFiles.UI.LocksViewStrings.ManualConfigurationDlg_DetectedTypeOfUnitIsWrongMessage);
                            return;
                        }

                        if (!UINotificationService.RequireConfirmation(ALROLIO.Localization.LocalizationFiles.UI.LocksViewStrings.ManualConfigurationDlg_DetectedTypeOfUnitIsDifferMessage))
                        {
                            return;
                        }
                    }
                    // Reached when the types match or the user confirmed the change. The detected
                    // type and channel overwrite the proxy's values.
                    Unit.ProductType = type;
                    Unit.ChannelId = action.VerifyResult.ChannelId.Value;
                }
            }

        }

        private bool CanTestSn()
        {
            // Testing needs a serial number marked valid and a key pad, read unit or face
            // recognition type.
            return IsSerialNumberValid && IsValidUnitType(Unit.ProductType);
        }

        private bool IsValidUnitType(ALROLIOUnitType type)
        {
            return type == ALROLIOUnitType.KeyPad || type == ALROLIOUnitType.ReadUnit || type == ALROLIOUnitType.FaceRecognition;
        }

        public ICommand AcceptChangesCommand
        {
            get
            {
                return _acceptChanges;
            }
        }

        /// <summary>
        /// Optional check that gets the serial number bytes and type, and returns an error text or
        /// null. When it is null, the check is skipped.
        /// </summary>
        public Func<byte[], ALROLIOUnitType, string> CheckUnitData { get; set; }

        private void OnAcceptChanges()
        {
            string checkResult;

            // A non-null result is shown as an error and the dialog stays open.
            checkResult = CheckUnitData != null ? CheckUnitData(Unit.SerialNumber_b, Unit.ProductType) : null;

            if (checkResult != null)
            {
                UINotificationService.ShowError(checkResult);
                return;
            }

            View.DialogResult = true;
            View.Close();
        }

        private bool CanAccept()
        {
            // Accept needs the proxy to report no error, to have changes, and every editor in the
            // view to be valid. It reads View, so the view must exist when the command is
            // evaluated.
            var validation = !View.HasValidationErrors;
            return string.IsNullOrEmpty(Unit.Error) && Unit.HasChanges() && validation;
        }

        public ICommand CancelChangesCommand
        {
            get
            {
                return _cancelChanges;
            }
        }

        private void OnCancelChanges()
        {
            View.DialogResult = false;
            View.Close();
        }

        public ICommand ChangeReadUnitAdminCodeCommand
        {
            get { return _changeReadUnitAdminCodeCommand; }
        }

        /// <summary>
        /// Opens the password dialog without checking the old password. On success it sends old and
        /// new codes for the unit's serial number. BlException is logged and its message shown. Any
        /// other exception goes to ExceptionHelper.HandleUiNotify.
        /// </summary>
        private void OnChangeReadUnitAdminCode()
        {
            ChangePasswordDialogViewModel viewModel = null;
            if (ActivateDialogViewModelCommon<ChangePasswordDialogViewModel>(delegate(ChangePasswordDialogViewModel vm)
                {
                    vm.DialogCaption = ALROLIO.Localization.LocalizationFiles.UI.LocksViewStrings.ChangeAdminCodeDialogTitle;
                    vm.ChangeButtonCaption = ALROLIO.Localization.LocalizationFiles.UI.LocksViewStrings.ChangeLockAdminCode_ChangeButtonCaption;
                    vm.ShowPasswordInPlainText = SettingsService.ShowAdminCodeInPlainText;
                    vm.Password.ApplyDefaultCodeSettings();
                    vm.Password.IsValidateOldPassword = false;
                    // The dialog model is captured here so its entered passwords can be read after
                    // the dialog returns true.
                    viewModel = vm;
                }))
            {
                var oldPassword = viewModel.Password.OldPassword;
                var newPassword = viewModel.Password.NewPassword;
                try
                {
                    using (CursorOverrider.Wait())
                    {
                        UnitsInteractionService.ChangeAdminCode(Unit.SerialNumber_b, oldPassword, newPassword);
                    }
                    UINotificationService.ShowInformation(ALROLIO.Localization.LocalizationFiles.UI.LocksViewStrings.ChangeLockAdminCode_SuccessMessage);
                }
                catch (BlException e)
                {
                    ExceptionHelper.HandleLog(e);
                    UINotificationService.ShowError(e.Message);
                }
                catch (Exception e)
                {
                    ExceptionHelper.HandleUiNotify(e);
                }
            }
        }

        private bool CanChangeReadUnitAdminCode()
        {
            // Only a read unit whose serial number is marked valid can have its admin code
            // changed.
            var val = Unit.ProductType == ALROLIOUnitType.ReadUnit && IsSerialNumberValid;
            return val;
        }
    }
}
