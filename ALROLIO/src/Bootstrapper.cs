/*
 * Configures Prism and Unity, then picks one startup path from the command-line arguments and the
 * installer settings. The path is uninstall on "-u", the installation wizard when the version is
 * not installed, or the repair wizard when the two install ids differ. Otherwise modules are
 * initialized, and either the SQL migration window opens on "-sqlm" or the main window opens,
 * followed by a database password check when client management is unavailable. RunShell makes the
 * chosen window the application's main window. Shutdown optionally shows an error and then ends
 * the app; it is the only way out, because App uses explicit shutdown mode.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using CommonServiceLocator;
using Unity;
using Unity.Lifetime;
using Prism.Modularity;
using Prism.Unity;
using ALROLIO.AppServices;
using ALROLIO.Common;
using ALROLIO.Common.Application;
using ALROLIO.Common.Logging;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.HW;
using ALROLIO.Installation;
using ALROLIO.Installation.Settings;
using ALROLIO.InstallationShell;
using ALROLIO.Localization;
using ALROLIO.Localization.LocalizationFiles;
using ALROLIO.Localization.LocalizationFiles.Common;
using ALROLIO.Localization.LocalizationFiles.Shell;
using ALROLIO.Migration;
using ALROLIO.Modularity;
using ALROLIO.Navigation;
using ALROLIO.SqlMigration;
using ALROLIO.SqlMigrationShell;
using ALROLIO.UI;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Clients;
using ALROLIO.UI.Functionality.Common;
using ALROLIO.UI.Navigation;
using ALROLIO.Versioning;

namespace ALROLIO
{
    public class Bootstrapper : UnityBootstrapper
    {
        /// <summary>
        /// Only exact matches of "-u" and "-sqlm" are checked, and any other argument is ignored
        /// here.
        /// </summary>
        private readonly IEnumerable<string> _cmdArgs;
        private readonly App _application;

        /// <summary>
        /// Creates a new Bootstrapper.
        /// </summary>
        public Bootstrapper(IEnumerable<string> cmdArgs, App application)
        {
            _cmdArgs = cmdArgs;
            _application = application;
            // Relative file paths used afterwards resolve against the application directory,
            // regardless of the directory the process was launched from.
            Directory.SetCurrentDirectory(DirectoryHelper.ApplicationDirectory);
        }

        /// <summary>
        /// When overridden in a derived class, creates the shell.
        /// </summary>
        /// <returns>The shell.</returns>
        protected override DependencyObject CreateShell()
        {
            // This is only a placeholder; InitializeShell picks the real window and installs it
            // through RunShell.
            return new DependencyObject();
        }

        /// <summary>
        /// Called by the bootstrapper's constructor at run time to allow you to create the module catalog.
        /// </summary>
        /// <returns>A <see cref="ModuleCatalog"/> instance.</returns>
        protected override IModuleCatalog CreateModuleCatalog()
        {
            // Modules are discovered from assemblies in the version folder and from App.config,
            // and the aggregate catalog merges both sources.
            var catalog = new AggregateModuleCatalog();
            catalog.AddCatalog(new DirectoryModuleCatalog { ModulePath = DirectoryHelper.AlrolioVersionFolder });

            //Includes the module defined in App.config
            catalog.AddCatalog(new ConfigurationModuleCatalog());
            return catalog;
        }

        /// <summary>
        /// Registers services here
        /// </summary>
        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();

            // Each of these registrations is container-controlled, so every resolve returns one
            // shared object. For the two App instances, that object is the same one App and
            // ExceptionHelper already use.
            Container
                .RegisterInstance(_application.UINotificationsService, new ContainerControlledLifetimeManager())
                .RegisterInstance(_application.ExceptionHandler, new ContainerControlledLifetimeManager())
                .RegisterType<IHardwareEntry, HardwareEntry>(new ContainerControlledLifetimeManager())
                .RegisterType<IMigrationService, MigrationService>(new ContainerControlledLifetimeManager())
                .RegisterType<ISqlMigrationService, SqlMigrationService>(new ContainerControlledLifetimeManager());

            InstallerHelper.RegisterInstallerSettings(Container);
        }

        /// <summary>
        /// Initialize shell
        /// </summary>
        protected override void InitializeShell()
        {
            WriteLogMessage("--------- Initialize shell begin");
            // This is resolved before the "-u" check because uninstall needs it. On that path,
            // culture and theme are never applied.
            var installationCore = ServiceLocator.Current.GetInstance<InstallationCore>();
            if (_cmdArgs.Contains("-u")) // Perform uninstallation
            {
                installationCore.Uninstall();
                Shutdown();
                return;
            }
            WriteLogMessage("--------- before lang is set ---------------------");
            // Culture and theme are applied before any window is built on the paths below.
            var installerSettings = Container.Resolve<IInstallerSettings>();
            LangsManager.SetCurrentCulture(installerSettings.Culture);
            WriteLogMessage("--------- after lang is set ---------------------");

            // Apply defined theme
            WriteLogMessage("--------- before theme is set ---------------------");
            AppThemeManager.SetCurrentTheme(installerSettings.Theme);
            WriteLogMessage("--------- after theme is set ---------------------");
            SecurityHelper.Initialize();

            // A fresh install clears old version data and shows the installation wizard. Run
            // initializes the modules after this method returns; the wizard needs BlModule's services.
            if (!installerSettings.IsInstalled) // Perform version installation
            {
                // Old version data is cleared only on a fresh install. The repair path below keeps
                // it and marks the version as already initialized.
                installationCore.ClearVersionData();
                var masterWindow = new InstallationMasterWindow();
                var navigator = new InstallationNavigator(masterWindow);
                navigator.Reset();

                RunShell(masterWindow);
                return;
            }
            
            // A mismatch between the two ids means an existing installation needs repair, so the
            // wizard is shown again.
            if (installerSettings.InstallId != installerSettings.UserInstallId) // Perform repair installation
            {
                var masterWindow = new InstallationMasterWindow();
                var navigator = new InstallationNavigator(masterWindow) {IsVersionInitialized = true};
                navigator.Reset();

                RunShell(masterWindow);
                return;
            }
            WriteLogMessage("--------- before initialize modules ---------------------");
            // Only the normal and "-sqlm" paths reach this call; both wizard paths return earlier.
            InitializeModules();
            WriteLogMessage("--------- after initialize modules ---------------------");


            // Perform manual tasks
            if (_cmdArgs.Contains("-sqlm"))
            {
                // Both conditions must hold. If SQL Server is disabled or unavailable for the
                // version, an error is shown and the app exits without any window.
                if (!ClientsHelper.IsSqlServerEnabled || !Container.Resolve<IVersionStrategy>().IsSqlServerAvailable)
                {
                    Shutdown(ShellStrings.DataSourceConfiguratorUnavailableError);
                    return;
                }

                var migrationWindow = ServiceLocator.Current.GetInstance<SqlMigrationWindow>();
                RunShell(migrationWindow);
                return;
            }

            WriteLogMessage("--------- before shell actions ---------------------");
            var shell = (MainWindow)CreateShellInstance();
            // The main window is shown before the password dialog because that dialog uses it as
            // its Owner.
            RunShell(shell);
            WriteLogMessage("--------- after shell actions ---------------------");

            // Check password when using LDB versions

            var isClientManagementAvailable = Container.Resolve<IVersionStrategy>().IsClientManagementAvailable;

            // When client management is available, this method ends without a password prompt and
            // without database initialization.
            if (!isClientManagementAvailable)
            {
                var pwdDlg = new QueryPasswordDialog();
                pwdDlg.SetDialogTitle(ShellStrings.EnterDbPasswordDialogTitle);
                pwdDlg.SetDialogText(ShellStrings.EnterDbPasswordDialogText);
                pwdDlg.Owner = shell;

                // Returns true only when the clients manager accepts the password. For a wrong
                // password it shows an error and returns false.
                pwdDlg.CustomCheckPasswordFunc = pwd =>
                {
                    if (Container.Resolve<IClientsManager>().VerifyClientPassword(installerSettings, pwd))
                    {
                        return true;
                    }

                    Container.Resolve<IUINotificationsService>().ShowError(ShellStrings.IncorrectPasswordError);

                    return false;
                };
                var dialogResult = pwdDlg.ShowDialog();
                // ShowDialog returns bool?, so both null and false count as cancelled and end the
                // app.
                if (dialogResult != true)
                {
                    Shutdown();
                    return;
                }

                // The wait action fills these captured variables. The app shuts down if ShowWait
                // returns false or initialization reports failure. Shutdown shows an error only
                // when one is non-empty, so a declined migration or a failed user check exits
                // without a message.
                string error = null;
                bool success = false;
                if (!Container.Resolve<IUINotificationsService>().ShowWait(ShellStrings.DbVerificationText, () =>
                {
                    WriteLogMessage("--------- before init database ---------------------");
                    success = InitializeDatabase(out error);
                    WriteLogMessage("--------- after init database ---------------------");
                }) || !success)
                {
                    Shutdown(error);
                    return;
                }
            }

            WriteLogMessage("--------- InitializeShell end");
        }

        private static void WriteLogMessage(string message)
        {
        }

        /// <summary>
        /// Returns false if the user declines a required migration, if user verification fails, or
        /// if opening the client throws OpenClientException. Only the last case sets error.
        /// Exceptions of any other type are not caught here.
        /// </summary>
        private bool InitializeDatabase(out string error)
        {
            error = null;
            try
            {
                var installerSettings = Container.Resolve<IInstallerSettings>();
                var clientsManager = Container.Resolve<IClientsManager>();
                var uiNotificationsService = Container.Resolve<IUINotificationsService>();

                if (clientsManager.IsMigrationRequired(installerSettings)
                    && !uiNotificationsService.RequireConfirmation(UiCommon.MigrationRequiredConfirmation))
                {
                    return false;
                }

                // The current client is opened before its users are verified. VerifyUsers gets
                // RequireConfirmation so it can ask the user questions.
                clientsManager.OpenCurrentClient();
                if (!clientsManager.VerifyUsers(installerSettings, null, uiNotificationsService.RequireConfirmation))
                {
                    return false;
                }
            }
            catch (OpenClientException e)
            {
                error = e.Message;

                return false;
            }

            return true;
        }


        private void RunShell(DependencyObject shell)
        {
            Shell = shell; // Must be before the next line (otherwise it gets covered by other windows when the app is activated)
            // Every caller passes a Window, so this cast holds.
            Application.Current.MainWindow = (Window)Shell;
            Application.Current.MainWindow.Show();
        }

        private void Shutdown(string errorMessage = null)
        {
            // A null or empty message skips the error display, and the application shuts down
            // either way.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                Container.Resolve<IUINotificationsService>().ShowError(errorMessage);
            }

            Application.Current.Shutdown();
        }

        private DependencyObject CreateShellInstance()
        {
            // The resolved watcher is registered as an instance so that the MainWindow resolved
            // below receives this same object through its constructor.
            var usbDeviceWatcher = Container.Resolve<UsbDeviceWatcher>();
            Container.RegisterInstance(usbDeviceWatcher);

            var window = ServiceLocator.Current.GetInstance<MainWindow>();
            // The title is the caption and the version string joined by " - ".
            window.Title = $"{ShellStrings.ApplicationCaption} - {VersionHelper.GetVersionString(Container.Resolve<IVersionStrategy>())}";
            var navigationService = Container.Resolve<NavigationService>();
            // Explicit shutdown mode is in force, so closing the navigation host must end the
            // application itself.
            navigationService.HostClosing += (s, e) => Application.Current.Shutdown();
            var navigationInitializer = new NavigationInitializer(navigationService,
                     Container.Resolve<IVersionStrategy>(), Container.Resolve<IClientsManager>())
            {
                CheckUsbStateFunc = () => usbDeviceWatcher.State == UsbState.Ok
            };
            navigationInitializer.Initialize();
            navigationService.Attach(window);
            // The watcher state is refreshed once before the window is returned to be shown.
            usbDeviceWatcher.UpdateUsbState();
            return window;
        }
    }
}
