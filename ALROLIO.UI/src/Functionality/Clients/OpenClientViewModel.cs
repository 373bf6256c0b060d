using System.Windows.Input;
using ALROLIO.Common;
using ALROLIO.Localization.LocalizationFiles.Common;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common.ChangeConnection;

namespace ALROLIO.UI.Functionality.Clients
{
    /// <summary>
    /// Opens an existing client database, local or on SQL Server, as the current client, after an
    /// optional backup of the local file. The clients manager keeps the opened client's
    /// connection for the next start.
    /// </summary>
    public class OpenClientViewModel : ClientViewModel
    {
        private bool _makeBackup;
        private string _backupFolder;

        private ICommand _openClientCommand;
        private ICommand _browseBackupFolderCommand;

        public bool MakeBackup
        {
            get { return _makeBackup; }
            set { SetProperty(ref _makeBackup, value, "MakeBackup"); }
        }

        public string BackupFolder
        {
            get { return _backupFolder; }
            set { SetProperty(ref _backupFolder, value, "BackupFolder"); }
        }

        public override void FunctionalityStarted()
        {
            base.FunctionalityStarted();
            BackupFolder = ClientsHelper.DefaultClientDirectory;
        }

        public ICommand OpenClientCommand
        {
            get { return _openClientCommand ?? (_openClientCommand = new DelegateCommand(OpenClientExecute, OpenClientCanExecute)); }
        }

        public ICommand BrowseBackupFolderCommand
        {
            get { return _browseBackupFolderCommand ?? (_browseBackupFolderCommand = new DelegateCommand(BrowseBackupFolderExecute)); }
        }

        protected override void ChangeLocalConnectionExecute()
        {
            var dialog = CreateConnectionDialog(ConnectionType.LocalExist, _localPassword);
            // The edition's check comes first, and its message takes precedence over the
            // client-directory check.
            dialog.CustomCheckFunc = connSettings =>
                ClientsManager.CheckClientVersion(connSettings) ?? ClientsHelper.CheckClientDirectory(connSettings.ConnectionString);
            ChangeLocalConnection(dialog, dialog.SetExistingLocalDbFolder);
        }

        protected override void ChangeSqlConnectionExecute()
        {
            var dialog = CreateConnectionDialog(ConnectionType.SqlServerExist, _sqlPassword);
            dialog.CustomCheckFunc = connSettings => ClientsManager.CheckClientVersion(connSettings);
            ChangeSqlConnection(dialog);
        }

        private bool OpenClientCanExecute()
        {
            return !string.IsNullOrEmpty(ClientConnectionSettings.ConnectionString)
                && (!MakeBackup || !string.IsNullOrEmpty(BackupFolder));
        }

        /// <summary>
        /// Asks before a migration or an edition upgrade of the client, opens it, then lets the
        /// clients manager adjust user names that clash with virtual users. Declining that leaves
        /// no client open, as at the program's start.
        /// </summary>
        private void OpenClientExecute()
        {
            var connSettings = ClientConnectionSettings;
            RunClientCommand(() =>
            {
                if (ClientsManager.IsMigrationRequired(connSettings)
                    && !UINotificationsService.RequireConfirmation(UiCommon.MigrationRequiredConfirmation))
                    return;

                if (ClientsManager.IsVersionUpgradeRequired(connSettings)
                    && !UINotificationsService.RequireConfirmation(ClientsViewStrings.ClientVersionUpgradeConfirmation))
                    return;

                using (CursorOverrider.Wait())
                {
                    // The backup is made only of a local client's file.
                    ClientsManager.OpenClient(connSettings, MakeBackup ? BackupFolder : null);
                }

                if (!ClientsManager.VerifyUsers(connSettings, null, UINotificationsService.RequireConfirmation))
                {
                    ClientsManager.CloseClient();
                    return;
                }

                UINotificationsService.ShowInformation(ClientsViewStrings.ClientOpenSuccess);
            }, ClientsViewStrings.ClientOpenError);
        }

        private void BrowseBackupFolderExecute()
        {
            using (var dlg = new System.Windows.Forms.FolderBrowserDialog())
            {
                dlg.SelectedPath = BackupFolder;
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    BackupFolder = dlg.SelectedPath;
                }
            }
        }
    }
}
