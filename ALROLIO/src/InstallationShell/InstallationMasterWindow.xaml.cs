/*
 * Hosts the installer pages in one window. Setting CurrentView swaps the shown page and adjusts
 * the Back and Next buttons, while the two commands forward clicks to the navigator and take their
 * enabled state from the current page.
 */
using System.Windows.Input;
using ALROLIO.InstallationShell.Views;
using ALROLIO.Localization.LocalizationFiles.Installer;
using ALROLIO.UI.Common;

namespace ALROLIO.InstallationShell
{
    public partial class InstallationMasterWindow : IInstallationViewMaster
    {
        #region Fields
        private IInstallationView _currentView;
        private ICommand _nextCommand;
        private ICommand _backCommand;
        #endregion

        #region Constructor
        public InstallationMasterWindow()
        {
            InitializeComponent();
        }
        #endregion

        #region Commands
        public ICommand NextCommand
        {
            get
            {
                if (_nextCommand == null)
                {
                    // Created once on first access. The can-execute check reads whichever view is
                    // current at that moment, so the button follows page changes.
                    _nextCommand = new DelegateCommand(() => Navigator.Next(), () => _currentView.CanContinue);
                }
                return _nextCommand;
            }
        }

        public ICommand BackCommand
        {
            get
            {
                if (_backCommand == null)
                {
                    _backCommand = new DelegateCommand(() => Navigator.Back(), () => _currentView.CanReturn);
                }
                return _backCommand;
            }
        }
        #endregion

        #region Events & Dependencies
        private void DXWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing the window shuts down the whole application, not just this window.
            System.Windows.Application.Current.Shutdown();
        }
        #endregion

        public InstallationNavigator Navigator { get; set; }

        public void UpdateCulture()
        {
            Title = InstallerStrings.MasterViewTitle;
            btnBack.Content = InstallerStrings.MasterBackButtonCaption;
            btnNext.Content = InstallerStrings.MasterNextButtonCaption;
        }

        public IInstallationView CurrentView
        {
            get
            {
                return _currentView;
            }
            set
            {
                _currentView = value;
                viewContent.Content = value;
                value.OnViewOpen();
                viewHeader.Text = value.Header;
                // Buttons are reset to defaults first, then adjusted: a page with no PrevView
                // hides Back, and only otherwise does a page with no NextView show the Complete
                // caption. So a page lacking both keeps Back hidden and Next labelled Next.
                btnBack.Visibility = System.Windows.Visibility.Visible;
                btnNext.Content = InstallerStrings.MasterNextButtonCaption;
                if (value.PrevView == null)
                {
                    btnBack.Visibility = System.Windows.Visibility.Hidden;
                }
                else if (value.NextView == null)
                {
                    btnNext.Content = InstallerStrings.MasterCompleteButtonCaption;
                }
            }
        }
    }
}
