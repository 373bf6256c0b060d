/*
 * Holds the old, new and confirmation password values for the change dialog and reports per-field
 * errors through IDataErrorInfo. The length rule for the new password is whatever delegate one of
 * the Apply methods installed. Without a delegate, any new password passes. The old password must
 * equal OldPasswordUnchanged, which can be assigned only once. The confirmation must equal the new
 * password.
 */
using System;
using System.ComponentModel;
using ALROLIO.Common;

namespace ALROLIO.UI.Functionality.Common.ChangePasswordDialog
{
	public class Password : NotificationObject, IDataErrorInfo
	{
		#region admin code
		/// <summary>
		/// Minimum and maximum are equal, so an admin code must be exactly six characters.
		/// </summary>
		public const int AdminCodeMaxLength = 6;
		public const int AdminCodeMinLength = 6;

		#endregion

		#region database identifier
		/// <summary>
		/// Minimum and maximum are equal, so a database identifier must be exactly sixteen
		/// characters.
		/// </summary>
		public const int DatabaseIdentifierMaxLength = 16;
		public const int DatabaseIdentifierMinLength = 16;

		#endregion
		
		#region local database password
		public const int LocalDatabasePwdMaxLength = 15;
		public const int LocalDatabasePwdMinLength = 3;

		#endregion

		/// <summary>
		/// Значение пароля
		/// </summary>
		private string _old;

		/// <summary>
		/// Проверяемый пароль
		/// </summary>
		private string _oldUnchanged;

		/// <summary>
		/// Новый пароль пользователя
		/// </summary>
		private string _new;

		/// <summary>
		/// Подтверждение нового пароля пользователя
		/// </summary>
		private string _confimation;

		/// <summary>Признак того, что уже задано значение для OldPasswordUnchanged.</summary>
		private bool _oldUnchangedSet;
		
		/// <summary>
		/// Признак того что нужно валидировать старый пароль при смене пароля
		/// </summary>
		public bool IsValidateOldPassword { get; set; }

		public Func<string, string> PasswordValidationDelegate { get; set; }

		public string OldPassword
		{
			get { return _old; }
			set
			{
				_old = value;
				RaisePropertyChanged("OldPassword");
			}
		}

		public string OldPasswordUnchanged
		{
			get { return _oldUnchanged; }
			set
			{
				// The flag, not the value, blocks reassignment: assigning null first still counts,
				// and a second assignment throws.
				if (_oldUnchangedSet)
				{
					throw new InvalidOperationException("OldPasswordUnchanged property cannot be assigned more than once");
				}
				_oldUnchangedSet = true;
				_oldUnchanged = value;
				RaisePropertyChanged("OldPasswordUnchanged");
			}
		}

		public string NewPassword
		{
			get { return _new; }
			set
			{
				_new = value;
				RaisePropertyChanged("NewPassword");
			}
		}

		public string PasswordConfirmation
		{
			get { return _confimation; }
			set
			{
				_confimation = value;
				RaisePropertyChanged("PasswordConfirmation");
			}
		}

		/// <summary>
		/// Задаёт максимально количество символов пароля. По умолчанию - int.MaxValue
		/// </summary>
		public int MaxLength { get; set; }

		public Password()
		{
			IsValidateOldPassword = true;
			// MaxLength is only stored here; the error indexer never reads it.
			MaxLength = int.MaxValue;
		}

		public void ApplyDefaultCodeSettings()
		{
			MaxLength = AdminCodeMaxLength;
			PasswordValidationDelegate = code =>
			{
				int minLength = AdminCodeMinLength;
				// An empty code passes here. For example, "12345" has length 5, not 6, so the
				// length error is formatted with 6.
				if (!string.IsNullOrEmpty(code) && code.Length != minLength)
				{
					return string.Format(Localization.LocalizationFiles.Validation.ValidationStrings.ValueLengthError, minLength);
				}
				return string.Empty;
			};
		}

		public void ApplyDefaultIdentifierSettings()
		{
			MaxLength = DatabaseIdentifierMaxLength;
			PasswordValidationDelegate = code =>
			{
				int minLength = DatabaseIdentifierMinLength;
				if (!string.IsNullOrEmpty(code) && code.Length != minLength)
				{
					return string.Format(Localization.LocalizationFiles.Validation.ValidationStrings.ValueLengthError, minLength);
				}
				return string.Empty;
			};
		}

		/// <summary>
		/// Unlike the other presets, this one leaves MaxLength unchanged. It also rejects empty
		/// input, because null or "" fails the three-character minimum.
		/// </summary>
		public void ApplyDefaultPasswordSettings()
		{
			PasswordValidationDelegate = pwd =>
			{
				int minLength = 3;
				if (string.IsNullOrEmpty(pwd) || pwd.Length < minLength)
				{
					return string.Format(Localization.LocalizationFiles.Validation.ValidationStrings.StringMinLengthError, minLength);
				}

				return string.Empty;
			};
		}

		public void ApplyLocalDatabasePasswordSettings()
		{
			const int minLength = LocalDatabasePwdMinLength;
			MaxLength = LocalDatabasePwdMaxLength;
			// The reverse of the default password rule: empty passes, so "" gives no error, while
			// "ab" has length 2 below 3 and gives the minimum-length error.
			PasswordValidationDelegate = pass => ((string.IsNullOrEmpty(pass) || (pass.Length >= minLength)) 
				? string.Empty : string.Format(Localization.LocalizationFiles.Validation.ValidationStrings.StringMinLengthError, minLength));
		}

		#region IDataErrorInfo Members

		public string Error
		{
			// Only per-field errors are supported; reading Error throws.
			get { throw new NotSupportedException(); }
		}

		public string this[string columnName]
		{
			get
			{
				if (columnName == "NewPassword")
				{
					var error = string.Empty;
					if (PasswordValidationDelegate != null)
					{
						error = PasswordValidationDelegate(NewPassword);
					}
					return error;
				}

				if (columnName == "PasswordConfirmation")
				{
					// With no new password entered there is nothing to confirm, so the
					// confirmation shows no error.
					if (string.IsNullOrEmpty(NewPassword))
					{
						return string.Empty;
					}
					if (NewPassword != PasswordConfirmation)
					{
						return Localization.LocalizationFiles.UI.SettingsViewStrings.ChangePasswordConfirmationError;
					}
					return string.Empty;
				}

				if (columnName == "OldPassword")
				{
					if (!IsValidateOldPassword)
					{
						return string.Empty;
					}

					// Ordinal string comparison; if OldPasswordUnchanged was never set, any
					// non-null old password fails.
					if (OldPassword != OldPasswordUnchanged)
					{
						return Localization.LocalizationFiles.UI.SettingsViewStrings.ChangePasswordOldIncorrectError;
					}
					return string.Empty;
				}

				return string.Empty;
			}
		}

		#endregion
	}
}
