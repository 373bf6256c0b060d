/*
 * Wizard page where the user picks one of four database setups: a new SQL Server database, an
 * existing one, migration from a local database, or migration from a legacy database. Each Change
 * or Browse button opens a connection dialog seeded with the current text and the remembered
 * password. On OK, the dialog's safe connection string goes into a text box and the password into
 * a private field. CanContinue needs the checked option's fields to be non-blank. OnNext copies
 * them into the shared installation context with the installation type, and the next page is the
 * completion view.
 */
using System.Windows;
using ALROLIO.Common.Application;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common.ChangeConnection;
using ALROLIO.UI.Functionality.Clients;
using ALROLIO.Localization.LocalizationFiles.Common;
using Unity;
using CommonServiceLocator;

namespace ALROLIO.InstallationShell.Views
{
    /// <summary>
    /// Interaction logic for SqlServerDbSettingsView.xaml
    /// </summary>
    public partial class SqlServerDbSettingsView
    {
        /// <summary>
        /// Passwords are kept here rather than in the text boxes, which show only the dialog's safe
        /// connection string; each password is fed back into the dialog when it reopens and is
        /// copied to the context in OnNext.
        /// </summary>
        private string _sqlNewPassword;
        private string _sqlExistPassword;
        private string _localSourcePassword;
        private string _localTargetPassword;

        private string _legacyTargetPassword;
        private string _legacySourcePassword;

        private bool _isFirstOpen = true;

        /// <summary>
        /// Filled by Unity property injection when the container builds up the view; used to ask
        /// for confirmation before accepting a source that needs migration.
        /// </summary>
        [Dependency]
        public IUINotificationsService UINotificationsService { get; set; }

        public SqlServerDbSettingsView()
        {
            InitializeComponent();
        }

        public override string Header
        {
            get { return ALROLIO.Localization.LocalizationFiles.Installer.InstallerStrings.SqlServerDbSettingsViewHeader; }
        }

        public override void OnViewOpen()
        {
            // The next page does not depend on the chosen option, so it is set on every opening.
            SetNext<InstallationCompletionView>();

            if (_isFirstOpen)
            {
                _isFirstOpen = false;
            }
        }

        public override void OnNext()
        {
            // IsChecked is a nullable bool, so comparing with true treats null as unchecked; the
            // first checked option in this order wins.
            if (rbtSqlNew.IsChecked == true)
            {
                // Only target fields are written here; the source and legacy fields keep whatever
                // values the context already holds.
                Context.TargetConnectionString = tbxSqlNewConn.Text;
                Context.TargetPassword = _sqlNewPassword;

                // should be reasonable defaults
                Context.GroupsNumber = 0;
                Context.ChannelId = 1;
                Context.DbInstallationType = DbInstallationType.CreateNewDb;
            }
            else if (rbtSqlExist.IsChecked == true)
            {
                // For an existing database only the target connection and password are set, with
                // no group or channel defaults.
                Context.TargetConnectionString = tbxSqlExistConn.Text;
                Context.TargetPassword = _sqlExistPassword;

                Context.DbInstallationType = DbInstallationType.UseExistingDb;
            }
            else if (rbtLocal.IsChecked == true)
            {
                // Local migration needs both a source and a target connection.
                Context.SourceConnectionString = tbxLocalSourceConn.Text;
                Context.SourcePassword = _localSourcePassword;
                Context.TargetConnectionString = tbxLocalTargetConn.Text;
                Context.TargetPassword = _localTargetPassword;

                Context.DbInstallationType = DbInstallationType.MigrateFromLocalDb;
            }
            else if (rbtLegacy.IsChecked == true)
            {
                // Legacy migration stores its source under the legacy connection properties, not
                // SourceConnectionString.
                Context.LegacyDatabaseConnectionString = tbxLegacyPath.Text;
                Context.LegacyDatabasePassword = _legacySourcePassword;
                Context.TargetConnectionString = tbxLegacyTargetConn.Text;
                Context.TargetPassword = _legacyTargetPassword;

                Context.DbInstallationType = DbInstallationType.MigrateFromLegacyDb;
            }
        }

        public override bool CanContinue
        {
            get
            {
                // Blank or whitespace-only text fails the check; for the two migration options
                // both fields must be filled.
                if (rbtSqlNew.IsChecked == true)
                    return !string.IsNullOrWhiteSpace(tbxSqlNewConn.Text);
                if (rbtSqlExist.IsChecked == true)
                    return !string.IsNullOrWhiteSpace(tbxSqlExistConn.Text);
                if (rbtLocal.IsChecked == true)
                    return !string.IsNullOrWhiteSpace(tbxLocalSourceConn.Text) && !string.IsNullOrWhiteSpace(tbxLocalTargetConn.Text);
                if (rbtLegacy.IsChecked == true)
                    return !string.IsNullOrWhiteSpace(tbxLegacyPath.Text) && !string.IsNullOrWhiteSpace(tbxLegacyTargetConn.Text);

                // With no option checked the page cannot continue.
                return false;
            }
        }

