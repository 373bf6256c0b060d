using ALROLIO.Constants;
using ALROLIO.Installation;


namespace ALROLIO.InstallationShell
{
    /// <summary>
    /// Type of the Database Installation. Identified by user at the installation step
    /// </summary>
    public enum DbInstallationType
    {
        /// <summary> Default value </summary>
        None,

        /// <summary> Create new database </summary>
        CreateNewDb,

        /// <summary> Use existing database </summary>
        UseExistingDb,

        /// <summary> Migrate from local-db to SQL Server </summary>
        MigrateFromLocalDb,

        /// <summary> Migrate from AlrolioDataBase(LocalDB) to SQL Server </summary>
        MigrateFromLegacyDb,
    }
}
