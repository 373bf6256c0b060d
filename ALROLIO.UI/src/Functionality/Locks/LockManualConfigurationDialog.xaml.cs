/*
 * Code-behind for the lock manual configuration dialog. It sets the window title by mode and
 * routes every kind of close through the view model's cancel command. A double-click on a data row
 * runs the modify-unit command when it can execute. It also restricts delay time input to digits,
 * rejecting other typed characters and showing a range message on failed validation.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using ALROLIO.UI.Common;
using ALROLIO.UI.Controls;

namespace ALROLIO.UI.Functionality.Locks
{
    /// <summary>
    /// Interaction logic for LockManualConfigurationDialog.xaml
    /// </summary>
    public partial class LockManualConfigurationDialog
    {
        private string _delayTimeError;
        /// <summary>
        /// Matches any run of non-digit characters, so a match means the text contains something
        /// other than 0–9.
        /// </summary>
        private readonly Regex _hexSymbolsMatching = new Regex(@"[^0-9]+");

        public LockManualConfigurationDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null when no DataContext is set, which the validation handler checks before using it.
        /// </summary>
        private LockManualConfigurationDialogViewModel ViewModel
        {
            get { return (LockManualConfigurationDialogViewModel)DataContext; }
        }

        private void DXWindow_Loaded(object sender, RoutedEventArgs e)
        {
            Title = ViewModel.CreateLockMode
                ? Localization.LocalizationFiles.UI.LocksViewStrings.ManualConfigurationDlg_CreateNewLockCaption
                : Localization.LocalizationFiles.UI.LocksViewStrings.ManualConfigurationDlg_ConfigurationCaption;
        }

        private void DXWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing by any way (Cancel, Esc, the title bar) runs the cancel command with the
            // event args: it asks before dropping edits and may keep the window open.
            ViewModel.CancelChangesCommand.Execute(e);
        }

        private void TableView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicks on headers or empty grid space are ignored.
            if (!GridControlHelper.GridEvents_IsDoubleClickOnDataRow(sender, e))
                return;

            var modifyUnitCommand = ViewModel.ModifyUnitCommand;
            if (modifyUnitCommand.CanExecute(null))
            {
                modifyUnitCommand.Execute(null);
            }
        }

        /// <summary>
        /// Null or empty text is rejected. For example, "12" passes, while "1a" and "-5" fail.
        /// </summary>
        private bool IsDelayTimeAllowedSymbol(string text)
        {
            if (String.IsNullOrEmpty(text))
                return false;    
            return !_hexSymbolsMatching.IsMatch(text.ToUpper());
        }

        private void delayTimeEdit_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Blocking a keystroke here stops disallowed characters before they reach the editor.
            e.Handled = !IsDelayTimeAllowedSymbol(e.Text.Trim());
        }

        private void delayTimeEdit_Validate(object sender, ValidationEventArgs e)
        {
            string value = e.Value == null ? String.Empty : e.Value.ToString();
            e.IsValid = IsDelayTimeAllowedSymbol(value.Trim());
            if (!e.IsValid)
            {
                // The message is built once, from the lowest and highest values of the view
                // model's delay range, and reused for later failures.
                if (_delayTimeError == null && ViewModel != null)
                {
                    _delayTimeError = String.Format(Localization.LocalizationFiles.Validation.ValidationStrings.ValueIsOutOfRangeError,
                                                    ViewModel.SafeLockDelayTimeRange.Min(),
                                                    ViewModel.SafeLockDelayTimeRange.Max());
                }
                e.ErrorContent = _delayTimeError;
            }
        }
    }
}
