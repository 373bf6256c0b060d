/*
 * Window code-behind that lets the user pick a new or existing local database file or SQL Server
 * database, and acts as the parameter source for pluggable handlers. ConnectionTypeChoices must be
 * set first: it fills the combo box and the index map that SelectedConnectionType depends on, and
 * each selection shows one settings panel. The handlers read the form through the
 * ILocalConnectionParams and IServerConnectionParams members to build connection strings with a
 * placeholder password, and write parsed strings back into the form. The real password travels
 * separately through Password and ConnectionSettings. On Change, the chosen handler and an
 * optional custom check validate the settings before the dialog closes with a true result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Unity;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;
using DevExpress.Xpf.Editors;
using ALROLIO.Common;
using ALROLIO.Db.Common.Sqlite;
using ALROLIO.Localization.LocalizationFiles.Shell;
using ALROLIO.Localization.LocalizationFiles.Validation;
using ALROLIO.UI.Common;
using ALROLIO.Common.Application;

namespace ALROLIO.UI.Functionality.Common.ChangeConnection
{
	public partial class ChangeConnectionDialog : ILocalConnectionParams, IServerConnectionParams
	{
		#region Properties

		/// <summary>
		/// Injected by Unity; ChangeCommandExecute shows errors through it, so it must be set
		/// before the command runs.
		/// </summary>
		[Dependency]
		public IUINotificationsService UINotificationsService { get; set; }

		#endregion
		#region Members

		/// <summary>
		/// Defaults to the SQL CE handler; SetLocalConnectionSelectHandler can swap in another,
		/// such as the SQLite one, which also changes the extension and filter used by the browse
		/// dialogs.
		/// </summary>
		private ILocalConnectionSelectHandler _localConnectionSelectHandler = new SqlCeConnectionSelectHandler();
		private SqlServerConnectionSelectHandler _serverConnectionSelectHandler = new SqlServerConnectionSelectHandler();

		/// <summary>
		/// Maps each offered connection type to its position in cmdDataSources; rebuilt by
		/// InitializeDataSources and used to go from type to index and back.
		/// </summary>
		private readonly Dictionary<ConnectionType, int> _connTypeIndexes = new Dictionary<ConnectionType, int>();

		/// <summary>
		/// Base file name for generated new database paths; replaceable through
		/// SetDefaultLocalDbName.
		/// </summary>
		private string _defaultLocalDbName = "ALROLIO";

		private ICommand _changeCommand;
		private ConnectionType _connectionTypeChoices;
		private ConnectionType _connectionType;
		private string _existingLocalDbFolder;
		private string _existingFile;

		#endregion

		#region Constructor
		public ChangeConnectionDialog()
		{
			InitializeComponent();
		}

		#endregion

		#region CustomCheckFunc

		/// <summary>
		/// Optional extra check that runs only after the handler's check passes; it returns an
		/// error message, or null to accept.
		/// </summary>
		public Func<ALROLIO.Common.Application.IConnectionSettings, string> CustomCheckFunc { get; set; }

		#endregion

		#region Private

		#region ILocalConnectionParams Impl

		string ILocalConnectionParams.DataSource
		{
			get
			{
				// Returns the path field of whichever local panel is active, and null for the
				// server types.
				if (SelectedConnectionType == ConnectionType.LocalExist)
					return tbeLocalExistDbPath.Text;

				if (SelectedConnectionType == ConnectionType.LocalNew)
				{
                    // The comparison is case-sensitive. "C:\Db\ALROLIO" becomes "C:\Db\ALROLIO.sdf", and
                    // "ALROLIO.SDF" becomes "ALROLIO.SDF.sdf".
                    string path = tbeLocalNewDbPath.Text;

                    // If no extension provided...
                    if (System.IO.Path.GetExtension(path) != LocalDbExt)
                    {
                        // Add default extension
                        path += LocalDbExt;
                    }

                    return path;
                }

				return null;
			}
			set
			{
				// Writes only to the active local panel; for server types the value is dropped.
				if (SelectedConnectionType == ConnectionType.LocalExist)
					tbeLocalExistDbPath.Text = value;
				else if (SelectedConnectionType == ConnectionType.LocalNew)
					tbeLocalNewDbPath.Text = value;
			}
		}

		#endregion
		#region IServerConnectionParams Impl

		string IServerConnectionParams.DataSource
		{
			get { return tbxServer.Text; }
			set { tbxServer.Text = value; }
		}

		string IServerConnectionParams.InitialCatalog
		{
			get { return tbxDbName.Text; }
			set { tbxDbName.Text = value; }
		}

		bool IServerConnectionParams.IntegratedSecurity
		{
			// IsChecked is nullable, so an indeterminate state counts as SQL authentication.
			get { return rbtWinAuth.IsChecked == true; }
			set { rbtWinAuth.IsChecked = value; }
		}

		string IServerConnectionParams.UserID
		{
			get { return tbxUser.Text; }
			set { tbxUser.Text = value; }
		}

		/// <summary>
		/// Call this before the dialog is used, since LocalDbExt, LocalDbFilter, checks and
		/// connection strings all go through the current handler.
		/// </summary>
		public void SetLocalConnectionSelectHandler(ILocalConnectionSelectHandler handler)
		{
			_localConnectionSelectHandler = handler;
		}

		#endregion

		#endregion

		#region IsLocal

		public bool IsLocal
		{
			get { return SelectedConnectionType == ConnectionType.LocalNew || SelectedConnectionType == ConnectionType.LocalExist; }
			// Setting this always selects an existing-database type, never a new one; that type
			// must be among ConnectionTypeChoices, because the SelectedConnectionType setter looks
			// it up in _connTypeIndexes.
			set { SelectedConnectionType = value ? ConnectionType.LocalExist : ConnectionType.SqlServerExist; }
		}

		#endregion

		#region IsNew

		public bool IsNew
		{
			get { return SelectedConnectionType == ConnectionType.LocalNew || SelectedConnectionType == ConnectionType.SqlServerNew; }
		}

		#endregion

		#region Password

		public string Password
		{
			get
			{
				// Each type has its own password box, so the result depends on the current
				// selection; set the type before reading or writing.
				switch (SelectedConnectionType)
				{
					case ConnectionType.SqlServerNew:
					case ConnectionType.SqlServerExist:
						return pbePassword.Text;
					case ConnectionType.LocalNew:
						return pbeLocalNewPassword.Text;
					case ConnectionType.LocalExist:
						return pbeLocalExistPassword.Text;
					default:
						return string.Empty;
				}
			}
			set
			{
				switch (SelectedConnectionType)
				{
					case ConnectionType.SqlServerNew:
					case ConnectionType.SqlServerExist:
						pbePassword.Text = value;
						break;
					case ConnectionType.LocalNew:
						pbeLocalNewPassword.Text = value;
						// Also fills the confirmation box, so a preset password passes the match
						// check in ChangeCommandExecute.
						pbeLocalConfirmPassword.Text = value;
						break;
					case ConnectionType.LocalExist:
						pbeLocalExistPassword.Text = value;
						break;
				}
			}
		}

		#endregion

		#region Connection string

		public string SafeConnectionString
		{
			get
			{
				// Routes to the local or server handler by the current type; the returned string
				// holds a placeholder in place of any password.
				if (IsLocal)
					return _localConnectionSelectHandler.GetSafeConnetionString(this);

				return _serverConnectionSelectHandler.GetSafeConnetionString(this);
			}
			set
			{
				// Null or empty input leaves the form unchanged.
				if (string.IsNullOrEmpty(value))
					return;

				if (IsLocal)
					_localConnectionSelectHandler.ApplySafeConnetionString(value, this);
				else
					_serverConnectionSelectHandler.ApplySafeConnetionString(value, this);
			}
		}

		public ALROLIO.Common.Application.IConnectionSettings ConnectionSettings
		{
			get
			{
				return new ALROLIO.Common.Application.ConnectionSettings()
				{
					ConnectionString = SafeConnectionString,
					Password = Password,
					LocalDatabaseMode = IsLocal
				};
			}
			set
			{
				// Order matters: IsLocal selects the type first, so the connection string and
				// password then land in that type's fields.
				if (value.IsEmpty(false))
					return;

				IsLocal = value.LocalDatabaseMode;
				SafeConnectionString = value.ConnectionString;
				Password = value.Password;
			}
		}

		#endregion

		#region Title

		public void SetDialogTitle(string title)
		{
			Title = title;
		}

		#endregion

		#region ChangeCommand

		public ICommand ChangeCommand
		{
			// Created lazily; ChangeCommandCanExecute enables it according to the validation state
			// of the fields on the visible panel.
			get { return _changeCommand ?? (_changeCommand = new DelegateCommand(ChangeCommandExecute, ChangeCommandCanExecute)); }
		}

		private void ChangeCommandExecute()
		{
			// Only the new local type has a confirmation box; a mismatch stops here, before any
			// connection check.
			if (SelectedConnectionType == ConnectionType.LocalNew && pbeLocalNewPassword.Text != pbeLocalConfirmPassword.Text)
			{
				UINotificationsService.ShowError(MigrationShellStrings.PasswordConfirmationError);
				return;
			}

			string error = null;

			// Shows the wait cursor while both the handler check and the custom check run.
			using (CursorOverrider.Wait())
			{
				if (IsLocal)
					error = _localConnectionSelectHandler.CheckConnection(ConnectionSettings, IsNew);
				else
					error = _serverConnectionSelectHandler.CheckConnection(ConnectionSettings, IsNew);

				// The custom check runs only when the handler reported no error, so the user sees
				// at most one message.
				if (error == null && CustomCheckFunc != null)
					error = CustomCheckFunc(ConnectionSettings);
			}

			if (error != null)
			{
				UINotificationsService.ShowError(error);
				return;
			}

			// Setting DialogResult closes the window and reports success to the caller of
			// ShowDialog.
			DialogResult = true;
		}

		private bool ChangeCommandCanExecute()
		{
			if (SelectedConnectionType == ConnectionType.SqlServerNew || SelectedConnectionType == ConnectionType.SqlServerExist)
				return !tbxServer.HasValidationError && !tbxDbName.HasValidationError;

			if (SelectedConnectionType == ConnectionType.LocalExist)
				return !tbeLocalExistDbPath.HasValidationError;

			if (SelectedConnectionType == ConnectionType.LocalNew)
				return !pbeLocalNewPassword.HasValidationError && !tbeLocalNewDbPath.HasValidationError;

			// No type matched, e.g. before any choices were set, so the command stays enabled.
			return true;
		}

		#endregion

		#region Connection types

		public ConnectionType ConnectionTypeChoices
		{
			get { return _connectionTypeChoices; }
			set
			{
				// Setting this rebuilds the list; the value is a flags combination and must
				// include at least one type.
				_connectionTypeChoices = value;
				InitializeDataSources();
			}
		}

		private void InitializeDataSources()
		{
			_connTypeIndexes.Clear();
			cmdDataSources.Items.Clear();

			// The fixed call order decides list positions; e.g. with choices LocalExist and
			// SqlServerExist they get indexes 0 and 1, and the two new-database types are skipped.
			AddDataSource(ConnectionType.LocalExist, MigrationShellStrings.DataSourceExistingLocalDbCaption);
			AddDataSource(ConnectionType.LocalNew, MigrationShellStrings.DataSourceNewLocalDbCaption);
			AddDataSource(ConnectionType.SqlServerExist, MigrationShellStrings.DataSourceExistingSqlServerCaption);
			AddDataSource(ConnectionType.SqlServerNew, MigrationShellStrings.DataSourceNewSqlServerCaption);

			if (cmdDataSources.Items.Count == 0)
				throw new InvalidOperationException("ConnectionTypeChoices must be initialized at least by one connection type");

			// Selects the first offered type, which also shows its panel.
			UpdateSelectedConnectionTypeByIndex(0);

			// With only one offered type the selector grid is hidden, leaving just that type's
			// panel.
			if (!DataSourceSelectionAvailable)
			{
				gridDataSource.Visibility = Visibility.Collapsed;
				return;
			}

			if (_connTypeIndexes.ContainsKey(SelectedConnectionType))
				cmdDataSources.SelectedIndex = _connTypeIndexes[SelectedConnectionType];
		}

		private void AddDataSource(ConnectionType type, string caption)
		{
			if (ConnectionTypeChoices.HasFlag(type))
			{
				// The index is taken before Add, so it equals the new item's position.
				_connTypeIndexes[type] = cmdDataSources.Items.Count;
				cmdDataSources.Items.Add(caption);
			}
		}

		private bool DataSourceSelectionAvailable
		{
			// The selector is shown only when more than one flag is set.
			get { return EnumHelper.CountFlagsSet(ConnectionTypeChoices) > 1; }
		}

		public ConnectionType SelectedConnectionType
		{
			get { return _connectionType; }
			private set
			{
				_connectionType = value;
				UpdateConnectionView(value);
				// Keeps the combo box in step; the type must exist in _connTypeIndexes, or the
				// lookup throws.
				cmdDataSources.SelectedIndex = _connTypeIndexes[SelectedConnectionType];
			}
		}

		private void UpdateSelectedConnectionTypeByIndex(int index)
		{
			// Single expects exactly one type at that index, which holds because AddDataSource
			// gives each type a distinct position; an index with no entry, such as -1, throws.
			SelectedConnectionType = _connTypeIndexes.Where(ci => ci.Value == index).Select(ci => ci.Key).Single();
		}

		private void UpdateConnectionView(ConnectionType connType)
		{
			// Rejects no flags or combined flags; e.g. LocalNew together with LocalExist has two
			// flags set and throws.
			if (EnumHelper.CountFlagsSet(connType) != 1)
				throw new ArgumentException("Only one connection type can be specified as selected");

			// All panels are hidden first, then only the one for the selected type is shown.
			gridSqlServerSett.Visibility = Visibility.Collapsed;
			gridLocalExistSett.Visibility = Visibility.Collapsed;
			gridLocalNewSett.Visibility = Visibility.Collapsed;

			switch (connType)
			{
				case ConnectionType.SqlServerNew:
				case ConnectionType.SqlServerExist:
					gridSqlServerSett.Visibility = Visibility.Visible;
					break;
				case ConnectionType.LocalNew:
					gridLocalNewSett.Visibility = Visibility.Visible;
					break;
				case ConnectionType.LocalExist:
					gridLocalExistSett.Visibility = Visibility.Visible;
					break;
			}
		}

		private void ComboBoxEdit_SelectedIndexChanged(object sender, RoutedEventArgs e)
		{
			// The user's choice in the combo box becomes the selected type and shows its panel.
			UpdateSelectedConnectionTypeByIndex(cmdDataSources.SelectedIndex);
		}

		#endregion

		#region New local database

		private string LocalDbExt
		{
			// Comes from the current local handler, e.g. .sdf for SQL CE and .sqlite for SQLite.
			get { return _localConnectionSelectHandler.FileExtension; }
		}

		/// <summary>
		/// When true, the new-database password validator accepts any value, including an empty
		/// one.
		/// </summary>
		public bool AllowLocalDbEmptyPassword { get; set; }

		public void SetDefaultLocalDbName(string name)
		{
			_defaultLocalDbName = name;
		}

		public void SetNewLocalDbFolder(string folder)
		{
			// Proposes a free file name inside the folder instead of using the folder path itself.
			tbeLocalNewDbPath.Text = GenerateNextFilePath(folder);
		}

		private void btnBrowseFolder_Click(object sender, RoutedEventArgs e)
		{
			var dialog = new FolderBrowserDialog();

			if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				tbeLocalNewDbPath.Text = GenerateNextFilePath(dialog.SelectedPath);
		}

		private string GenerateNextFilePath(string folder)
		{
			// For folder C:\Data, name ALROLIO and ".sdf", this tries ALROLIO.sdf, then ALROLIO1.sdf, ALROLIO2.sdf
			// and so on, returning the first name not yet on disk.
			string path = System.IO.Path.Combine(folder, _defaultLocalDbName) + LocalDbExt;

			if (!File.Exists(path))
				return path;

			int number = 1;

			while (true)
			{
				path = System.IO.Path.Combine(folder, _defaultLocalDbName) + number + LocalDbExt;

				if (!File.Exists(path))
					return path;

				number++;
			}
		}

		private void pbeLocalNewPassword_Validate(object sender, ValidationEventArgs e)
		{
			if (AllowLocalDbEmptyPassword)
				return;

			// With AllowLocalDbEmptyPassword false, "ab" fails with the minimum-length message for
			// 3, while "abc" passes.
			int minPasswordLength = 3;
			string password = e.Value as string;

			if (string.IsNullOrEmpty(password) || password.Length < minPasswordLength)
				e.SetError(string.Format(ValidationStrings.StringMinLengthError, minPasswordLength));
		}

		#endregion

		#region Existing local database

		private string LocalDbFilter
		{
			get { return _localConnectionSelectHandler.FileFilter; }
		}

		public void SetExistingLocalDbFolder(string folder)
		{
			_existingLocalDbFolder = folder;
		}

		public void SetExistingFilePath(string filePath)
		{
			if (string.IsNullOrEmpty(filePath))
				return;

			// Split so the browse dialog can start in that folder with the file name already
			// filled in.
			_existingLocalDbFolder = System.IO.Path.GetDirectoryName(filePath);
			_existingFile = System.IO.Path.GetFileName(filePath);
		}

		private void btnBrowse_Click(object sender, RoutedEventArgs e)
		{
			var dialog = new Microsoft.Win32.OpenFileDialog()
			{
				DefaultExt = LocalDbExt,
				Filter = LocalDbFilter
			};

			// Presets apply only when present; otherwise the dialog's defaults are kept.
			if (!string.IsNullOrEmpty(_existingFile))
				dialog.FileName = _existingFile;

			if (!string.IsNullOrEmpty(_existingLocalDbFolder))
				dialog.InitialDirectory = _existingLocalDbFolder;

			// ShowDialog returns a nullable bool, and only an explicit true copies the chosen
			// path.
			if (dialog.ShowDialog() == true)
				tbeLocalExistDbPath.Text = dialog.FileName;
		}

		#endregion

		#region Common handlers

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			// Closes without setting DialogResult, so the caller does not get a success result.
			Close();
		}

		private void tbx_Validate(object sender, ValidationEventArgs e)
		{
			// Whitespace-only input counts as empty; the cast expects the editor value to be a
			// string.
			if (string.IsNullOrWhiteSpace((string)e.Value))
				e.SetError(ValidationStrings.StringEmptyError);
		}

		#endregion
	}
}
