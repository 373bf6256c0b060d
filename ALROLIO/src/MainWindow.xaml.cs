/*
 * Implements the main shell window that hosts navigation. Unity builds it, passing the shared USB
 * watcher to the constructor and setting the notification service afterwards through property
 * injection. The constructor localizes DevExpress controls before building the XAML and hands the
 * help and about commands to the navigation control. The USB watcher is attached only once the
 * window's native source exists. The navigation host's Closing event is forwarded to the window's
 * own Closing event.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using CommonServiceLocator;
using Unity;
using ALROLIO.AppServices;
using ALROLIO.DXLocalization;
using ALROLIO.Localization.LocalizationFiles.Shell;
using ALROLIO.UI;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common;
using ALROLIO.UI.Navigation;

namespace ALROLIO
{
    public partial class MainWindow : INavigationHost
    {
        /// <summary>
        /// Unity sets this after the constructor runs, so it is not available inside the
        /// constructor.
        /// </summary>
        [Dependency]
        public IUINotificationsService UINotificationsService { get; set; }

        private readonly UsbDeviceWatcher _usbWatcher;

        public MainWindow(UsbDeviceWatcher usbWatcher)
        {
            _usbWatcher = usbWatcher;
            // This runs before InitializeComponent, which means before any XAML control is
            // created.
            DXLocalizer.Localize();
            InitializeComponent();
            // The navigation control's "?" and "i" buttons run these.
            navControl.HelpCommand = HelpCommand;
            navControl.InfoCommand = InfoCommand;

            AutomationFixer.StartRemoveAutomationClients(Dispatcher);

        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // OnSourceInitialized runs once the window's native handle exists, and only then is
            // the watcher attached to this window.
            _usbWatcher.Attach(this);
        }

        public NavigationControl NavigationControl => navControl;

        private ICommand _helpCommand;
        public ICommand HelpCommand
        {
            // The command is created on first access and cached. Both command getters run in the
            // constructor, so the cached instance is the one given to navControl.
            get { return _helpCommand ?? (_helpCommand = new DelegateCommand(HelpExecute)); }
        }

        private void HelpExecute()
        {            
           // Each call resolves the HelpFile service again and shows "Help.pdf".
           ServiceLocator.Current.GetInstance<HelpFile>().Show("Help.pdf");           
        }


        private ICommand _infoCommand;
        public ICommand InfoCommand
        {
            get { return _infoCommand ?? (_infoCommand = new DelegateCommand(InfoExecute)); }
        }

        private void InfoExecute()
        {
            var window = ServiceLocator.Current.GetInstance<AboutWindow>();
            window.Owner = this;
            // The about window is modal and owned by this window.
            window.ShowDialog();
        }

        /// <summary>
        /// Subscriptions through INavigationHost go straight to the window's Closing event, so
        /// handlers receive the real CancelEventArgs and can cancel the close.
        /// </summary>
        event CancelEventHandler INavigationHost.Closing
        {
            add
            {
                Closing += value;
            }

            remove
            {
                Closing -= value;
            }
        }
    }
}
