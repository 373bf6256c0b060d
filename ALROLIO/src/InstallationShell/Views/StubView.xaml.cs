/*
 * Placeholder wizard page with a fixed header and no behavior beyond the base defaults;
 * VersionCheckView sets it as the next page when it opens.
 */
using System.Windows;

namespace ALROLIO.InstallationShell.Views
{
    /// <summary>
    /// Interaction logic for StubView.xaml
    /// </summary>
    public partial class StubView
    {
        public StubView()
        {
            InitializeComponent();
        }


        public override string Header
        {
            get { return "< Stub >"; }
        }


    }
}
