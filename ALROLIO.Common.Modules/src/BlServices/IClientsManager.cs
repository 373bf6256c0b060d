/*
 * Declares how a client database is opened, generated, version-checked, migrated, verified and
 * closed, each operation keyed by IConnectionSettings. The version-related members take an
 * optional IVersionStrategy that defaults to null when the caller omits it.
 */
using ALROLIO.Versioning;
using System;
using ALROLIO.Common.Application;

namespace ALROLIO.Common.Modules.BlServices
{
    public interface IClientsManager
    {
        void OpenClient(IConnectionSettings connSettings, string backupFolder = null, IVersionStrategy versStrat = null);
        void OpenCurrentClient();
        void GenerateClient(IConnectionSettings connSettings, int groupsCount, bool openClient);

        string CheckClientVersion(IConnectionSettings connSettings, IVersionStrategy versStrat = null);

        string GetCurrentClientLocation();
        string GetLastAccessedClientFolder();

        bool IsClientInitialized { get; }

        int MaxGroupsCount { get; }

        bool VerifyClientPassword(IConnectionSettings connSettings, string password);

        /// <summary>
        /// IsMigrationRequired and IsVersionUpgradeRequired return a bool while
        /// ExecuteMigrationIfRequired returns nothing; all three take the same parameters.
        /// </summary>
        bool IsMigrationRequired(IConnectionSettings connSettings, IVersionStrategy versStrat = null);
        void ExecuteMigrationIfRequired(IConnectionSettings connSettings, IVersionStrategy versStrat = null);
        bool IsVersionUpgradeRequired(IConnectionSettings connSettings, IVersionStrategy versStrat = null);

        /// <summary>
        /// confirmationFunc maps a string to a bool and defaults to null, so callers may omit it.
        /// </summary>
        bool VerifyUsers(IConnectionSettings connSettings, IVersionStrategy versStrat = null, Func<string, bool> confirmationFunc = null);

        void CloseClient();
    }
}
