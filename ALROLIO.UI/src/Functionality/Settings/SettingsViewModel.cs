/*
 * Backs the settings screen. Page size, admin code, database identifier and adapter options are
 * read and written straight through SettingsService. Culture, theme and the local database
 * password are held in fields until a save. FunctionalityStarted loads those fields from
 * InstallerSettings, and SaveSettingsExecute checks, copies them back, saves lock and settings
 * changes and may shut the application down. The check boxes in SettingsView call the ChangeUse…
 * and ChangeShowAdminCodeInPlainText methods to accept or refuse a toggle, while the commands open
 * change, reset, folder or confirmation dialogs. _allowViewModelClose, set during saving, decides
 * whether FunctionalityClosing lets the screen close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using Unity;
using ALROLIO.Common;
using ALROLIO.Common.Application;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.HW;
using ALROLIO.HW.Data;
using ALROLIO.Installation.Settings;
using ALROLIO.Localization;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common.ChangePasswordDialog;
using ALROLIO.UI.Functionality.Common.ResetPasswordDialog;
using ALROLIO.UI.Functionality.Common;
using ALROLIO.Versioning;

namespace ALROLIO.UI.Functionality.Settings
{
    public class SettingsViewModel : FunctionalityViewModel
    {
        /// <summary>
        /// Each command field stays null until its property is first read, then holds the same
        /// DelegateCommand for every later read.
        /// </summary>
        private ICommand _saveSettingsCommand;
        private ICommand _changeAdminCodeCommand;
        private ICommand _changeDatabaseIdentifierCommand;
        private ICommand _resetDatabaseIdentifierCommand;
        private ICommand _changeLocalDatabasePasswordCommand;
        private ICommand _changeHistoryFolderCommand;
        private ICommand _changeReadHistoryPasswordCommand;
        private ICommand _changeDisplayHistoryPasswordCommand;
        private ICommand _applyProgKeypadLanguageCommand;
        private ICommand _applyEnergySavingModeCommand;

        /// <summary>
        /// Unity fills these [Dependency] properties after the constructor has run, so they are
        /// still null inside it; only the hardwareEntry argument is usable there.
        /// </summary>
        [Dependency]
        public ISettingsService SettingsService { get; set; }

        [Dependency]
        public IInstallerSettings InstallerSettings { get; set; }

        [Dependency]
        public IUINotificationsService UINotificationsService { get; set; }

        [Dependency]
        public ILocksDataService LocksDataService { get; set; }

        [Dependency]
        public IHardwareEntry HardwareEntry { get; set; }

        [Dependency]
        public IUnitsInteractionService UnitsInteractionService { get; set; }

        [Dependency]
        public IVersionStrategy VersionStrategy { get; set; } 

        /// <summary>
        /// Page size upper limit.
        /// </summary>
        public decimal MaxPageSize { get; } = 1000;

        /// <summary>
        /// Page size lower limit.
        /// </summary>
        public decimal MinPageSize { get; } = 10;

        /// <summary>
        /// The adapter selection view model is built from the constructor argument because the
        /// injected HardwareEntry property is not set yet at this point.
        /// </summary>
        public SettingsViewModel(IHardwareEntry hardwareEntry)
        {
            AdapterSelectionVm = new AdapterSelectionControlViewModel(hardwareEntry);
        }

        #region View Model Properties

        public AdapterSelectionControlViewModel AdapterSelectionVm { get; }

        /// <summary>
        /// All available languages to select from.
        /// </summary>
        public IList<LanguageInfo> Languages => LangsManager.Languages;

        /// <summary>
        /// All available languages to select from.
        /// </summary>
        public IList<LanguageInfo> KeypadLanguages => LangsManager.KeypadLanguages;

        /// <summary>
        /// All available themes to select from.
        /// </summary>
        public IList<Theme> Themes => AppThemeManager.Themes;


        /// <summary>
        /// Number of locks to be shown in one page.
        /// </summary>
        public decimal PageSize
        {
            // The service holds an int, which is widened to decimal here for the numeric editor
            // bounded by MinPageSize and MaxPageSize.
            get { return SettingsService.PageSize; }
            set
            {
                // Both the comparison and the store cast to int, which drops the fraction: setting
                // 25.9 stores 25, and if the service already holds 25, nothing is stored and no
                // notification is raised.
                if (SettingsService.PageSize != (int)value)
                {
                    SettingsService.PageSize = (int)value;
                    RaisePropertyChanged(nameof(PageSize));
                }
            }
        }

        /// <summary>
        /// Held locally and copied to InstallerSettings.Culture only in SaveSettingsExecute.
        /// FunctionalityStarted sets the field directly, so loading does not count as a change.
        /// </summary>
        private string _culture;
        /// <summary>
        /// User interface language.
        /// </summary>
        public string Culture
        {
            get { return _culture; }
            set
            {
                if (_culture != value)
                {
                    _culture = value;
                    // Setting _settingsChanged makes SaveCommand executable even when neither
                    // service reports changes.
                    _settingsChanged = true;
                }
            }
        }

        private string _theme;
        /// <summary>
        /// User interface theme.
        /// </summary>
        public string Theme
        {
            get { return _theme; }
            set
            {
                if (_theme != value)
                {
                    _theme = value;
                    _settingsChanged = true;
                }
            }
        }

        /// <summary>
        /// Keeps the password view
        /// </summary>
        public string PasswordStub => "********";

        /// <summary>
        /// True once a new local database password is pending. On save it triggers a restart
        /// confirmation, the password change and an application shutdown.
        /// </summary>
        private bool _localDatabasePasswordChanged;
        /// <summary>
        /// Starts as InstallerSettings.Password in FunctionalityStarted and holds the pending new
        /// password after a successful change dialog.
        /// </summary>
        private string _localDatabasePassword;

        /// <summary>
        /// Gets or sets the password. The set methods marks the properties as changed.
        /// </summary>
        public string LocalDatabasePassword
        {
            get { return _localDatabasePassword; }
            // Only changeLocalDatabasePasswordExecute assigns this. Every assignment, even of the
            // same text, sets both change flags.
            private set
            {
                _localDatabasePassword = value;
                _localDatabasePasswordChanged = true;
                _settingsChanged = true;
            }
        }

        public IList<Channel> Channels => HardwareEntry.Channels;

        public bool IsHistoryPasswordsAvailable => VersionStrategy.IsHistoryPasswordsAvailable;

        /// <summary>
        /// Encapsulates SettingsService.AdminCode
        /// </summary>
        public string AdminCode
        {
            // Reads and writes go straight to SettingsService, so a change is in the service
            // immediately; no local copy is kept.
            get { return SettingsService.AdminCode; }
            set
            {
                if (SettingsService.AdminCode != value)
                {
                    SettingsService.AdminCode = value;
                    RaisePropertyChanged(nameof(AdminCode));
                }
            }
        }

        /// <summary>
        /// Encapsulates SettingsService.DatabaseIdentifier
        /// </summary>
        public string DatabaseIdentifier
        {
            get { return SettingsService.DatabaseIdentifier; }
            set
            {
                if (SettingsService.DatabaseIdentifier != value)
                {
                    SettingsService.DatabaseIdentifier = value;
                    RaisePropertyChanged(nameof(DatabaseIdentifier));
                }
            }
        }

        /// <summary>
        /// Exposes the inverse of AutomaticAdapterSelection. The setter writes and notifies even
        /// when the value is unchanged.
        /// </summary>
        public bool SetAdapterManually
        {
            get { return !SettingsService.AutomaticAdapterSelection; }
            set
            {
                SettingsService.AutomaticAdapterSelection = !value;
                RaisePropertyChanged(nameof(SetAdapterManually));
            }
        }

        /// <summary>
        /// Warning: use only when adapter selection set manually through UI
        /// </summary>
        public byte ComPortNumberManual
        {
            // Passes the COM port number straight through to SettingsService, with no range check
            // or change notification here.
            get { return SettingsService.AdapterComPortNumber; }
            set { SettingsService.AdapterComPortNumber = value; }
        }

        public bool AllowChangeDbPassword
        {
            get
            {
                // Both conditions are needed. The hint below explains which one is missing.
                return InstallerSettings.LocalDatabaseMode && InstallerSettings.CanChange;
            }
            
        }

        public string ChangeDbPasswordHint
        {
            get
            {
                // Checked in this order, so when both conditions fail the SQL Server message wins
                // over the administrator message. When both pass, the hint warns that a restart is
                // needed.
                if (!InstallerSettings.LocalDatabaseMode) return SettingsViewStrings.ErrLocalDbPassNotChangedSqlServerUsed;
                if (!InstallerSettings.CanChange) return SettingsViewStrings.ErrLocalDbPassNotChangedAdminRequired;
                return SettingsViewStrings.MsgAppRestartRequired;
            }
        }

        #endregion

        #region Commands

        public override ICommand SaveCommand
        {
            get
            {
                // Save is enabled if the settings service or the locks service reports pending
                // changes, or if culture, theme or the database password were edited here.
                // SaveSettingsExecute clears _settingsChanged.
                if (_saveSettingsCommand == null)
                    _saveSettingsCommand = new DelegateCommand(SaveSettingsExecute, () => SettingsService.SettingsHaveChanges || _settingsChanged || LocksDataService.LocksHaveChanges);
                return _saveSettingsCommand;
            }
        }

        public ICommand ChangeAdminCodeCommand
        {
            get
            {
                if (_changeAdminCodeCommand == null)
                    _changeAdminCodeCommand = new DelegateCommand(ChangeAdminCodeExecute);
                return _changeAdminCodeCommand;
            }
        }

        public ICommand ChangeDatabaseIdentifierCommand
        {
            get
            {
                if (_changeDatabaseIdentifierCommand == null)
                    _changeDatabaseIdentifierCommand = new DelegateCommand(ChangeDatabaseIdentifierExecute);
                return _changeDatabaseIdentifierCommand;
            }
        }

        public ICommand ResetDatabaseIdentifierCommand
        {
            get
            {
                if (_resetDatabaseIdentifierCommand == null)
                    _resetDatabaseIdentifierCommand = new DelegateCommand(ResetDatabaseIdentifierExecute);
                return _resetDatabaseIdentifierCommand;
            }
        }

        public ICommand ChangeLocalDatabasePasswordCommand
        {
            get
            {
                // Uses the same condition as AllowChangeDbPassword, so the command is disabled
                // outside local database mode or without CanChange.
                if (_changeLocalDatabasePasswordCommand == null)
                    _changeLocalDatabasePasswordCommand = new DelegateCommand(changeLocalDatabasePasswordExecute,() => AllowChangeDbPassword);
                return _changeLocalDatabasePasswordCommand;
            }
        }

        public ICommand ChangeHistoryFolderCommand
        {
            get
            {
                if (_changeHistoryFolderCommand == null)
                    _changeHistoryFolderCommand = new DelegateCommand(ChangeHistoryFolderExecute);
                return _changeHistoryFolderCommand;
            }
        }

        public ICommand ChangeReadHistoryPasswordCommand
        {
            get
            {
                if (_changeReadHistoryPasswordCommand == null)
                    _changeReadHistoryPasswordCommand = new DelegateCommand(ChangeReadHistoryPasswordExecute);
                return _changeReadHistoryPasswordCommand;
            }
        }

        public ICommand ChangeDisplayHistoryPasswordCommand
        {
            get
            {
                if (_changeDisplayHistoryPasswordCommand == null)
                    _changeDisplayHistoryPasswordCommand = new DelegateCommand(ChangeDisplayHistoryPasswordExecute);
                return _changeDisplayHistoryPasswordCommand;
            }
        }

        public ICommand ApplyProgKeypadLanguageCommand
        {
            get
            {
                if (_applyProgKeypadLanguageCommand == null)
                    _applyProgKeypadLanguageCommand = new DelegateCommand(ApplyProgKeypadLanguageExecute);
                return _applyProgKeypadLanguageCommand;
            }
        }

        public ICommand ApplyEnergySavingModeCommand
        {
            get
            {
                if (_applyEnergySavingModeCommand == null)
                    _applyEnergySavingModeCommand = new DelegateCommand(ApplyEnergySavingModeExecute);
                return _applyEnergySavingModeCommand;
            }
        }

        #endregion
        #region MVVM Interactivity

        /// <summary>
        /// Return value decides whether the check box may change. Turning plain-text display on
        /// requires typing the current admin code, which is passed to the dialog as the expected
        /// value. Turning it off only needs a confirmation. Cancelling either one returns false and
        /// leaves the box as it was.
        /// </summary>
        public bool ChangeShowAdminCodeInPlainText(bool isShowInPlainText)
        {
            if (isShowInPlainText)
            {
                // Query admin password
                QueryPasswordDialog dlg = new QueryPasswordDialog
                {
                    Owner = Application.Current.MainWindow
                };

                dlg.SetPassword(SettingsService.AdminCode);
                dlg.SetDialogTitle(SettingsViewStrings.QueryAdminCodeDialog_Title);
                dlg.SetDialogText(SettingsViewStrings.QueryAdminCodeDialog_Text);
                dlg.SetIncorrectPasswordMessage(SettingsViewStrings.QueryAdminCodeDialog_IncorrectCodeMessage);

                // ShowDialog returns a nullable bool, so comparing with true treats both false and
                // null as a refusal.
                if (dlg.ShowDialog() == true)
                    return true; // password is valid
            }
            // Ask user before hiding pasword, if confirmed - allow change
            else if (UINotificationsService.RequireConfirmation(SettingsViewStrings.HideAdminCodeConfirmation))
                return true;

            return false;
        }

        /// <summary>
        /// The checks are reversed compared with the admin code method: turning the read-history
        /// password off requires typing the current password, and turning it on only needs a
        /// confirmation.
        /// </summary>
        public bool ChangeUseReadHistoryPassword(bool isUse)
        {
            if (!isUse)
            {
                QueryPasswordDialog dlg = new QueryPasswordDialog
                {
                    Owner = Application.Current.MainWindow
                };

                dlg.SetPassword(SettingsService.ReadHistoryPassword);
                dlg.SetDialogText(SettingsViewStrings.QueryReadHistoryPasswordDialog_Text);

                if (dlg.ShowDialog() == true)
                    return true; // password is valid
            }
            // Ask user if he really want to use password, if confirmed - allow change
            else if (UINotificationsService.RequireConfirmation(SettingsViewStrings.UsePasswordConfirmation))
                return true;

            return false;
        }

        /// <summary>
        /// Same rule as ChangeUseReadHistoryPassword, but it checks against DisplayHistoryPassword:
        /// switching off needs the password, and switching on needs a confirmation.
        /// </summary>
        public bool ChangeUseDisplayHistoryPassword(bool isUse)
        {
            if (!isUse)
            {
                QueryPasswordDialog dlg = new QueryPasswordDialog
                {
                    Owner = Application.Current.MainWindow
                };

                dlg.SetPassword(SettingsService.DisplayHistoryPassword);
                dlg.SetDialogText(SettingsViewStrings.QueryDisplayHistoryPasswordDialog_Text);

                if (dlg.ShowDialog() == true)
                    return true; // password is valid
            }
            // Ask user if he really want to use password, if confirmed - allow change
            else if (UINotificationsService.RequireConfirmation(SettingsViewStrings.UsePasswordConfirmation))
                return true;

            return false;
        }

        private void ChangeHistoryFolderExecute()
        {
            // A Windows Forms folder browser is used inside a using block, so it is disposed when
            // the method ends.
            using (System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog())
            {
                dlg.RootFolder = Environment.SpecialFolder.MyComputer;

                // A null or empty stored folder opens the browser at the user's personal folder
                // instead. That folder is only a starting point and is not saved unless the user
                // confirms.
                if (string.IsNullOrEmpty(SettingsService.HistoryFolder))
                {
                    // set default
                    dlg.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                else
                {
                    dlg.SelectedPath = SettingsService.HistoryFolder;
                }

                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    SettingsService.HistoryFolder = dlg.SelectedPath;
                    // HistoryFolder is written straight into SettingsService and not through a
                    // notifying property here, so the view's editor is told to re-read its
                    // binding.
                    View<SettingsView>().Refresh();     // kludge to refresh text box edit 
                }
            }
        }

        /// <summary>
        /// Validates and saves changes to settings service.
        /// </summary>
        private void SaveSettingsExecute()
        {
            // Closing is allowed first and switched off again on each early return. A cancelled or
            // failed save therefore keeps FunctionalityClosing returning false.
            _allowViewModelClose = true;
            if (_localDatabasePasswordChanged && !UINotificationsService.RequireConfirmation(SettingsViewStrings.MessageChangeDatabasePasswordRestartConfirmation))
            {
                _allowViewModelClose = false;
                return;
            }
            // If the selected COM port fails verification, an error is shown and nothing is saved,
            // including culture and theme.
            if (!AdapterSelectionVm.VerifySelectedComPort())
            {
                UINotificationsService.ShowError(SettingsViewStrings.MessageAdapterSaveError);
                _allowViewModelClose = false;
                return;
            }
            
            // The locally held culture and theme are copied to InstallerSettings only once both
            // checks have passed.
            InstallerSettings.Culture = Culture;
            InstallerSettings.Theme = Theme;
            _settingsChanged = false;
            // Lock changes are saved before settings. Both are saved before the database password
            // changes, so they are stored even though the application then shuts down.
            LocksDataService.SaveChanges();
            SettingsService.SaveChanges();

            if (_localDatabasePasswordChanged)
            {
                // The old password comes from InstallerSettings.Password and the new one is the
                // pending value. Shutdown follows at once, matching the restart the hint and
                // confirmation tell the user about.
                SettingsService.ChangeLocalDatabasePassword(InstallerSettings.Password, _localDatabasePassword);
                _localDatabasePasswordChanged = false;
                Application.Current.Shutdown();
            }
        }

        private void ChangeAdminCodeExecute()
        {
            // The initializer lambda captures the dialog view model, so its new value can still be
            // read after ActivateDialogViewModelCommon returns true.
            ChangePasswordDialogViewModel viewModel = null;
            if (ActivateDialogViewModelCommon<ChangePasswordDialogViewModel>(vm =>
            {
                vm.DialogCaption = SettingsViewStrings.ChangeAdminCodeDialogTitle;
                vm.ShowPasswordInPlainText = SettingsService.ShowAdminCodeInPlainText;
                vm.Password.OldPasswordUnchanged = SettingsService.AdminCode;
                vm.Password.ApplyDefaultCodeSettings();
                viewModel = vm;
            }))
            {
                // Assigned through AdminCode, so SettingsService is updated and the bound view is
                // notified.
                AdminCode = viewModel.Password.NewPassword;
            }
        }

        private void ChangeDatabaseIdentifierExecute()
        {
            ChangePasswordDialogViewModel viewModel = null;
            if (ActivateDialogViewModelCommon<ChangePasswordDialogViewModel>(vm =>
            {
                vm.DialogCaption = SettingsViewStrings.ChangeDatabaseIdentifier_Caption;
                vm.Password.OldPasswordUnchanged = SettingsService.DatabaseIdentifier;
                vm.Password.ApplyDefaultIdentifierSettings();
                viewModel = vm;
            }))
            {
                // Assigned through DatabaseIdentifier, so the change is written to SettingsService
                // and raised to the view.
                DatabaseIdentifier = viewModel.Password.NewPassword;
            }
        }

        private void ResetDatabaseIdentifierExecute()
        {
            ResetPasswordDialogViewModel viewModel = null;
            if (ActivateDialogViewModelCommon<ResetPasswordDialogViewModel>(vm =>
            {
                // The dialog is given the current identifier and identifier rules, but its
                // NewPassword is never read afterwards.
                vm.Password.OldPasswordUnchanged = SettingsService.DatabaseIdentifier;
                vm.Password.ApplyDefaultIdentifierSettings();
                viewModel = vm;
            }))
            {
                // On success the identifier is set to this fixed 16-character literal, whatever
                // was typed in the dialog.
                DatabaseIdentifier = "1234567890123456";
            }
        }

        private void ChangeReadHistoryPasswordExecute()
        {
            ChangePasswordDialogViewModel viewModel = null;
            if (ActivateDialogViewModelCommon<ChangePasswordDialogViewModel>(vm =>
            {
                vm.DialogCaption = SettingsViewStrings.ChangeReadHistoryPasswordDialogTitle;
                vm.Password.OldPasswordUnchanged = SettingsService.ReadHistoryPassword;
                vm.Password.ApplyDefaultPasswordSettings();
                viewModel = vm;
            }))
            {
                // Written directly to SettingsService, so this view model raises no property
                // notification for it.
                SettingsService.ReadHistoryPassword = viewModel.Password.NewPassword;
            }
        }

        private void ChangeDisplayHistoryPasswordExecute()
        {
            ChangePasswordDialogViewModel viewModel = null;
            if (ActivateDialogViewModelCommon<ChangePasswordDialogViewModel>(vm =>
            {
                vm.DialogCaption = SettingsViewStrings.ChangeDisplayHistoryPasswordDialogTitle;
                vm.Password.OldPasswordUnchanged = SettingsService.DisplayHistoryPassword;
                vm.Password.ApplyDefaultPasswordSettings();
                viewModel = vm;
            }))
            {
                // Like the read-history password, this goes straight to SettingsService without a
                // notification from this view model.
                SettingsService.DisplayHistoryPassword = viewModel.Password.NewPassword;
            }
        }

        /// <summary>
        /// Changes database password for local database
        /// </summary>
        private void changeLocalDatabasePasswordExecute()
        {
            ChangePasswordDialogViewModel viewModel = null;
            if (ActivateDialogViewModelCommon<ChangePasswordDialogViewModel>(vm =>
            {
                // The old value given to the dialog is the pending password. After a first
                // successful change in the same session, a second change is checked against that
                // unsaved value and not against InstallerSettings.Password.
                vm.Password.ApplyLocalDatabasePasswordSettings();
                vm.DialogCaption = SettingsViewStrings.ChangeLocalDatabasePasswordDialogTitle;
                vm.Password.OldPasswordUnchanged = LocalDatabasePassword;
                viewModel = vm;
            }))
            {
                // Goes through the private setter, which marks the password and settings as
                // changed. The actual database change only happens on save.
                LocalDatabasePassword = viewModel.Password.NewPassword;
            }
        }

        private void ApplyProgKeypadLanguageExecute()
        {
            // Runs only after confirmation, with a wait cursor for the length of the call.
            // Afterwards LocksHaveChanges picks which message is shown: success if the locks
            // service reports pending changes, otherwise no effect.
            if (UINotificationsService.RequireConfirmation(SettingsViewStrings.ApplySettingsConfirmation))
            {
                using (CursorOverrider.Wait())
                {
                    LocksDataService.ApplyProgKeypadLanguage();
                }

                if (LocksDataService.LocksHaveChanges)
                {
                    UINotificationsService.ShowInformation(SettingsViewStrings.ApplySettingsSuccessMessage);
                }
                else
                {
                    UINotificationsService.ShowInformation(SettingsViewStrings.ApplySettingsNoEffectMessage);
                }
            }
        }

        /// <summary>
        /// Same flow as ApplyProgKeypadLanguageExecute, but it applies the energy-saving mode. The
        /// lock changes stay pending until SaveCommand runs.
        /// </summary>
        private void ApplyEnergySavingModeExecute()
        {
            if (UINotificationsService.RequireConfirmation(SettingsViewStrings.ApplySettingsConfirmation))
            {
                using (CursorOverrider.Wait())
                {
                    LocksDataService.ApplyEnergySavingMode();
                }

                if (LocksDataService.LocksHaveChanges)
                {
                    UINotificationsService.ShowInformation(SettingsViewStrings.ApplySettingsSuccessMessage);
                }
                else
                {
                    UINotificationsService.ShowInformation(SettingsViewStrings.ApplySettingsNoEffectMessage);
                }
            }
        }

        /// <summary>
        /// True by default after start. False after a cancelled or failed save, which blocks
        /// closing until a later save gets through its checks.
        /// </summary>
        private bool _allowViewModelClose;
        /// <summary>
        /// Set by the Culture, Theme and LocalDatabasePassword setters and cleared in
        /// SaveSettingsExecute. It feeds the SaveCommand CanExecute check.
        /// </summary>
        private bool _settingsChanged;

        public override bool FunctionalityClosing()
        {
            // Whether closing is allowed depends only on the result of the last save attempt;
            // unsaved edits alone do not block closing.
            return _allowViewModelClose;
        }

        public override void FunctionalityStarted()
        {
            // Fields are assigned directly, bypassing the setters, so loading the current values
            // does not mark anything as changed or enable Save.
            _localDatabasePassword = InstallerSettings.Password;
            _allowViewModelClose = true;

            _culture = InstallerSettings.Culture;
            _theme = InstallerSettings.Theme;

        }
        #endregion
    }
}
