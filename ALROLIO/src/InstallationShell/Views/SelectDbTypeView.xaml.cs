/*
 * Wizard page where the user chooses a local database, SQL Server, or no database. It records the
 * mode in Context and routes to the matching settings page or straight to completion.
 */
using ALROLIO.Localization.LocalizationFiles.Installer;

namespace ALROLIO.InstallationShell.Views
{
    public partial class SelectDbTypeView
    {
        public SelectDbTypeView()
        {
            InitializeComponent();
        }

        public override string Header => InstallerStrings.DbTypeViewHeader;

        public override void OnViewOpen()
        {
            // Placeholder next page until OnNext picks the real one.
            SetNext<StubView>();

            // When SQL Server support is off, that option is shown but disabled.
            rbtSqlServer.IsEnabled = UI.Functionality.Clients.ClientsHelper.IsSqlServerEnabled;
        }

        public override void OnNext()
        {
            if (rbtLocal.IsChecked == true)
            {
                Context.IsLocalMode = true;
                SetNext<LocalDbSettingsView>();
            }
            else if (rbtSqlServer.IsChecked == true)
            {
                Context.IsLocalMode = false;
                SetNext<SqlServerDbSettingsView>();
            }
            else
            {
                Context.DbInstallationType = DbInstallationType.None;
                SetNext<InstallationCompletionView>();
            }
        }
    }
}
