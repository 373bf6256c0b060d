/*
 * Command-line switch strings for SQL migration and uninstall modes.
 */
namespace ALROLIO.Constants
{
    // ARGUMENTS
    internal static class CStartup
    {
        public const string SqlMigrationModeArgs = "-sqlm";

        public const string UninstallArgs = "-u";
    }
}