        /// <summary>
        /// The handlers below share one pattern: they seed the dialog with the remembered password
        /// and the current text, and overwrite both only when ShowDialog returns true, so
        /// cancelling keeps the old values.
        /// </summary>
        private void btnSqlNewChange_Click(object sender, RoutedEventArgs e)
        {
            var dialog = ViewsHelper.CreateConnDialog();
            dialog.ConnectionTypeChoices = ConnectionType.SqlServerNew;
            dialog.Password = _sqlNewPassword;
            dialog.SafeConnectionString = tbxSqlNewConn.Text;

            if (dialog.ShowDialog() == true)
            {
                tbxSqlNewConn.Text = dialog.SafeConnectionString;
                _sqlNewPassword = dialog.Password;
            }
        }

        private void btnSqlExistChange_Click(object sender, RoutedEventArgs e)
        {
            var dialog = ViewsHelper.CreateConnDialog();
            dialog.ConnectionTypeChoices = ConnectionType.SqlServerExist;
            dialog.Password = _sqlExistPassword;
            dialog.SafeConnectionString = tbxSqlExistConn.Text;

            if (dialog.ShowDialog() == true)
            {
                tbxSqlExistConn.Text = dialog.SafeConnectionString;
                _sqlExistPassword = dialog.Password;
            }
        }

        private void btnLocalSourceChange_Click(object sender, RoutedEventArgs e)
        {
            var dialog = ViewsHelper.CreateConnDialog();
            dialog.ConnectionTypeChoices = ConnectionType.LocalExist;
            dialog.Password = _localSourcePassword;
            // The dialog runs the installation core's database version check on the chosen source.
            dialog.CustomCheckFunc = (IConnectionSettings connSettings) => Core.CheckDatabaseVersion(connSettings);

            // With no source chosen yet, the dialog starts in the default client directory instead
            // of from an empty connection string.
            if (string.IsNullOrEmpty(tbxLocalSourceConn.Text))
                dialog.SetExistingLocalDbFolder(ClientsHelper.DefaultClientDirectory);
            else
                dialog.SafeConnectionString = tbxLocalSourceConn.Text;

            if (dialog.ShowDialog() == true)
            {
                // If the chosen source needs migration and the user declines the confirmation, the
                // method returns before saving, so the previous source and password stay.
                if (Core.CheckIfMigrationRequired(dialog.ConnectionSettings))
                    if (!UINotificationsService.RequireConfirmation(UiCommon.MigrationRequiredConfirmation))
                        return;

                tbxLocalSourceConn.Text = dialog.SafeConnectionString;
                _localSourcePassword = dialog.Password;
            }
        }

        private void btnLocalTargetChange_Click(object sender, RoutedEventArgs e)
        {
            var dialog = ViewsHelper.CreateConnDialog();
            dialog.ConnectionTypeChoices = ConnectionType.SqlServerNew;
            dialog.Password = _localTargetPassword;
            // Empty target text starts the dialog in the default client directory for a new local
            // database.
            if (string.IsNullOrEmpty(tbxLocalTargetConn.Text))
                dialog.SetNewLocalDbFolder(ClientsHelper.DefaultClientDirectory);
            else
                dialog.SafeConnectionString = tbxLocalTargetConn.Text;

            if (dialog.ShowDialog() == true)
            {
                tbxLocalTargetConn.Text = dialog.SafeConnectionString;
                _localTargetPassword = dialog.Password;
            }
        }

        private void btnLegacyPathBrowse_Click(object sender, RoutedEventArgs e)
        {
            var dialog = ViewsHelper.CreateConnDialog();
            dialog.ConnectionTypeChoices = ConnectionType.SqlServerExist;
            dialog.Password = _legacySourcePassword;

            // Both the legacy source and the legacy target fall back to the default client
            // directory when their text is empty.
            if (string.IsNullOrEmpty(tbxLegacyPath.Text))
                dialog.SetNewLocalDbFolder(ClientsHelper.DefaultClientDirectory);
            else
                dialog.SafeConnectionString = tbxLegacyPath.Text;

            if (dialog.ShowDialog() == true)
            {
                tbxLegacyPath.Text = dialog.SafeConnectionString;
                _legacySourcePassword = dialog.Password;
            }
        }

        private void btnLegacyTargetChange_Click(object sender, RoutedEventArgs e)
        {
            var dialog = ViewsHelper.CreateConnDialog();
            dialog.ConnectionTypeChoices = ConnectionType.SqlServerNew;
            dialog.Password = _legacyTargetPassword;

            if (string.IsNullOrEmpty(tbxLegacyTargetConn.Text))
                dialog.SetNewLocalDbFolder(ClientsHelper.DefaultClientDirectory);
            else
                dialog.SafeConnectionString = tbxLegacyTargetConn.Text;

            if (dialog.ShowDialog() == true)
            {
                tbxLegacyTargetConn.Text = dialog.SafeConnectionString;
                _legacyTargetPassword = dialog.Password;
            }
        }


    }
}
