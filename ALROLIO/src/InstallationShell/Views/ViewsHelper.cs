/*
 * Resolves a connection dialog from the service locator and sets the application's main window as
 * its owner before returning it.
 */
using CommonServiceLocator;
using System.Windows;
using ALROLIO.UI.Functionality.Common.ChangeConnection;

namespace ALROLIO.InstallationShell.Views
{
    public static class ViewsHelper
    {
        public static ChangeConnectionDialog CreateConnDialog()
        {
            var dialog = ServiceLocator.Current.GetInstance<ChangeConnectionDialog>();
            dialog.Owner = Application.Current.MainWindow;
            return dialog;
        }
    }
}
