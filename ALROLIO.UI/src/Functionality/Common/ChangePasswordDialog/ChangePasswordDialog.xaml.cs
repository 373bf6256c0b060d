/*
 * Code-behind for the change-password window. Each password editor checks its text through the
 * matching validate method on the view model held in DataContext. The change command stays
 * disabled while the validation container reports an error. Changing the new password re-runs the
 * confirmation check, because that check compares against the new password.
 */
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Common.ChangePasswordDialog
{
	/// <summary>
	/// Interaction logic for ChangePasswordDialog.xaml
	/// </summary>
	public partial class ChangePasswordDialog
	{

		public ICommand ChangeAdminCodeCommand { get; private set; }
		
		public ChangePasswordDialog()
		{
			InitializeComponent();
			ChangeAdminCodeCommand = new DelegateCommand(ChangeAdminCodeExecute, ChangeAdminCodeCanExecute);

			// Before DataContext is set, the viewModel property is null and these delegates return
			// null.
			pbeOldPassword.ValidateDelegate = pwd => viewModel == null ? null : viewModel.ValidateOldPassword(pwd);
			pbeNewPassword.ValidateDelegate = pwd => viewModel == null ? null : viewModel.ValidateNewPassword(pwd);
			pbeConfirmPassword.ValidateDelegate = pwd => viewModel == null ? null : viewModel.ValidateConfirmPassword(pwd);
		}

		private void ChangeAdminCodeExecute()
		{
			// Setting DialogResult closes the dialog and returns true to the code that showed it.
			DialogResult = true;
		}

		private bool ChangeAdminCodeCanExecute()
		{
			return !ValidationService.GetHasValidationError(validationContainer);
		}

		private ChangePasswordDialogViewModel viewModel
		{
			get { return (ChangePasswordDialogViewModel) DataContext; }
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void pbeNewPassword_EditValueChanged(object sender, EditValueChangedEventArgs e)
		{
			// The confirmation error depends on NewPassword, so it must be rechecked when
			// NewPassword changes, not only when the confirmation field changes.
			pbeConfirmPassword.DoValidate();
		}
	}
}
