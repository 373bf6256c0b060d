/*
 * Asks for a password and closes with DialogResult true once the entry passes a check. By default
 * the password editor's validation compares the entry with the value given to SetPassword and
 * shows the configured message on a mismatch. The enter command stays disabled while that error is
 * shown. If CustomCheckPasswordFunc is set, validation is skipped and the function decides when
 * the command runs.
 */
using System;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Common
{
    public partial class QueryPasswordDialog
    {
        string _password;
        string _incorrectPasswordMessage;

        #region Commands
        
        ICommand _enterPasswordCommand;

        #endregion Commands

        public QueryPasswordDialog()
        {
            InitializeComponent();
            // This is the default text; SetIncorrectPasswordMessage can replace it at any time
            // before validation runs.
            _incorrectPasswordMessage = Localization.LocalizationFiles.Common.UiCommon.PasswordIncorrectMessage;
            pbePassword.Focus();
        }

        #region Public Methods


        public void SetPassword(string password)
        {
            _password = password;
        }

        public void SetDialogText(string text)
        {
            tblDlgText.Text = text;
        }

        public void SetDialogTitle(string title)
        {
            Title = title;
        }

        public void SetIncorrectPasswordMessage(string message)
        {
            _incorrectPasswordMessage = message;
        }

        #endregion Public Methods

        #region Public Properties

        /// <summary>
        /// When this is set, it replaces the comparison with _password. If it returns false, the
        /// dialog stays open and no error message is shown.
        /// </summary>
        public Func<string, bool> CustomCheckPasswordFunc { get; set; }

        #endregion Public Properties

        #region Commands

        public ICommand EnterPasswordCommand
        {
            get
            {
                return _enterPasswordCommand
                       ?? (_enterPasswordCommand = new DelegateCommand(() =>
                       {
                           // With no custom function, reaching here means validation has already
                           // matched the stored password, so the dialog can close.
                           if (CustomCheckPasswordFunc == null 
                           ||  CustomCheckPasswordFunc(pbePassword.Text))
                               DialogResult = true;
                       },
                           () => CustomCheckPasswordFunc != null ||  !pbePassword.HasValidationError));
            }
        }

        #endregion Commands

        #region Private Event Handlers

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void pbePassword_Validate(object sender, ValidationEventArgs e)
        {
            if (CustomCheckPasswordFunc != null)
                return;
            
            // This is an exact, case-sensitive string comparison. Until SetPassword is called,
            // _password is null, so every non-null entry is flagged.
            if ((string)e.Value != _password)
                e.SetError(_incorrectPasswordMessage);
        }

        #endregion Private Event Handlers

    }
}
