/*
 * Lets the user choose a new local database folder or SQL Server database through the connection
 * dialogs, then set a group count and the open flag. The generate command passes these three
 * values to ClientsManager.GenerateClient. The command stays disabled until a connection string
 * exists and the count is within range. The success message and the error string both go through
 * RunClientCommand.
 */
using System.Windows.Input;
using ALROLIO.Common;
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
        /// <summary>
        /// Starts at 0, so a new client has no groups unless the user raises the count.
        /// </summary>
        private int _groupsCount;
        /// <summary>
        /// On by default; passed to GenerateClient as its third argument.
        /// </summary>
        private bool _openGeneratedClient = true;

        /// <summary>
        /// Created on the first read of GenerateClientCommand, so every binding gets the same
        /// instance.
        /// </summary>
        private ICommand _generateClientCommand;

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
            // The upper bound that GenerateClientCanExecute checks GroupsCount against.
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
            var dialog = CreateConnectionDialog(ConnectionType.LocalNew, _localPassword);
            // Only the client-directory check applies here; the open screen also runs a version
            // check.
            dialog.CustomCheckFunc = connSettings => ClientsHelper.CheckClientDirectory(connSettings.ConnectionString);
            ChangeLocalConnection(dialog, dialog.SetNewLocalDbFolder);
        }

        protected override void ChangeSqlConnectionExecute()
        {
            // A SqlServerNew dialog with no custom check.
            ChangeSqlConnection(CreateConnectionDialog(ConnectionType.SqlServerNew, _sqlPassword));
        }

        private bool GenerateClientCanExecute()
        {
            // Example: with MaxGroupsCount 10, a count of 11 or -1 disables the command, and so
            // does an empty connection string.
            return !string.IsNullOrEmpty(ClientConnectionSettings.ConnectionString)
                && GroupsCount >= 0 && GroupsCount <= MaxGroupsCount;
        }

        private void GenerateClientExecute()
        {
            RunClientCommand(() =>
            {
                // The wait cursor is restored when the using block ends, before the success
                // message appears.
                using (CursorOverrider.Wait())
                {
                    ClientsManager.GenerateClient(ClientConnectionSettings, GroupsCount, OpenGeneratedClient);
                }
                // Reached only when GenerateClient returns without throwing.
                UINotificationsService.ShowInformation(ClientsViewStrings.ClientGenerateSuccess);
            }, ClientsViewStrings.ClientGenerateError);
        }
    }
}
