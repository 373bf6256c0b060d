/*
 * Code-behind for the fingerprint learning window.
 */
using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Core;

namespace ALROLIO.UI.Functionality.Users {
    /// <summary>
    /// Interaction logic for LearnFingerprintDialog.xaml
    /// </summary>
    public partial class LearnFingerprintDialog : DXWindow {
        public LearnFingerprintDialog() {
            InitializeComponent();
        }

        public bool CancelRequested { get; private set; }
        public bool CloseWindowOnCancel { get; set; }

        private void cancelRequest() {
            IsEnabled = false;
            CancelRequested = true;
        }

        /// <summary>
        /// While CloseWindowOnCancel is false, Cancel only disables the window and sets
        /// CancelRequested, leaving the polling code to close it. Once it is true, Cancel closes
        /// the window with DialogResult false.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e) {
            if (CloseWindowOnCancel) {
                DialogResult = false;
                Close();
            } else {
                cancelRequest();
            }
        }

        /// <summary>
        /// Closing the window by any route also sets CancelRequested, so scanning code that polls
        /// the flag stops.
        /// </summary>
        private void DXWindow_Closing(object sender, CancelEventArgs e) {
            cancelRequest();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e) {
            DialogResult = true;
            Close();
        }
    }
}
