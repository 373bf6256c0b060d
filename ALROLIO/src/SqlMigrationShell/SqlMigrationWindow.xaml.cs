/*
 * Drives a window that copies a client database from a chosen source connection into a new SQL
 * Server target. The user picks each side through a ChangeConnectionDialog, which stores the
 * settings in _sourceConnSettings and _targetConnSettings and shows a safe connection string in
 * the text boxes. The migrate button then hands both settings and the switch checkbox to a
 * BackgroundWorker. The worker upgrades the source client if required and then copies schema and
 * data. Its completion handler restores the controls and reports the result. Unity property
 * injection must fill the service properties before any button is used.
 */
using System;
using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Core;
using CommonServiceLocator;
using Unity;
using ALROLIO.Common.Application;
using ALROLIO.Common.ExceptionHandling;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Installation.Settings;
using ALROLIO.Localization.LocalizationFiles.Common;
using ALROLIO.Localization.LocalizationFiles.Shell;
using ALROLIO.SqlMigration;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common.ChangeConnection;
using ALROLIO.Versioning;

namespace ALROLIO.SqlMigrationShell
{
	public partial class SqlMigrationWindow : DXWindow
	{
		#region Dependency Injection Properties

		/// <summary>
		/// Filled by Unity property injection when the container builds the window; each of these
		/// stays null until then.
		/// </summary>
		[Dependency]
		public IUINotificationsService UINotificationsService { get; set; }

		[Dependency]
		public ISqlMigrationService SqlMigrationService { get; set; }

		[Dependency]
		public IInstallerSettings InstallerSettings { get; set; }

		[Dependency]
		public IVersionStrategy VersionStrategy { get; set; }

		[Dependency]
		public IClientsManager ClientsManager { get; set; }

		#endregion

		private readonly BackgroundWorker _bwMigrate;

		private IConnectionSettings _sourceConnSettings;
		private IConnectionSettings _targetConnSettings;

		public SqlMigrationWindow()
		{
			InitializeComponent();

			// One worker is reused for every run; the migrate button is disabled while it runs, so
			// RunWorkerAsync is not called again while the worker is busy.
			_bwMigrate = new BackgroundWorker();
			_bwMigrate.DoWork += _bwMigrate_DoWork;
			_bwMigrate.RunWorkerCompleted += _bwMigrate_RunWorkerCompleted;
		}

		/// <summary>
		/// Runs on the UI thread when the worker was started from it, so the controls can be
		/// touched directly here.
		/// </summary>
		private void _bwMigrate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			btnMigrate.IsEnabled = true;
			pbeMigration.Visibility = Visibility.Hidden;

			if (e.Error != null) {
				ExceptionHelper.HandleLog(e.Error);
				// A BlException carries a message meant for the user; any other error is logged
				// and replaced by the generic migration error text.
				var blException = e.Error as BlException;
				if (blException != null) {
					UINotificationsService.ShowError(blException.Message);
				} else {
					UINotificationsService.ShowError(MigrationShellStrings.MigrationError);
				}
			} else {
				// Now that the migration is successful the new connection can be switched to be the source
				// otherwise it could happen that the window is restarted and the UserState hasn't been migrated yet, showing an unintentional error
				if (chbSwitchToGenDb.IsChecked == true) {
					tbeSourceConnStr.Text = tbeTargetConnStr.Text;
					_sourceConnSettings = _targetConnSettings;
				}
				// Notify the user
				UINotificationsService.ShowInformation(MigrationShellStrings.MigrationSuccessfullMessage);
			}
		}

