using System;
using CommonServiceLocator;
using ALROLIO.Common;
using ALROLIO.Common.ExceptionHandling;
using ALROLIO.UI.Functionality.Common.ChangeConnection;

namespace ALROLIO.UI.Functionality.Locks
{
    /// <summary>
    /// The handler that ImportFromAnotherClientCommand names. It follows the users' import from
    /// another client (UsersViewModel.ImportUsersFromAnotherClientExecute) and adds the locks
    /// through addLocks.
    /// </summary>
    public partial class LocksListViewModel
    {
        private void ImportFromAnotherClientExecute()
        {
            var changeConnElement = ServiceLocator.Current.GetInstance<ChangeConnectionDialog>();
            changeConnElement.ConnectionTypeChoices = ConnectionType.SqlServerExist |
                ConnectionType.LocalExist;
            changeConnElement.Owner = System.Windows.Application.Current.MainWindow;

            // Only an explicit false cancels, as in the users' import.
            if (changeConnElement.ShowDialog() == false)
                return;

            try
            {
                using (CursorOverrider.Wait())
                {
                    var connectionSettings = changeConnElement.ConnectionSettings;

                    if (ClientsManager.IsMigrationRequired(connectionSettings, null))
                    {
                        if (!UiNotificationsService.RequireConfirmation(ALROLIO.Localization.LocalizationFiles.Common.UiCommon.MigrationRequiredConfirmation))
                            return;
                    }

                    ClientsManager.ExecuteMigrationIfRequired(connectionSettings, null);

                    var locks = DataService.ImportLocksFromAnotherClient(connectionSettings);

                    // Users whose nicknames clash with the virtual users of the imported units are
                    // renamed only after confirmation; a decline leaves the current locks in place.
                    if (!DataService.VerifyUsersByImportedLocks(locks, message => UiNotificationsService.RequireConfirmation(message)))
                        return;

                    // The imported locks replace the current ones, as imported users replace the
                    // current users.
                    DataService.DeleteAllLocks();
                    PagedSource.RemoveAll();

                    addLocks(locks);
                    View.Refresh();
                    raiseCommandCanExecuteChanged();
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.HandleUiNotify(ex);
            }
        }
    }
}
