/*
 * Ties the shared vacation list to the permanent vacations of the calendars data service:
 * RefreshData reloads them, GetVacations lists them with no expiry filter, and CreateVacation adds
 * one.
 */
using System.Collections.Generic;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization.LocalizationFiles.UI;

namespace ALROLIO.UI.Functionality.Calendars
{
    /// <summary>
    /// The permanent vacations, which recur every year on the same days.
    /// </summary>
    public class PermanentVacationsViewModel : VacationsViewModel
    {
        protected override void RefreshData()
        {
            CalendarsDataService.RefreshPermanentVacationData();
        }

        protected override IEnumerable<Vacation> GetVacations()
        {
            return CalendarsDataService.GetPermanentVacations();
        }

        protected override Vacation CreateVacation()
        {
            return CalendarsDataService.CreatePermanentVacation();
        }

        /// <summary>
        /// Shown by the base add command when CreateVacation throws
        /// VersionLimitationsViolationException.
        /// </summary>
        protected override string MaximalCountIsReachedMessage
        {
            get { return CalendarsViewStrings.MaximalCountOfPermanentVacationsIsReachedMessage; }
        }
    }
}
