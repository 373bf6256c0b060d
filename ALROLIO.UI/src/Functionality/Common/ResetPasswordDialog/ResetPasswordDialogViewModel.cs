/*
 * View model for the reset password dialog; it checks the entered old password through the
 * Password object's indexer.
 */
using ALROLIO.Common;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.Localization.LocalizationFiles.Validation;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common.ChangePasswordDialog;

namespace ALROLIO.UI.Functionality.Common.ResetPasswordDialog
{
	internal class ResetPasswordDialogViewModel : DialogViewModelCommon<ResetPasswordDialog>
	{
        public string DialogCaption { get; set; }
        public string ResetButtonCaption { get; set; }

        public Password Password { get; set; }

		public ResetPasswordDialogViewModel()
		{
            ResetButtonCaption = SettingsViewStrings.ResetPasswordDialogButtonCaption_Change;
			Password = new Password();
		}

		public string ValidateOldPassword(string password)
		{
		    // An empty or null entry returns the empty-string error before Password.OldPassword is
		    // assigned, so the stored old password keeps its earlier value.
		    if (string.IsNullOrEmpty(password))
		        return ValidationStrings.StringEmptyError;

			Password.OldPassword = password;
			string errors =  Password["OldPassword"];
			return errors;
		}
	}
}
