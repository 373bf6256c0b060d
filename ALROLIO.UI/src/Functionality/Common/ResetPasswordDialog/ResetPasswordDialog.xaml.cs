/*
 * Code-behind for the reset dialog. The old-password editor is validated by the
 * ResetPasswordDialogViewModel bound as DataContext. The reset command is enabled only while the
 * validation container reports no errors, and it closes the dialog with true.
 */
using System.Windows;
using System.Windows.Input;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Common.ResetPasswordDialog
{
    /// <summary>
    /// Interaction logic for ResetPasswordDialog.xaml
    /// </summary>
    public partial class ResetPasswordDialog
    {
        public ResetPasswordDialog()
        {
            InitializeComponent();

            ResetAdminCodeCommand = new DelegateCommand(ResetAdminCodeExecute, ResetAdminCodeCanExecute);

            pbeOldPassword.ValidateDelegate = (string pwd) =>
            {
                // Until a view model is bound, the delegate returns null instead of calling into
                // it.
                if (viewModel == null)
                    return null;
                return viewModel.ValidateOldPassword(pwd);
            };
        }

        public ICommand ResetAdminCodeCommand { get; private set; }

        private void ResetAdminCodeExecute()
        {
            DialogResult = true;
        }

        private bool ResetAdminCodeCanExecute()
        {
            return !DevExpress.Xpf.Editors.ValidationService.GetHasValidationError(validationContainer);
        }

        private ResetPasswordDialogViewModel viewModel
        {
            // This is a hard cast, so a DataContext of any other type throws InvalidCastException
            // when validation runs.
            get { return (ResetPasswordDialogViewModel)DataContext; }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
