/*
 * Shows a modal prompt owned by the main window, prefilled with the given text. The optional
 * ValidateAction turns each edited value into an error message shown on the editor. While an error
 * is shown, the enter command is disabled. Entering closes the dialog with true and hands the text
 * to OnTextEnteredAction; cancelling closes it with false.
 */
using System;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Common
{
    public partial class QueryTextDialog
    {
        #region Commands

        ICommand _enterTextCommand;
        ICommand _cancelCommand;

        #endregion Commands

        public QueryTextDialog(string title, string text)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            Title = title;
            tbeText.Text = text;
            tbeText.Focus();
        }

        #region Public Properties

        /// <summary>
        /// Returns an error message for a candidate text; null or empty means the text is accepted.
        /// </summary>
        public Func<string, string> ValidateAction { get; set; }
        public Action<string> OnTextEnteredAction { get; set; }

        #endregion Public Properties

        #region Commands

        public ICommand EnterTextCommand
        {
            get
            {
                return _enterTextCommand ??
                       (_enterTextCommand = new DelegateCommand(() =>
                       {
                           // Setting DialogResult closes the dialog first, and the callback then
                           // receives the editor's final text.
                           DialogResult = true;
                           OnTextEnteredAction?.Invoke(tbeText.Text);
                       },
                           () => !tbeText.HasValidationError));
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand ??
                       (_cancelCommand = new DelegateCommand(() =>
                       {
                           DialogResult = false;
                       }
                           ));
            }
        }

        #endregion Commands

        private void tbeText_Validate(object sender, ValidationEventArgs e)
        {
            // With no validator, every text is accepted.
            if (ValidateAction == null)
                return;
            string errorMessage = ValidateAction((string)e.Value);
            if (!string.IsNullOrEmpty(errorMessage))
                e.SetError(errorMessage);
        }

    }
}
