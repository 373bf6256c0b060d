/*
 * Code-behind for a dialog that picks its window title by the view model's create mode, sends
 * double-clicks on grid data rows to the view model's modify-unit command, and limits the
 * delay-time editor to the digits 0-9. The digit check runs both on each typed character and on
 * validation. A failed validation shows an out-of-range message built from the view model's
 * delay-time range. Every handler reads the view model through DataContext, so it must be set
 * before they run.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using System.Text.RegularExpressions;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Locks
{
	/// <summary>
	/// Interaction logic for LockManualConfigurationDialog.xaml
	/// </summary>
	public partial class LockManualConfigurationDialog : DXWindow
	{
        private string _delayTimeError;
        private readonly Regex _hexSymbolsMatching = new Regex(@"[^0-9]+");

        public LockManualConfigurationDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Casts on each access; a null DataContext gives null, while a DataContext of another type
        /// throws InvalidCastException.
        /// </summary>
        private LockManualConfigurationDialogViewModel ViewModel
        {
            get
            {
                return (LockManualConfigurationDialogViewModel)DataContext;
            }
        }

        private void DXWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Depends on DataContext being set by the time Loaded fires.
            Title = ViewModel.CreateLockMode ? Localization.LocalizationFiles.UI.LocksViewStrings.ManualConfigurationDlg_CreateNewLockCaption
                                             : Localization.LocalizationFiles.UI.LocksViewStrings.ManualConfigurationDlg_ConfigurationCaption;
        }

		#region Events Region

        private void TableView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only double-clicks on data rows run the command, so clicks on headers or empty grid
            // space do nothing.
            if (GridControlHelper.GridEvents_IsDoubleClickOnDataRow(sender, e))
            {
                ICommand command = ViewModel.ModifyUnitCommand;
                // Honours CanExecute, so a double-click does nothing while modifying isn't
                // allowed.
                if (command.CanExecute(null))
                {
                    command.Execute(null);
                }
            }
        }

        /// <summary>
        /// True only for non-empty text made solely of 0-9: "15" passes, while "1a" and "" fail.
        /// </summary>
        private bool IsDelayTimeAllowedSymbol(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            return !_hexSymbolsMatching.IsMatch(text.ToUpper());
        }

        private void delayTimeEdit_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Marking the event handled drops the typed text; whitespace-only input trims to empty
            // and is rejected.
            e.Handled = !IsDelayTimeAllowedSymbol(e.Text.Trim());
        }

        private void delayTimeEdit_Validate(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            // A null value becomes empty and therefore fails validation.
            string value = e.Value == null ? string.Empty : e.Value.ToString();
            e.IsValid = IsDelayTimeAllowedSymbol(value.Trim());
            if (!e.IsValid)
            {
                // The message is formatted only on the first invalid value and reused afterwards,
                // so later changes to the range won't show in it.
                if (_delayTimeError == null && ViewModel != null)
                {
                    _delayTimeError = string.Format(Localization.LocalizationFiles.Validation.ValidationStrings.ValueIsOutOfRangeError,
                                                    ViewModel.SafeLockDelayTimeRange.Min(),
                                                    ViewModel.SafeLockDelayTimeRange.Max());
                }

                e.ErrorContent = _delayTimeError;
            }
        }

        #endregion

	}
}
