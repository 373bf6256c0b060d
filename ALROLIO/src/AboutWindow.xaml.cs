/*
 * Fills an about dialog when it loads with the localized caption, the application version from an
 * injected version strategy and the adapter version of the plugged dongle from an injected
 * hardware entry. A button opens a fixed web page.
 */
using DevExpress.Xpf.Core;
using Unity;
using ALROLIO.AppServices;
using ALROLIO.HW;
using ALROLIO.Localization.LocalizationFiles.Shell;
using ALROLIO.Versioning;
using System.Windows;

namespace ALROLIO
{
    /// <summary>
    /// Interaktionslogik fr AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow
    {
        public AboutWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unity fills both properties by property injection, not through the constructor.
        /// DXWindow_Loaded dereferences HardwareEntry, so injection has to happen before the window
        /// loads.
        /// </summary>
        [Dependency]
        public IVersionStrategy VersionStrategy { get; set; }

        [Dependency]
        public IHardwareEntry HardwareEntry { get; set; }


        private void btnOpenWebsite_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("https://www.vendor.example/service-downloads/");
            }
            finally
            {}
        }

        private void DXWindow_Loaded(object sender, RoutedEventArgs e)
        {
            Title = ShellStrings.ApplicationCaption;
            txtAppVersion.Text = string.Format("SOFTWARE {0} - {1} 2.2.0", VersionHelper.GetVersionString(VersionStrategy),
                ShellStrings.TxtVersion);

            string adapterVersionString;

            // If no dongle is plugged in or its adapter version is empty, a localized
            // not-recognized text is shown instead.
            if (HardwareEntry.DonglePlugged == null || string.IsNullOrEmpty(HardwareEntry.DonglePlugged.AdapterVersion))
                adapterVersionString = ShellStrings.WirelessAdapterVersionNotRecognizedPostfix;
            else
                adapterVersionString = HardwareEntry.DonglePlugged.AdapterVersion;

            txtAdapter.Text = string.Format("{0} - {1} {2}", ShellStrings.UsbStateCaption, 
                ShellStrings.TxtVersion, adapterVersionString);
        }
    }
}
