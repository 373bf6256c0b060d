/*
 * Declares vacation calendar operations, kept separate for one-time and permanent vacations:
 * refresh, create and list each kind, delete either, and commit with SaveChanges;
 * CalendarsDataIsChanged exposes a change flag.
 */
using ALROLIO.Common.Modules.Common;
using ALROLIO.Dal.Common;
using ALROLIO.Dal.Entities;
using System.Collections.Generic;

namespace ALROLIO.Common.Modules.BlServices
{
    public interface ICalendarsDataService
    {
        void RefreshOneTimeVacationData();
        void RefreshPermanentVacationData();
        Vacation CreateOneTimeVacation();
        Vacation CreatePermanentVacation();
        void SaveChanges();
        void DeleteVacation(Vacation vacation);
        IEnumerable<Vacation> GetOneTimeVacations(bool showExpired);
        IEnumerable<Vacation> GetPermanentVacations();

        bool CalendarsDataIsChanged { get; }
    }
}
