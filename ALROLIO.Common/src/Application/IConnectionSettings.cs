namespace ALROLIO.Common.Application
{
    /// <summary>
    /// Where the main database is and how to open it.
    /// </summary>
    public interface IConnectionSettings
    {
        /// <summary>True for a local database file, false for SQL Server.</summary>
        bool LocalDatabaseMode { get; set; }

        string ConnectionString { get; set; }

        /// <summary>Password of the database, kept apart from the connection string.</summary>
        string Password { get; set; }
    }
}
