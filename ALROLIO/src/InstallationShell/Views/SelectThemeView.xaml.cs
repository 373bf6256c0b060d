/*
 * Installer step where the user picks an application theme from a lookup filled with the app's
 * themes. OnNext saves the pick to the shared Context and chooses the next step from the version
 * state and edition.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using ALROLIO.UI;

namespace ALROLIO.InstallationShell.Views
{
    public partial class SelectThemeView
    {
        public SelectThemeView()
        {
            InitializeComponent();
        }

        #region ViewBase Members

        public override string Header => Localization.LocalizationFiles.Installer.InstallerStrings.ThemeViewHeader;

        public override void OnViewOpen()
        {
            // Provisional next step; OnNext replaces it once a theme is confirmed.
            SetNext<StubView>();

            ((LookUpEditBase) cmbThemes).ItemsSource = AppThemeManager.Themes;
            Theme = "MetropolisDark";
        }

        public override void OnNext()
        {
            // Reads the name from the selected Theme object; the cast assumes an item is selected,
            // which CanContinue checks for.
            Theme = ((Theme) ((LookUpEditBase) cmbThemes).SelectedItem).Name;
            Context.Theme = Theme;
    
            // Without an initialized version the version check runs first; otherwise the edition
            // decides the route.
            if (!Navigator.IsVersionInitialized)
                SetNext<VersionCheckView>();
            else
            {
                Context.Version = Core.GetVersion();
                // Only the SystemPlus edition gets a database-type choice. Every other edition is put into
                // local mode and goes straight to local database settings.
                if (Context.Version == Versioning.AppVersion.SystemPlus)
                    SetNext<SelectDbTypeView>();
                else
                {
                    Context.IsLocalMode = true;
                    SetNext<LocalDbSettingsView>();
                }
            }
        }

        public override bool CanContinue => ((LookUpEditBase) cmbThemes).SelectedItemValue != null;
        #endregion

        public string Theme { get; set; }
    }
}
