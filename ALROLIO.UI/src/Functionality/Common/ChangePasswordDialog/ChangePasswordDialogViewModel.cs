/*
 * View model for the change-password dialog. Each validate method first rejects empty input.
 * Otherwise it stores the text on the shared Password object and returns that object's
 * IDataErrorInfo error for the field. An empty entry is never stored, so Password keeps the last
 * non-empty value. By default the old password is editable and the button uses the standard change
 * caption.
 */
using ALROLIO.UI.Common;
using ALROLIO.Localization.LocalizationFiles.UI;

namespace ALROLIO.UI.Functionality.Common.ChangePasswordDialog
{
	public class ChangePasswordDialogViewModel : DialogViewModelCommon<ChangePasswordDialog>
	{
		public string DialogCaption { get; set; }

		public string ChangeButtonCaption { get; set; }

		public Password Password { get; set; }

		public bool ShowPasswordInPlainText { get; set; }

		public bool AllowEditOldPassword { get; set; }

		public ChangePasswordDialogViewModel()
		{
			ChangeButtonCaption = SettingsViewStrings.ChangePasswordDialogButtonCaption_Change;
			Password = new Password();
			AllowEditOldPassword = true;
		}

		public string ValidateOldPassword(string password)
		{
			if (string.IsNullOrEmpty(password))
			{
				return Localization.LocalizationFiles.Validation.ValidationStrings.StringEmptyError;
			}
			Password.OldPassword = password;
			// Stored first so that the indexer compares the current text; an empty result string
			// means no error.
			return Password["OldPassword"];
		}

		public string ValidateNewPassword(string password)
		{
			if (string.IsNullOrEmpty(password))
			{
				return Localization.LocalizationFiles.Validation.ValidationStrings.StringEmptyError;
			}
			Password.NewPassword = password;
			return Password["NewPassword"];
		}

		public string ValidateConfirmPassword(string password)
		{
			if (string.IsNullOrEmpty(password))
			{
				return Localization.LocalizationFiles.Validation.ValidationStrings.StringEmptyError;
			}
			Password.PasswordConfirmation = password;
			return Password["PasswordConfirmation"];
		}
	}
}
