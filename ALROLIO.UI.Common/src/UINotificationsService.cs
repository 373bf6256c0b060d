/*
 * Shows wait dialogs and message boxes through execute, which moves the work onto the
 * application's dispatcher thread when called from another thread. Results captured inside the
 * lambdas are read after execute returns. This works because Dispatcher.Invoke blocks until the
 * action has finished.
 */
using DevExpress.Xpf.Core;
using System;
using System.Windows;
using Strings = ALROLIO.Localization.LocalizationFiles.Shell.ShellStrings;
using System.Windows.Controls;
using ALROLIO.Common;
using ALROLIO.Common.ExceptionHandling;

namespace ALROLIO.UI.Common
{
	public class UINotificationsService : IUINotificationsService
	{
        public bool ShowWait(string message, Action action, Action cancelAction = null, Func<Exception, bool> errorHandler = null, bool allowCancel = true)
        {
            // ShowDialog can return null, and both null and false map to false.
            bool? res = false;
            execute(() =>
                    {
                        var waitDialog = new WaitDialog(action, cancelAction, errorHandler, message, allowCancel);
                        // The main window is made the owner so the dialog is modal to it.
                        waitDialog.Owner = Application.Current.MainWindow;
                        res = waitDialog.ShowDialog();
                    });
            if (!res.HasValue)
                return false;
            return res.Value;
        }

        public void ShowError(string message)
		{
			execute(() =>
			{
				activateApplication();
				DXMessageBox.Show(message, Strings.CaptionErrorNotification, MessageBoxButton.OK, MessageBoxImage.Warning);
			});
		}

		public void ShowInformation(string message)
		{
			execute(() =>
			{
				activateApplication();
				DXMessageBox.Show(message, Strings.CaptionInformationNotification, MessageBoxButton.OK, MessageBoxImage.Information);
			});
		}

		public bool RequireConfirmation(string message)
		{
            // Starts at No, and No is also the default button, so any answer other than Yes gives
            // false.
            MessageBoxResult res = MessageBoxResult.No;
            Action ac = new Action(() =>
            {
                activateApplication();
                using (CursorOverrider.Default())
                {
                    res = DXMessageBox.Show(message, Strings.CaptionConfirmationNotification,
                         MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                }
            });
            execute(ac);
            return res == MessageBoxResult.Yes;
		}

        public MessageBoxResult RequireYNC(string message)
        {
            // Yes is the default button here, unlike in RequireConfirmation.
            MessageBoxResult res = MessageBoxResult.No;
            execute(() =>
            {
                activateApplication();
                using (CursorOverrider.Default())
                {
                    res = DXMessageBox.Show(message, Strings.CaptionConfirmationNotification,
                         MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Yes);
                }
            });
            return res;
        }

        public void ShowException(Exception ex)
		{
			execute(() =>
			{
				activateApplication();
				DXMessageBox.Show(ex.Message, Strings.CaptionExceptionNotification, MessageBoxButton.OK, MessageBoxImage.Stop);
			});
		}

		/// <summary>
		/// The body is empty, so the calls before each message box have no effect.
		/// </summary>
		private void activateApplication()
		{
        }

        private void execute(Action action)
        {
            // On a background thread, Invoke runs the action synchronously on the UI thread, so
            // the caller waits until the user answers.
            if (!Application.Current.CheckAccess())
                Application.Current.Dispatcher.Invoke(action);
            else
                action();
        }
	}
}
