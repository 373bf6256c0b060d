/*
 * Installer page for choosing one of three local database setups: create a new database, use an
 * existing one, or migrate a legacy database into a new target. Each browse button opens a
 * connection dialog seeded from its text box and stored password. When the dialog is accepted, the
 * text box gets the dialog's SafeConnectionString and a private field gets the password.
 * CanContinue checks the text boxes for the checked option, and OnNext copies those strings and
 * passwords into the shared Context. OnViewOpen clears the choices whenever Context.Version
 * changes.
 */
using ALROLIO.Localization.LocalizationFiles.Installer;
using System.Windows;
using Unity;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common.ChangeConnection;
using System;
using ALROLIO.UI.Functionality.Clients;
using ALROLIO.Common.Application;
using ALROLIO.Localization.LocalizationFiles.Common;
using ALROLIO.Versioning;

namespace ALROLIO.InstallationShell.Views
{
    public partial class LocalDbSettingsView
    {
        /// <summary>
        /// Injected by Unity through property injection; in this page it is only used to ask for
        /// confirmation when a chosen existing database needs migrating.
        /// </summary>
        [Dependency]
        public IUINotificationsService UINotificationsService { get; set; }

        private bool _isFirstOpen = true;

        public LocalDbSettingsView()
        {
            InitializeComponent();
        }

        public override string Header => InstallerStrings.LocalDbSettingsViewHeader;
        /// <summary>
        /// Version seen at the previous OnViewOpen; a different Context.Version on a later open
        /// resets the page.
        /// </summary>
        private AppVersion _lastVersion;
        /// <summary>
        /// Passwords returned by the dialogs are held here, apart from the text boxes. Each is fed
        /// back into its dialog when that dialog reopens and is copied to Context in OnNext.
        /// </summary>
        private string _localNewPassword;
        private string _localExistPassword;
        private string _legacyPassword;
        private string _legacyTargetPassword;

        public override void OnViewOpen()
        {
            // The next page is the completion page whichever option is picked.
            SetNext<InstallationCompletionView>();

            // Light hides the use-existing option. Switching version also triggers the reset
            // below, which rechecks rbtLocalNew so the hidden option does not stay selected.
            if (Context.Version == AppVersion.Light)
            {
                rbtLocalExist.Visibility = Visibility.Collapsed;
            }
            else
            {
                rbtLocalExist.Visibility = Visibility.Visible;
            }

            if (_isFirstOpen)
            {
                _isFirstOpen = false;
            }

            // Only the radio choice and text boxes are reset; the stored passwords are left as
            // they are.
            if (_lastVersion != Context.Version)
            {
                _lastVersion = Context.Version;
                rbtLocalNew.IsChecked = true;
                tbxLocalNewConn.Text = string.Empty;
                tbxLocalExistConn.Text = string.Empty;
                tbxLegacyPath.Text = string.Empty;
                tbxLegacyTargetConn.Text = string.Empty;
            }
        }

        public override void OnNext()
        {
            // IsChecked is bool?, so comparing to true treats null as unchecked. If no option is
            // checked, Context is left untouched.
            if (rbtLocalNew.IsChecked == true)
            {
                Context.TargetConnectionString = tbxLocalNewConn.Text;
                Context.TargetPassword = _localNewPassword;
                // Fixed values are set only for a new database; the other two branches leave
                // GroupsNumber and ChannelId as they were.
                Context.GroupsNumber = 0;
                Context.ChannelId = 1;
                Context.DbInstallationType = DbInstallationType.CreateNewDb;
            }
            else if (rbtLocalExist.IsChecked == true)
            {
                Context.TargetConnectionString = tbxLocalExistConn.Text;
                Context.TargetPassword = _localExistPassword;
                Context.DbInstallationType = DbInstallationType.UseExistingDb;
            }
            else if (rbtLegacy.IsChecked == true)
            {
                // The legacy source and the migration target come from separate text boxes and
                // separate stored passwords.
                Context.LegacyDatabaseConnectionString = tbxLegacyPath.Text;
                Context.LegacyDatabasePassword = _legacyPassword;
                Context.TargetConnectionString = tbxLegacyTargetConn.Text;
                Context.TargetPassword = _legacyTargetPassword;
                Context.DbInstallationType = DbInstallationType.MigrateFromLegacyDb;
            }
        }

        public override bool CanContinue
        {
            get
            {
                // Options are tested in the same order as OnNext. Whitespace-only text counts as
                // empty, and false is returned when nothing is checked.
                if (rbtLocalNew.IsChecked == true)
                {
                    return !string.IsNullOrWhiteSpace(tbxLocalNewConn.Text);
                }
                if (rbtLocalExist.IsChecked == true)
                {
                    return !string.IsNullOrWhiteSpace(tbxLocalExistConn.Text);
                }
                if (rbtLegacy.IsChecked == true)
                {
                    return !string.IsNullOrWhiteSpace(tbxLegacyPath.Text) && !string.IsNullOrWhiteSpace(tbxLegacyTargetConn.Text);
                }
                return false;
            }
        }

