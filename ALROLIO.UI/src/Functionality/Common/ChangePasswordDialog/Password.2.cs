using System;
using System.ComponentModel;
using System.Reflection;
using ALROLIO.Common;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.Localization.LocalizationFiles.Validation;

namespace ALROLIO.UI.Functionality.Common.ChangePasswordDialog {
    /// <summary>
    /// Represents the password entry
    /// </summary>
    internal class Password : IDataErrorInfo, INotifyPropertyChanged {

        #region Fields
        private string _old;
        private string _oldUnchanged;
        private string _new;
        private string _confimation;
        private bool _oldUnchangedSet = false;
        #endregion // Fields

        #region Properties

        #region Static

        public const int AdminCodeMaxLength = 6;
        public const int AdminCodeMinLength = 6;
        public const int DatabaseIdentifierMaxLength = 16;
        public const int DatabaseIdentifierMinLength = 16;
        public const int LocalDatabasePwdMaxLength = 15;
        public const int LocalDatabasePwdMinLength = 3;

        /// <summary>
        /// Represent Old password data field name, used to specify when old password is changed
        /// </summary>
        public const string OldPasswordField = "OldPassword";

        /// <summary>
        /// Represent new password data field name, used to specify when new password is changed
        /// </summary>
        public const string NewPasswordField = "NewPassword";

        /// <summary>
        /// Represent new password copy data field name, used to specify when new password copy is changed
        /// </summary>
        public const string PasswordConfirmField = "PasswordConfirmation";

        #endregion // Static

        #region Dynamic

        /// <summary>
        /// Gets or sets the value that specifies whether the old password should be validated
        /// </summary>
        public bool IsValidateOldPassword { get; set; }

        /// <summary>
        /// Delegate to validate new password
        /// </summary>
        public Func<string, string> PasswordValidationDelegate { get; set; }

        /// <summary>
        /// Gets or sets old password value
        /// </summary>
        public string OldPassword {
            get {
                return _old;
            }
            set {
                _old = value;
                EventHelper.RaisePropertyChanged(this, PropertyChanged, OldPasswordField);
            }
        }

        /// <summary>
        /// Gets or sets old password value unchanged, to verify against OldPassword
        /// </summary>
        public string OldPasswordUnchanged {
            get {
                return _oldUnchanged;
            }
            set {
                // The stored value may be assigned only once. A second assignment throws even with
                // the same value or null, so the reference value cannot be replaced after the
                // entry is set up.
                if (_oldUnchangedSet) { throw new InvalidOperationException("OldPasswordUnchanged property cannot be assigned more than once"); }
                _oldUnchangedSet = true;
                _oldUnchanged = value;
                // GetCurrentMethod here is the setter "set_OldPasswordUnchanged", so Substring(4)
                // strips "set_" and the notification follows the property name. This only works
                // while the call stays inside this setter.
                EventHelper.RaisePropertyChanged(this, PropertyChanged, MethodInfo.GetCurrentMethod().Name.Substring(4));
            }
        }

        /// <summary>
        /// Gets or sets new password value
        /// </summary>
        public string NewPassword {
            get {
                return _new;
            }
            set {
                _new = value;
                EventHelper.RaisePropertyChanged(this, PropertyChanged, NewPasswordField);
            }
        }

        /// <summary>
        /// Gets or sets new password copy value to confirm the original value
        /// </summary>
        public string PasswordConfirmation {
            get {
                return _confimation;
            }
            set {
                _confimation = value;
                EventHelper.RaisePropertyChanged(this, PropertyChanged, PasswordConfirmField);
            }
        }

        /// <summary>
        /// Maximum length
        /// </summary>
        public int MaxLength { get; set; }

        #endregion // Dynamic

        #endregion // Properties

        #region Constructors

        public Password() {
            IsValidateOldPassword = true;
            // MaxLength is effectively unlimited until the code or identifier settings set a fixed
            // length.
            MaxLength = Int32.MaxValue;
        }

        #endregion // Constructors

        public event PropertyChangedEventHandler PropertyChanged;

        #region Methods

        /// <summary>
        /// Initializes fields with default settings for code validation.
        /// </summary>
        public void ApplyDefaultCodeSettings() {
            MaxLength = AdminCodeMaxLength;
            // Each Apply method replaces the previous delegate, so the last one called decides the
            // rule.
            PasswordValidationDelegate = delegate(string code) {
                int maxlength = AdminCodeMaxLength;
                // A null or empty code passes. Only a non-empty value of any length other than 6
                // fails, so "12345" and "1234567" both fail.
                if (!String.IsNullOrEmpty(code) && code.Length != maxlength) {
                    return String.Format(ValidationStrings.ValueLengthError, maxlength);
                }
                return String.Empty;
            };
        }

        /// <summary>
        /// Initializes fields with default settings for identifier validation.
        /// </summary>
        public void ApplyDefaultIdentifierSettings() {
            MaxLength = DatabaseIdentifierMaxLength;
            PasswordValidationDelegate = delegate(string code) {
                int maxlength = DatabaseIdentifierMaxLength;
                if (!String.IsNullOrEmpty(code) && code.Length != maxlength) {
                    return String.Format(ValidationStrings.ValueLengthError, maxlength);
                }
                return String.Empty;
            };
        }

        /// <summary>
        /// Initializes fields with default settings for password validation.
        /// </summary>
        public void ApplyDefaultPasswordSettings() {
            PasswordValidationDelegate =
                delegate(string pwd) {
                    int minlength = LocalDatabasePwdMinLength;
                    // Unlike the code and identifier checks, an empty value fails here. For
                    // example, "ab" (length 2 < 3) fails. MaxLength is left as it was before this
                    // call.
                    if (String.IsNullOrEmpty(pwd) || pwd.Length < minlength) {
                        return String.Format(ValidationStrings.StringMinLengthError, minlength);
                    }
                    return String.Empty;
                };
        }

        private void PropertyChangedInternal(string name) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #region IDataErrorInfo

        public string Error {
            get {
                throw new NotSupportedException();
            }
        }

        public string this[string columnName] {
            get {

                // The column names are the property names, which lets binding validation look
                // errors up by property.
                if (columnName == NewPasswordField) {
                    string result = String.Empty;
                    // Without a delegate, any new value is valid.
                    if (PasswordValidationDelegate != null) {
                        result = PasswordValidationDelegate(NewPassword);
                    }
                    return result;
                }
                if (columnName == PasswordConfirmField) {
                    // The confirmation is not checked while the new value is null or empty. Once
                    // it is non-empty, a null confirmation fails the match.
                    if (String.IsNullOrEmpty(NewPassword)) {
                        return String.Empty;
                    }
                    if (NewPassword != PasswordConfirmation) {
                        return SettingsViewStrings.ChangePasswordConfirmationError;
                    }
                    return String.Empty;
                }
                if (columnName == OldPasswordField) {
                    if (!IsValidateOldPassword) {
                        return String.Empty;
                    }
                    // This is ordinal, case-sensitive string equality. If neither value was ever
                    // set, both are null and the check passes.
                    if (OldPassword != OldPasswordUnchanged) {
                        return SettingsViewStrings.ChangePasswordOldIncorrectError;
                    }
                    return String.Empty;
                }
                // Any other column never reports an error.
                return String.Empty;
            }
        }

        #endregion // IDataErrorInfo
        #endregion // Methods

    }
}
