/*
 * Public contract for starting a migration with a mode flag, a connection string and a password.
 */
namespace ALROLIO.Migration
{
    public interface IMigrationService
    {
        void MigrateData(bool isLocalMode, string connectionString, string password);
    }
}
