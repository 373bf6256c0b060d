/*
 * Contract for showing messages, errors and exceptions to the user, asking for confirmation, and
 * running an action behind a wait display with optional cancel and error callbacks.
 */
using System;
using System.Windows;

namespace ALROLIO.UI.Common
{
    public interface IUINotificationsService
    {
        bool ShowWait(string message, Action action, Action cancelAction = null, Func<Exception, bool> errorHandler = null, bool allowCancel = true);

        void ShowError(string message);

        void ShowInformation(string message);

        bool RequireConfirmation(string message);

        /// <summary>
        /// Returns a WPF MessageBoxResult, so callers compare it against that enum's values.
        /// </summary>
        MessageBoxResult RequireYNC(string message);

        void ShowException(Exception ex);
    }
}
