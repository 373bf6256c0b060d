/*
 * Language page that lists the available languages. On Next it applies the chosen culture to
 * Context, LangsManager and the navigator, then moves on to theme selection.
 */
using ALROLIO.Common;
using ALROLIO.Localization;
using ALROLIO.Localization.LocalizationFiles.Installer;

namespace ALROLIO.InstallationShell.Views
{
    public partial class SelectLanguageView
    {
        public SelectLanguageView()
        {
            InitializeComponent();
        }

        public override string Header => InstallerStrings.LanguageViewHeader;

        public override void OnViewOpen()
        {
            SetNext<StubView>();

            cmbLangs.ItemsSource = LangsManager.Languages;
            // Reset to en-us on every open; OnNext overwrites it with the selection.
            Culture = "en-us";
        }

        public override void OnNext()
        {
            // The cast expects the selected item to be a LanguageInfo.
            Culture = ((LanguageInfo) cmbLangs.SelectedItem).Culture;
            Context.CultureName = Culture;
            // The culture is set before the navigator is notified, so the change reaches it
            // already applied.
            LangsManager.SetCurrentCulture(Context.CultureName);
            Navigator.OnCultureChanged();
            SetNext<SelectThemeView>();
        }

        public override bool CanContinue => cmbLangs.SelectedItemValue != null;
        public string Culture { get; set; }
    }
}
