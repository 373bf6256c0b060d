/*
 * Starts the WPF application and hands control to the Prism bootstrapper. Startup switches the app
 * to explicit shutdown, sets up the theme, logging and a notification-backed UI exception handler,
 * and hooks the app-domain unhandled exception event. It shows a splash image only on a launch
 * with no arguments, then creates and runs a Bootstrapper. The ExceptionHandler and
 * UINotificationsService properties must be set before the bootstrapper is created, because it
 * registers these same instances in its container.
 */
using System;
using System.Windows;
using System.Windows.Media;
using ALROLIO.Common;
using ALROLIO.Common.ExceptionHandling;
using ALROLIO.Common.Logging;
using ALROLIO.UI;
using ALROLIO.UI.Common;

namespace ALROLIO
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// ExceptionObject is typed as object, so the report through ExceptionHelper happens only
        /// when it is an Exception. The application is shut down in either case.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject is Exception ex)
                ExceptionHelper.HandleUiNotify(ex);
            Current.Shutdown();
        }

        internal IUiExceptionHandler ExceptionHandler { get; private set; }
        internal IUINotificationsService UINotificationsService { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            // In this mode, closing the last window does not end the process, so every exit path
            // has to call Shutdown explicitly.
            Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;

            AppThemeManager.Initialize();
            // A borderless, transparent 1x1 window at the top-left corner with no taskbar entry is
            // shown before any real window exists.
            var dummyWindow = new Window
            {
                AllowsTransparency = true,
                Background = Brushes.Transparent,
                WindowStyle = WindowStyle.None,
                Top = 0,
                Left = 0,
                Width = 1,
                Height = 1,
                ShowInTaskbar = false
            };
            dummyWindow.Show();

            Logger.Initialize(DirectoryHelper.AlrolioLogFolder, @"ALROLIO.log");

            UINotificationsService = new UINotificationsService();
            ExceptionHandler = new UiExceptionHandler { UINotificationsService = UINotificationsService };
            // This is assigned before the unhandled exception event is hooked below, which reports
            // through ExceptionHelper.
            ExceptionHelper.UiExceptionHandler = ExceptionHandler;

            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            LogMessage("Application started ---------");

            // Launches with arguments such as -u or -sqlm get no splash. Show(true) lets WPF close
            // the splash automatically once the application has loaded.
            if (e.Args.Length == 0)
            {
                // Show image before prism started (for normal app start)
                var splash = new SplashScreen("Resources/Images/Splash.png");
                splash.Show(true);
            }
            LogMessage("--------- Before OnStartup ---------");
            base.OnStartup(e);

            LogMessage("--------- After OnStartup ---------");

            LogMessage("--------- Before bootstrapper is created ---------");

            // The bootstrapper receives the raw arguments together with this App, whose two
            // service properties it reads while configuring the container.
            var bootstrapper = new Bootstrapper(e.Args, this);
            LogMessage("--------- After bootstrapper is created ---------");
            bootstrapper.Run();
            LogMessage("--------- After bootstrapper is run ---------");
        }

        private static void LogMessage(string message)
        {
        }
    }
}
