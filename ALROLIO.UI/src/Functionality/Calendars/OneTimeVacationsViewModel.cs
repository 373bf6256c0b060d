/*
 * Ties the shared vacation list to the one-time vacations of the calendars data service: it
 * refreshes them, lists them, creates new ones and supplies the limit message for this kind.
 */
using System.Collections.Generic;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization.LocalizationFiles.UI;

namespace ALROLIO.UI.Functionality.Calendars
{
    /// <summary>
    /// The one-time vacations. Expired ones are listed only while ShowExpired is set.
    /// </summary>
    public class OneTimeVacationsViewModel : VacationsViewModel
    {
        private bool _showExpired;

        public bool ShowExpired
        {
            get { return _showExpired; }
            set
            {
                // Only a real change of the flag reloads, because ReloadVacations builds a new
                // collection from GetVacations and clears the selection.
                if (SetProperty(ref _showExpired, value, "ShowExpired"))
                {
                    ReloadVacations();
                }
            }
        }

        protected override void RefreshData()
        {
            CalendarsDataService.RefreshOneTimeVacationData();
        }

        protected override IEnumerable<Vacation> GetVacations()
        {
            // The current flag decides whether expired vacations are returned.
            return CalendarsDataService.GetOneTimeVacations(ShowExpired);
        }

        protected override Vacation CreateVacation()
        {
            return CalendarsDataService.CreateOneTimeVacation();
        }

        protected override string MaximalCountIsReachedMessage
        {
            get { return CalendarsViewStrings.MaximalCountOfOneTimeVactionsIsReachedMessage; }
        }
    }
}
