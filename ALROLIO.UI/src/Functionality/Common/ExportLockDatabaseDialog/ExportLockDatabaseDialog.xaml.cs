/*
 * Backs a modal export dialog in which the user picks a network adapter, an administration code, a
 * database identifier, a target folder and at most one of two delivery options: a zip archive or
 * Bluetooth. When the view initializes, the view model fills its defaults from the settings
 * services. The export command is enabled only once both a folder and an adapter are set. Running
 * it saves the chosen option to the installer settings and closes the dialog with a true result;
 * cancel closes it with false. SelectedAdapter and Path both refresh the export command, so they
 * must not be assigned before OnInitView has created it.
 */
using DevExpress.Xpf.Grid;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Unity;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.Localization.LocalizationFiles.Validation;
using ALROLIO.Installation.Settings;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Locks.EditProxies;
using ALROLIO.HW.Interfaces;
using ALROLIO.Common.Modules.Common;

namespace ALROLIO.UI.Functionality.Common.ExportLockDatabaseDialog
{
    /// <summary>
    /// Interaction logic for ExportLockDatabaseDialog.xaml
    /// </summary>
    public partial class ExportLockDatabaseDialog
    {
        public ExportLockDatabaseDialog()
        {
            InitializeComponent();
        }
    }

    class ExportLockDatabaseDialogViewModel : DialogViewModelCommon<ExportLockDatabaseDialog>
    {
        [Dependency]
        public ISettingsService Settings { get; set; }
        [Dependency]
        public IUnitsInteractionService InteractionService { get; set; }
        [Dependency]
        public UINotificationsService UINotifications { get; set; }
        [Dependency]
        public IInstallerSettings InstallerSettings { get; set; }
        public enum ProgramminType
        {
            FullProgramming,
            DeltaProgramming
        }
        public ICommonProgrammingData CommonProgrammingData { get; set; }


        public IList<ILockPrgItem> Locks { get; set; }


        private const string ExportOptionZip = "Zip";
        private const string ExportOptionBluetooth = "Bluetooth";
        private const string ExportOptionNothing = "Nothing";

        #region CancelCommand

        private System.Windows.Input.ICommand _cancelCommand;

        public ICommand CancelCommand
        {
            get { return _cancelCommand ?? (_cancelCommand = new DelegateCommand(CancelCommandExecute)); }
        }

        private void CancelCommandExecute()
        {
            CloseDialog(false);
        }

        #endregion

        public ProgramminType ProgType { get; set; }
        public DelegateCommand ExportLockDatabaseCommand { get; set; }
        public IEnumerable<LockExportResult> ExportResults { get; set; }
        protected override void OnInitView(ExportLockDatabaseDialog view)
        {
            base.OnInitView(view);

            // Every adapter the interaction service reports is wrapped in a proxy for display. The
            // list is built before the command exists, but SelectedAdapter is assigned only after
            // the command has been created.
            AvailableAdapters = InteractionService.GetAvailableAdapters().Select(a => new NetworkAdapterProxy(a)).ToList();
            AdministrationCode = Settings.AdminCode;
            DatabaseIdentifier = Settings.DatabaseIdentifier;

            // This must come before the SelectedAdapter assignment below, because that setter
            // calls RaiseCanExecuteChanged on this command.
            ExportLockDatabaseCommand = new DelegateCommand(ExportLockDatabaseCommandExecute, ExportLockDatabaseCommandCanExecute);

            // Only the first adapter is preselected. With no adapters, SelectedAdapter stays null
            // and export stays disabled.
            if (AvailableAdapters.Count > 0)
            {
                SelectedAdapter = AvailableAdapters[0];
            }
            _defaultPath = InstallerSettings.LastExportFolder;
            // Restores the last delivery choice. Any other stored value, including
            // ExportOptionNothing, leaves both flags false.
            switch (InstallerSettings.LastExportOption)
            {
                case ExportOptionZip:
                    NeedCreateArchive = true;
                    break;
                case ExportOptionBluetooth:
                    NeedProgramViaBluetooth = true;
                    break;
            }
        }


        public IList<NetworkAdapterProxy> AvailableAdapters { get; set; }
        private NetworkAdapterProxy _selectedAdapter;
        public NetworkAdapterProxy SelectedAdapter
        {
            get { return _selectedAdapter; }
            set
            {
                _selectedAdapter = value;
                RaisePropertyChanged("SelectedAdapter");
                ExportLockDatabaseCommand.RaiseCanExecuteChanged();
            }
        }