		/// <summary>
		/// Runs on the background thread; any exception thrown here reaches the completion handler
		/// as e.Error instead of propagating.
		/// </summary>
		private void _bwMigrate_DoWork(object sender, DoWorkEventArgs e)
		{
			// The tuple is built in btnMigrate_Click as (source settings, target settings, switch
			// flag).
			var args = (Tuple<IConnectionSettings, IConnectionSettings, bool>)e.Argument;
			var sourceConnSettings = args.Item1;
			var targetConnSettings = args.Item2;

			// Migrates the source client automatically to the current version
			ClientsManager.ExecuteMigrationIfRequired(sourceConnSettings);

			// Migrates schema and data of the new database
			SqlMigrationService.MigrateData(sourceConnSettings.ConnectionString, sourceConnSettings.Password,
				targetConnSettings.ConnectionString, targetConnSettings.Password, args.Item3);
		}

		private void btnMigrate_Click(object sender, RoutedEventArgs e)
		{
			// Only the text boxes are checked for content here; the settings objects are passed on
			// as they stand.
			if (string.IsNullOrWhiteSpace(tbeSourceConnStr.Text)) {
				UINotificationsService.ShowError(MigrationShellStrings.SourceConnectionEmptyError);
				return;
			}

			if (string.IsNullOrWhiteSpace(tbeTargetConnStr.Text)) {
				UINotificationsService.ShowError(MigrationShellStrings.TargetConnectionEmptyError);
				return;
			}

			// Disable migration button and show progressbar
			btnMigrate.IsEnabled = false;
			// Hidden keeps the progress bar's layout space, so the window does not reflow when it
			// appears.
			pbeMigration.Visibility = Visibility.Visible;

			// Start migration process for both databases
			_bwMigrate.RunWorkerAsync(Tuple.Create(_sourceConnSettings, _targetConnSettings, chbSwitchToGenDb.IsChecked.Value));
		}

		/// <summary>
		/// Closing this window ends the whole application, not just the window.
		/// </summary>
		private void DXWindow_Closed(object sender, EventArgs e)
		{
			// Shutdown the main window application
			Application.Current.Shutdown();
		}

		private void btnChangeSource_Click(object sender, RoutedEventArgs e)
		{
			var changeConnection = ServiceLocator.Current.GetInstance<ChangeConnectionDialog>();
			// The source may be an existing local or SQL Server database, and the dialog also runs
			// the client version check on it.
			changeConnection.ConnectionTypeChoices = ConnectionType.LocalExist | ConnectionType.SqlServerExist;
			changeConnection.Owner = this;
			// The previous password is prefilled when a source was already chosen; otherwise the
			// field starts empty.
			changeConnection.Password = _sourceConnSettings != null ? _sourceConnSettings.Password : "";
			changeConnection.SafeConnectionString = tbeSourceConnStr.Text;
			changeConnection.CustomCheckFunc = connSettings => ClientsManager.CheckClientVersion(connSettings);

			if (changeConnection.ShowDialog() == true) {
				if (ClientsManager.IsMigrationRequired(changeConnection.ConnectionSettings)) {
					// Declining the confirmation returns early and keeps the previous source
					// unchanged.
					if (!UINotificationsService.RequireConfirmation(UiCommon.MigrationRequiredConfirmation)) {
						return;
					}
				}
				tbeSourceConnStr.Text = changeConnection.SafeConnectionString;
				_sourceConnSettings = changeConnection.ConnectionSettings;
			}
		}

		private void btnChangeTarget_Click(object sender, RoutedEventArgs e)
		{
			var changeConnection = ServiceLocator.Current.GetInstance<ChangeConnectionDialog>();
			// The target can only be a new SQL Server database, and no client version check is
			// attached.
			changeConnection.ConnectionTypeChoices = ConnectionType.SqlServerNew;
			changeConnection.Owner = this;
			changeConnection.Password = _targetConnSettings != null ? _targetConnSettings.Password : "";
			changeConnection.SafeConnectionString = tbeTargetConnStr.Text;

			if (changeConnection.ShowDialog() == true) {
				tbeTargetConnStr.Text = changeConnection.SafeConnectionString;
				_targetConnSettings = changeConnection.ConnectionSettings;
			}
		}
	}
}
