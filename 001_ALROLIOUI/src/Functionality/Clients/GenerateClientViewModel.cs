using System;
using System.Windows.Input;
using Unity;
using ALROLIO.Common;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common.ChangeConnection;

namespace ALROLIO.UI.Functionality.Clients
{
    /// <summary>
    /// Creates a new client database, local or on SQL Server, with a number of groups, and opens
    /// it as the current client when asked to.
    /// </summary>
    public class GenerateClientViewModel : ClientViewModel
    {
        private int _groupsCount;
        private bool _openGeneratedClient = true;

        private ICommand _generateClientCommand;

        [Dependency]
        public IClientsManager ClientsManager { get; set; }

        [Dependency]
        public IUINotificationsService UINotificationsService { get; set; }

        public string CurrentClientLocation
        {
            get { return ClientsManager.IsClientInitialized ? ClientsManager.GetCurrentClientLocation() : ClientsViewStrings.UndefinedClientCaption; }
        }

        /// <summary>
        /// The groups the new client gets, from 0 to MaxGroupsCount.
        /// </summary>
        public int GroupsCount
        {
            get { return _groupsCount; }
            set { SetProperty(ref _groupsCount, value, "GroupsCount"); }
        }

        public int MaxGroupsCount
        {
            get { return ClientsManager.MaxGroupsCount; }
        }

        public bool OpenGeneratedClient
        {
            get { return _openGeneratedClient; }
            set { SetProperty(ref _openGeneratedClient, value, "OpenGeneratedClient"); }
        }

        public ICommand GenerateClientCommand
        {
            get { return _generateClientCommand ?? (_generateClientCommand = new DelegateCommand(GenerateClientExecute, GenerateClientCanExecute)); }
        }

        protected override void ChangeLocalConnectionExecute()
        {
            var dialog = OpenClientViewModel.CreateConnectionDialog(ConnectionType.LocalNew, _localPassword);
            dialog.CustomCheckFunc = connSettings => ClientsHelper.CheckClientDirectory(connSettings.ConnectionString);

            // An empty connection starts the dialog in the default client folder; otherwise it
            // reopens on the current connection.
            if (string.IsNullOrEmpty(LocalConnection))
                dialog.SetNewLocalDbFolder(ClientsHelper.DefaultClientDirectory);
            else
                dialog.SafeConnectionString = LocalConnection;

            if (dialog.ShowDialog() == true)
            {
                LocalConnection = dialog.SafeConnectionString;
                _localPassword = dialog.Password;
                IsLocalConnection = true;
            }
        }

        protected override void ChangeSqlConnectionExecute()
        {
            var dialog = OpenClientViewModel.CreateConnectionDialog(ConnectionType.SqlServerNew, _sqlPassword);
            dialog.SafeConnectionString = SqlConnection;

            if (dialog.ShowDialog() == true)
            {
                SqlConnection = dialog.SafeConnectionString;
                _sqlPassword = dialog.Password;
                IsLocalConnection = false;
            }
        }

        private bool GenerateClientCanExecute()
        {
            return !string.IsNullOrEmpty(ClientConnectionSettings.ConnectionString)
                && GroupsCount >= 0 && GroupsCount <= MaxGroupsCount;
        }

        private void GenerateClientExecute()
        {
            try
            {
                using (CursorOverrider.Wait())
                {
                    ClientsManager.GenerateClient(ClientConnectionSettings, GroupsCount, OpenGeneratedClient);
                }
                UINotificationsService.ShowInformation(ClientsViewStrings.ClientGenerateSuccess);
            }
            catch (BlException ex)
            {
                UINotificationsService.ShowError(ex.Message);
            }
            catch (Exception ex)
            {
                UINotificationsService.ShowError(ClientsViewStrings.ClientGenerateError + Environment.NewLine + ex.Message);
            }
            finally
            {
                RaisePropertyChanged("CurrentClientLocation");
            }
        }
    }
}
