namespace ALROLIO.Common.Application
{
    /// <summary>
    /// Connection settings held in memory, e.g. the ones picked in a dialog before they are stored.
    /// </summary>
    public class ConnectionSettings : IConnectionSettings
    {
        public bool LocalDatabaseMode { get; set; }

        public string ConnectionString { get; set; }

        public string Password { get; set; }
    }
}
