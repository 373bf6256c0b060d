using System.Data.Entity.SqlServerCompact;

namespace ALROLIO.Dal
{
    /// <summary>
    /// Entity Framework configuration of this assembly's contexts: the SQL Server Compact provider
    /// for AlrolioContext and SQLite's provider for HotelSetupContext. Entity Framework finds it
    /// because it sits in the contexts' assembly.
    /// </summary>
    public class AlrolioDbConfiguration : SqlCeDbConfiguration
    {
    }
}
