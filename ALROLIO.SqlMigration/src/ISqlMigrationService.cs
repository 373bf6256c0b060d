namespace ALROLIO.SqlMigration
{
    /// <summary>
    /// Moves the local database to SQL Server.
    /// </summary>
    public interface ISqlMigrationService
    {
        /// <summary>
        /// Copies the local database (schema and data) into a new SQL Server database named by the
        /// target connection string; with switchToGeneratedDb the settings then point at it.
        /// </summary>
        void MigrateData(string sourceConnectionString, string sourcePassword, string targetConnectionString, string targetPassword, bool switchToGeneratedDb);
    }
}
