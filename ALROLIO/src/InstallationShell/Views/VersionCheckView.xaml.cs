/*
 * Wizard page that fixes which edition gets installed, either detected by the installation core or
 * picked with a radio button. The chosen value lives in a nullable field whose setter also updates
 * the name label. Continuing is allowed only once a value exists. OnNext copies the value into the
 * context and routes SystemPlus to database type selection, and the other editions to local
 * database settings in local mode.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ALROLIO.Common;
using ALROLIO.Localization.LocalizationFiles.Installer;
using ALROLIO.Versioning;

namespace ALROLIO.InstallationShell.Views
{
    /// <summary>
    /// Interaction logic for VersionCheckView.xaml
    /// </summary>
    public partial class VersionCheckView
    {
        /// <summary>
        /// Null until detection or a radio button supplies an edition.
        /// </summary>
        private AppVersion? _determinedVersion;
        private readonly Dictionary<AppVersion, string> _versionNames;

        public VersionCheckView()
        {
            InitializeComponent();

            _versionNames = new Dictionary<AppVersion, string>();
            _versionNames[AppVersion.Light] = InstallerStrings.VersionNameLight;
            _versionNames[AppVersion.System] = InstallerStrings.VersionNameSystem;
            _versionNames[AppVersion.SystemPlus] = InstallerStrings.VersionNameSystemPlus;
        }

        public override string Header
        {
            get { return InstallerStrings.VersionCheckViewHeader; }
        }

        public override void OnViewOpen()
        {
            // Placeholder successor until OnNext replaces it with the real next page.
            SetNext<StubView>();
        }

        public override void OnNext()
        {
            // Value throws on null, so this relies on an edition being present, which CanContinue
            // requires.
            Context.Version = DeterminedVersion.Value;

            if (Context.Version == AppVersion.SystemPlus)
                SetNext<SelectDbTypeView>();
            else
            {
                Context.IsLocalMode = true;
                SetNext<LocalDbSettingsView>();
            }
        }

        public override bool CanContinue
        {
            get { return DeterminedVersion.HasValue; }
        }

        private AppVersion? DeterminedVersion
        {
            get { return _determinedVersion; }
            set
            {
                _determinedVersion = value;
                if (!value.HasValue)
                {
                    tblVersionName.Text = InstallerStrings.VersionNameUnknown;
                    return;
                }
                // The indexer throws for any edition missing from the three-entry name table.
                tblVersionName.Text = _versionNames[value.Value];
            }
        }

        private void CheckVersion()
        {
            // The cursor override ends when the using block is left, even if the check throws.
            using (CursorOverrider.Wait())
            {
                DeterminedVersion = Core.CheckVersion();
            }
        }

        private void btnCheck_Click(object sender, RoutedEventArgs e)
        {
            CheckVersion();
        }

        /// <summary>
        /// Shared Checked handler for all three radio buttons; the sender identifies which edition
        /// to set.
        /// </summary>
        private void rbt_Checked(object sender, RoutedEventArgs e)
        {
            var rbt = (RadioButton)sender;
            if (rbt == rbtLight)
            {
                DeterminedVersion = AppVersion.Light;
            }
            else if (rbt == rbtSystem)
            {
                DeterminedVersion = AppVersion.System;
            }
            else if (rbt == rbtSystemPlus)
            {
                DeterminedVersion = AppVersion.SystemPlus;
            }

        }


    }
}
