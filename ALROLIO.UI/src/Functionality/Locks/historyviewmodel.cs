/*
 * Loads a user-chosen history file and shows its entries in HistoryView. LoadHistoryCommand first
 * asks for a password when the settings require one. It then opens a file dialog, reads entries
 * through ILocksDataService.LoadHistory, sets Header from the returned name, and replaces the
 * bound collection. The collection is created in FunctionalityStarted, which must run before any
 * load. Saving is always disabled for this screen.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Unity;
using Microsoft.Win32;
using ALROLIO.Common;
using ALROLIO.Common.Collections;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common;

namespace ALROLIO.UI.Functionality.Locks {
    public class HistoryViewModel : FunctionalityViewModel {
        private ICommand _loadHistoryCommand;

        private string _header;

        [Dependency]
        public IUINotificationsService UINotificationsService { get; set; }

        [Dependency]
        public ILocksDataService LocksDataService { get; set; }

        [Dependency]
        public ISettingsService SettingsService { get; set; }

        public HistoryViewModel() {
        }

        public override Control RegisterButtonsControl() {
            return new HistoryViewButtonsControl();
        }

        public override void FunctionalityStarted() {
            // A new collection is created on each start, and raising the change rebinds the view
            // to it.
            HistoryEntries = new RangedObservableCollection<HistoryEntry>();
            RaisePropertyChanged("HistoryEntries");
        }

        public override bool IsSaveCommandEnabled {
            get { return false; }
        }

        public RangedObservableCollection<HistoryEntry> HistoryEntries { get; private set; }

        public string Header {
            get { return _header; }
            set {
                // The change is raised only when the value differs.
                if (_header != value) {
                    _header = value;
                    RaisePropertyChanged("Header");
                }
            }
        }

        public ICommand LoadHistoryCommand {
            get {
                if (_loadHistoryCommand == null) {
                    _loadHistoryCommand = new DelegateCommand(LoadHistoryExecute);
                }
                return _loadHistoryCommand;
            }
        }

        private void LoadHistoryExecute() {
            if (SettingsService.UseDisplayHistoryPassword)
            {
                // The dialog receives the configured password. Only an explicit false result
                // cancels, so a null result goes on to the file dialog.
                QueryPasswordDialog passwordDialog = new QueryPasswordDialog { Owner = Application.Current.MainWindow };
                passwordDialog.SetPassword(SettingsService.DisplayHistoryPassword);
                passwordDialog.SetDialogText(LocksViewStrings.HistoryPasswordDialogText);

                bool? dialogResult = passwordDialog.ShowDialog();

                if (dialogResult == false)
                {
                    return;
                }
            }            

            var fileDialog = new OpenFileDialog { DefaultExt = ".hst", Filter = LocksViewStrings.HistoryDisplayingFilter };

            bool? dialogResult1 = fileDialog.ShowDialog();

            // Only a true result loads. Closing the dialog leaves the current entries as they are.
            if (dialogResult1 == true) {
                try {
                    using (CursorOverrider.Wait()) {
                        string assemblyName;
                        IList<HistoryEntry> result = LocksDataService.LoadHistory(fileDialog.FileName, out assemblyName);

                        Header = assemblyName;

                        FillData(result);
                    }
                }
                catch (Exception) {
                    UINotificationsService.ShowError(LocksViewStrings.ErrLoadHistory);
                }
            }
        }

        /// <summary>
        /// Clears and refills the collection while grid updates are suspended. The finally block
        /// resumes updates even if adding entries throws, so the grid is not left suspended.
        /// </summary>
        private void FillData(IEnumerable<HistoryEntry> entries) {
            View<HistoryView>().BeginFillData();
            try {
                HistoryEntries.Clear();
                HistoryEntries.AddRange(entries);
            }
            finally {
                View<HistoryView>().EndFillData();
            }
        }
    }
}
