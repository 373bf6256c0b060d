using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Unity;
using ALROLIO.Common.Formats;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;
using ALROLIO.Versioning;

namespace ALROLIO.UI.Functionality.Calendars
{
    /// <summary>
    /// Base view model of the vacation lists. Subclasses say which vacations are listed and how a
    /// new one is created; adding, deleting, saving and CSV print are shared.
    /// </summary>
    public abstract class VacationsViewModel : FunctionalityViewModel
    {
        private ObservableCollection<Vacation> _vacations;
        private Vacation _selectedVacation;

        private ICommand _addVacationCommand;
        private ICommand _deleteVacationCommand;
        private ICommand _saveCommand;
        private ICommand _csvPrintCommand;

        [Dependency]
        public ICalendarsDataService CalendarsDataService { get; set; }

        [Dependency]
        public IUINotificationsService UINotificationsService { get; set; }

        [Dependency]
        public IVersionStrategy VersionStrategy { get; set; }

        /// <summary>
        /// Reloads the vacations of this kind from the data service.
        /// </summary>
        protected abstract void RefreshData();

        protected abstract IEnumerable<Vacation> GetVacations();

        /// <summary>
        /// Creates a vacation of this kind in the data service, which throws
        /// VersionLimitationsViolationException when the edition's count is reached.
        /// </summary>
        protected abstract Vacation CreateVacation();

        /// <summary>
        /// The message shown when the edition allows no more vacations of this kind.
        /// </summary>
        protected abstract string MaximalCountIsReachedMessage { get; }

        public ObservableCollection<Vacation> Vacations
        {
            get { return _vacations; }
            private set { SetProperty(ref _vacations, value, "Vacations"); }
        }

        public Vacation SelectedVacation
        {
            get { return _selectedVacation; }
            set { SetProperty(ref _selectedVacation, value, "SelectedVacation"); }
        }

        public override void FunctionalityStarted()
        {
            base.FunctionalityStarted();
            RefreshData();
            ReloadVacations();
        }

        /// <summary>
        /// The list is a copy of what the data service gives, so it is rebuilt whenever the
        /// selection of vacations shown changes.
        /// </summary>
        protected void ReloadVacations()
        {
            Vacations = new ObservableCollection<Vacation>(GetVacations());
            SelectedVacation = null;
        }

        public override Control RegisterButtonsControl()
        {
            return new VacationsViewButtonsControl();
        }

        public ICommand AddVacationCommand
        {
            get { return _addVacationCommand ?? (_addVacationCommand = new DelegateCommand(AddVacationExecute)); }
        }

        public ICommand DeleteVacationCommand
        {
            // Deleting is only enabled while a row is selected.
            get { return _deleteVacationCommand ?? (_deleteVacationCommand = new DelegateCommand(DeleteVacationExecute, () => SelectedVacation != null)); }
        }

        public override ICommand SaveCommand
        {
            // Save is enabled only while the data service reports unsaved vacation changes.
            get { return _saveCommand ?? (_saveCommand = new DelegateCommand(SaveExecute, () => CalendarsDataService.CalendarsDataIsChanged)); }
        }

        public ICommand CsvPrintCommand
        {
            get { return _csvPrintCommand ?? (_csvPrintCommand = new DelegateCommand(CsvPrintExecute)); }
        }

        private void AddVacationExecute()
        {
            Vacation vacation;
            try
            {
                vacation = CreateVacation();
            }
            catch (VersionLimitationsViolationException)
            {
                UINotificationsService.ShowError(MaximalCountIsReachedMessage);
                return;
            }
            Vacations.Add(vacation);
            SelectedVacation = vacation;
        }

        private void DeleteVacationExecute()
        {
            var vacation = SelectedVacation;
            CalendarsDataService.DeleteVacation(vacation);
            Vacations.Remove(vacation);
            SelectedVacation = null;
        }

        private void SaveExecute()
        {
            // A vacation that ends before it starts is not saved; the grid shows the same message.
            if (Vacations.Any(v => !v.IsPermanent && v.DateEnd < v.DateStart))
            {
                UINotificationsService.ShowError(CalendarsViewStrings.EndBeforeStartMessage);
                return;
            }
            CalendarsDataService.SaveChanges();
        }

        public override bool IsViewActionsButtonVisible
        {
            get { return VersionStrategy.IsCsvPrintAvailable; }
        }

        public override IList<ViewActionItem> ViewActionsButtonItems
        {
            get
            {
                var result = new List<ViewActionItem>();
                if (VersionStrategy.IsCsvPrintAvailable)
                {
                    result.Add(new ViewActionItem
                    {
                        Caption = CalendarsViewStrings.CsvPrintMenuItemCaption,
                        Command = CsvPrintCommand
                    });
                }
                return result.ToArray();
            }
        }

        /// <summary>
        /// Writes the vacations listed, one row each: start date, end date and length in days.
        /// </summary>
        private void CsvPrintExecute()
        {
            var vacations = Vacations.ToList();
            var columns = new[]
            {
                CalendarsViewStrings.StartDateAttributeCaption,
                CalendarsViewStrings.EndDateAttributeCaption,
                CalendarsViewStrings.VacationLengthDaysCaption
            };
            CsvPrintHelper.ExecuteFileDialog(CalendarsViewStrings.CsvPrintDataFileName, CalendarsViewStrings.CsvPrintSuccessMessage, UINotificationsService,
                file => CsvFileWriter.SetFileCells(file, CsvPrintHelper.MakeCsvData(
                    string.Empty,
                    getRowCount: () => vacations.Count,
                    getColCount: () => columns.Length,
                    getRowHeader: row => (row + 1).ToString(),
                    getColHeader: col => columns[col],
                    getCell: (row, col) => FormatCell(vacations[row], col))));
        }

        private static string FormatCell(Vacation vacation, int column)
        {
            switch (column)
            {
                case 0:
                    return vacation.DateStart.ToShortDateString();
                case 1:
                    return vacation.DateEnd.ToShortDateString();
                default:
                    return vacation.Days.ToString();
            }
        }
    }
}
