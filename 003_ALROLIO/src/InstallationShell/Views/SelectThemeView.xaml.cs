using DevExpress.Xpf.Editors;
using ALROLIO.Installation.Core;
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
            // OnNext replaces this with the real next step.
            SetNext<StubView>();

            ((LookUpEditBase) cmbThemes).ItemsSource = AppThemeManager.Themes;
            Theme = "MetropolisDark";
        }

        public override void OnNext()
        {

            Context.Theme = Theme;
    
            // Until the version is initialized, the edition can't be read, so the version check
            // runs first.
            if (!Navigator.IsVersionInitialized)
                SetNext<VersionCheckView>();
            else
            {
                Context.Version = Core.GetVersion();
                // Only the ST edition gets a database-type choice. Every other edition is put into
                // local mode and goes straight to local database settings.
                if (Context.Version == Versioning.AppVersion.ST)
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
