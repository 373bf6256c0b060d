/*
 * Extends ISettings with change tracking, SaveChanges, a local database password change and two
 * long-valued next-value getters.
 */
using ALROLIO.Dal.Entities;

namespace ALROLIO.Common.Modules.BlServices
{
    public interface ISettingsService : ISettings
    {
        bool SettingsHaveChanges { get; }

        void SaveChanges();

        void ChangeLocalDatabasePassword(string oldPassword, string newPassword);

        long GetNextTimePoint();

        long GetNextOrder();
    }
}