        private void btnLocalNew_Click(object sender, RoutedEventArgs e)
        {
            var dialog = ViewsHelper.CreateConnDialog();
            dialog.ConnectionTypeChoices = ConnectionType.LocalNew;
            dialog.Password = _localNewPassword;
            // The dialog runs this on the chosen settings; here only the client directory is
            // checked.
            dialog.CustomCheckFunc = connSettings => ClientsHelper.CheckClientDirectory(connSettings.ConnectionString);

            // With an empty box the dialog starts from the default client folder; otherwise it
            // reopens on the current connection string. Whitespace-only text takes the second
            // path.
            if (string.IsNullOrEmpty(tbxLocalNewConn.Text))
            {
                dialog.SetNewLocalDbFolder(ClientsHelper.DefaultClientDirectory);
            }
            else
            {
                dialog.SafeConnectionString = tbxLocalNewConn.Text;
            }

            // Only an explicit true stores results; a cancel or null keeps the previous text and
            // password.
            if (dialog.ShowDialog() == true)
            {
                tbxLocalNewConn.Text = dialog.SafeConnectionString;
                _localNewPassword = dialog.Password;
            }
        }

        private void btnLocalExist_Click(object sender, RoutedEventArgs e)
        {
            var dialog = ViewsHelper.CreateConnDialog();
            dialog.ConnectionTypeChoices = ConnectionType.LocalExist;
            dialog.Password = _localExistPassword;
            // The version check runs first. If it returns a message, that message is returned and
            // the directory is not checked.
            dialog.CustomCheckFunc = connSettings =>
            {
                var versionErrMsg = Core.CheckDatabaseVersion(connSettings);
                if (versionErrMsg != null)
                {
                    return versionErrMsg;
                }

                return ClientsHelper.CheckClientDirectory(connSettings.ConnectionString);
            };

            if (string.IsNullOrEmpty(tbxLocalExistConn.Text))
            {
                dialog.SetExistingLocalDbFolder(ClientsHelper.DefaultClientDirectory);
            }
            else
            {
                dialog.SafeConnectionString = tbxLocalExistConn.Text;
            }

            if (dialog.ShowDialog() == true)
            {
                // After acceptance, a database needing migration must be confirmed; declining
                // returns before storing, so the earlier text and password stay.
                if (Core.CheckIfMigrationRequired(dialog.ConnectionSettings) &&
                    !UINotificationsService.RequireConfirmation(UiCommon.MigrationRequiredConfirmation))
                {
                    return;
                }

                tbxLocalExistConn.Text = dialog.SafeConnectionString;
                _localExistPassword = dialog.Password;
            }
        }

        private void btnLegacyPathBrowse_Click(object sender, RoutedEventArgs e)
        {
            var dialog = ViewsHelper.CreateConnDialog();
            dialog.ConnectionTypeChoices = ConnectionType.LocalExist;
            dialog.Password = _legacyPassword;
            // Same checks as the existing-database dialog, folded with ??, but this path asks for
            // no migration confirmation.
            dialog.CustomCheckFunc = connSettings =>
            {
                var versionErrMsg = Core.CheckDatabaseVersion(connSettings);
                return versionErrMsg ?? ClientsHelper.CheckClientDirectory(connSettings.ConnectionString);
            };

            if (string.IsNullOrEmpty(tbxLegacyPath.Text))
            {
                dialog.SetExistingLocalDbFolder(ClientsHelper.DefaultClientDirectory);
            }
            else
            {
                dialog.SafeConnectionString = tbxLegacyPath.Text;
            }

            if (dialog.ShowDialog() == true)
            {
                tbxLegacyPath.Text = dialog.SafeConnectionString;
                _legacyPassword = dialog.Password;
            }
        }

        private void btnLegacyTargetChange_Click(object sender, RoutedEventArgs e)
        {
            var dialog = ViewsHelper.CreateConnDialog();
            // The migration target is picked like a new local database but kept in its own text
            // box and password field.
            dialog.ConnectionTypeChoices = ConnectionType.LocalNew;
            dialog.Password = _legacyTargetPassword;
            dialog.CustomCheckFunc = connSettings => ClientsHelper.CheckClientDirectory(connSettings.ConnectionString);

            if (string.IsNullOrEmpty(tbxLegacyTargetConn.Text))
            {
                dialog.SetNewLocalDbFolder(ClientsHelper.DefaultClientDirectory);
            }
            else
            {
                dialog.SafeConnectionString = tbxLegacyTargetConn.Text;
            }

            if (dialog.ShowDialog() == true)
            {
                tbxLegacyTargetConn.Text = dialog.SafeConnectionString;
                _legacyTargetPassword = dialog.Password;
            }
        }
    }
}