        public string AdministrationCode
        {
            get { return _administrationCode; }
            set
            {
                _administrationCode = value;
                RaisePropertyChanged("AdministrationCode");
            }
        }
        /// <summary>
        /// Starts empty, but OnInitView replaces it with the admin code from the settings service.
        /// </summary>
        private string _administrationCode = string.Empty;

        private string _databaseIdentifier = string.Empty;

        public ExportLockDatabaseDialogViewModel()
        {
            // Only the folder command is created here; the export command waits for OnInitView.
            SelectPathCommand = new DelegateCommand(SelectPathExecute);
        }

        private bool _needCreateArchive;
        public bool NeedCreateArchive
        {
            get { return _needCreateArchive; }
            set
            {
                // Turning this on clears the Bluetooth flag, so the two options are mutually
                // exclusive. Turning it off does not touch the other flag, so both may be false.
                // The nested setter receives false and therefore does not recurse back.
                if (value)
                {
                    if (NeedProgramViaBluetooth)
                    {
                        NeedProgramViaBluetooth = false;
                    }
                }

                _needCreateArchive = value;
                RaisePropertyChanged("NeedCreateArchive");
            }
        }

        private bool _needProgramViaBluetooth;
        public bool NeedProgramViaBluetooth
        {
            get { return _needProgramViaBluetooth; }
            set
            {
                // This mirrors NeedCreateArchive. For example, if the archive flag is true and
                // this is set to true, the archive flag becomes false first.
                if (value)
                {
                    if (NeedCreateArchive)
                    {
                        NeedCreateArchive = false;
                    }
                }
                _needProgramViaBluetooth = value;
                RaisePropertyChanged("NeedProgramViaBluetooth");
            }
        }

        private bool _needChangeAdminCode;
        public bool NeedChangeAdminCode
        {
            get { return _needChangeAdminCode; }
            set
            {
                _needChangeAdminCode = value;
                RaisePropertyChanged("NeedChangeAdminCode");
            }
        }

        private string _path;
        public string Path
        {
            get { return _path; }
            set
            {
                _path = value;
                RaisePropertyChanged("Path");
                ExportLockDatabaseCommand.RaiseCanExecuteChanged();
            }
        }
        private void ExportLockDatabaseCommandExecute()
        {
            // The archive flag takes priority in this check, although the setters already keep at
            // most one flag true.
            if (NeedCreateArchive)
            {
                InstallerSettings.LastExportOption = ExportOptionZip;
            }
            else if (NeedProgramViaBluetooth)
            {
                InstallerSettings.LastExportOption = ExportOptionBluetooth;
            }
            else
            {
                InstallerSettings.LastExportOption = ExportOptionNothing;

            }
            // The view is closed directly with a true result rather than through CloseDialog,
            // which the cancel path uses.
            View.DialogResult = true;
            View.Close();
        }

        private bool ExportLockDatabaseCommandCanExecute()
        {
            // A path counts as present when it is non-empty. The folder itself is not checked for
            // existence.
            var isPathExist = !string.IsNullOrEmpty(Path);
            var isAdapterSelected = SelectedAdapter != null;
            return isPathExist && isAdapterSelected;
        }

        public System.Windows.Input.ICommand SelectPathCommand { get; private set; }
        public string DatabaseIdentifier
        {
            get { return _databaseIdentifier; }
            set
            {
                _databaseIdentifier = value;
                RaisePropertyChanged("DatabaseIdentifier");
            }
        }

        string _defaultPath;
        private void SelectPathExecute()
        {
            // The browser opens at the last export folder and does not offer to create new
            // folders.
            var dialog = new System.Windows.Forms.FolderBrowserDialog()
            {
                ShowNewFolderButton = false,
                SelectedPath = this._defaultPath
            };

            // A cancelled browse leaves Path, the default and the stored folder all unchanged.
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Assigning through the property re-evaluates the export command. The same folder
                // then becomes the start point for the next browse and is persisted for the next
                // session.
                Path = dialog.SelectedPath;
                _defaultPath = Path;
                InstallerSettings.LastExportFolder = Path;
            }
        }
    }
}
