using System;
using CommonServiceLocator;
using Unity;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common.ChangeConnection;

namespace ALROLIO.UI.Functionality.Clients
{
    /// <summary>
    /// What the two client screens (GenerateClientViewModel, OpenClientViewModel) share: their services, the current client's location, the connection
    /// dialog and the error handling of their commands.
    /// </summary>
    public abstract partial class ClientViewModel
    {
        [Dependency]
        public IClientsManager ClientsManager { get; set; }

        [Dependency]
        public IUINotificationsService UINotificationsService { get; set; }

        public string CurrentClientLocation
        {
            get { return ClientsManager.IsClientInitialized ? ClientsManager.GetCurrentClientLocation() : ClientsViewStrings.UndefinedClientCaption; }
        }

        /// <summary>
        /// The choices are set before the password, because the dialog routes the password by
        /// the selected connection type.
        /// </summary>
        protected static ChangeConnectionDialog CreateConnectionDialog(ConnectionType choices, string password)
        {
            var dialog = ServiceLocator.Current.GetInstance<ChangeConnectionDialog>();
            dialog.Owner = System.Windows.Application.Current.MainWindow;
            dialog.ConnectionTypeChoices = choices;
            dialog.Password = password;
            return dialog;
        }

        /// <summary>
        /// Shows the dialog for the local connection; an accepted one becomes the local connection
        /// and the mode local.
        /// </summary>
        /// <param name="setDefaultFolder">Sets the dialog's folder for a new or an existing database.</param>
        protected void ChangeLocalConnection(ChangeConnectionDialog dialog, Action<string> setDefaultFolder)
        {
            // An empty connection starts the dialog in the default client folder; otherwise it
            // reopens on the current connection.
            if (string.IsNullOrEmpty(LocalConnection))
                setDefaultFolder(ClientsHelper.DefaultClientDirectory);
            else
                dialog.SafeConnectionString = LocalConnection;

            if (dialog.ShowDialog() == true)
            {
                LocalConnection = dialog.SafeConnectionString;
                _localPassword = dialog.Password;
                IsLocalConnection = true;
            }
        }

        /// <summary>
        /// Shows the dialog on the SQL Server connection; an accepted one becomes the SQL Server
        /// connection and the mode SQL Server.
        /// </summary>
        protected void ChangeSqlConnection(ChangeConnectionDialog dialog)
        {
            dialog.SafeConnectionString = SqlConnection;

            if (dialog.ShowDialog() == true)
            {
                SqlConnection = dialog.SafeConnectionString;
                _sqlPassword = dialog.Password;
                IsLocalConnection = false;
            }
        }

        /// <summary>
        /// Runs a client command: a business-layer error shows its own message, any other error
        /// the command's error text with it; the current client's location is shown anew either way.
        /// </summary>
        protected void RunClientCommand(Action command, string errorText)
        {
            try
            {
                command();
            }
            catch (BlException ex)
            {
                UINotificationsService.ShowError(ex.Message);
            }
            catch (Exception ex)
            {
                UINotificationsService.ShowError(errorText + Environment.NewLine + ex.Message);
            }
            finally
            {
                RaisePropertyChanged("CurrentClientLocation");
            }
        }
    }
}
