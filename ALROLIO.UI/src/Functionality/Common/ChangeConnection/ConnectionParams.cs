/*
 * Connection property sets: the local one holds only a data source, while the server one adds a
 * catalog, a security flag and a user ID.
 */
namespace ALROLIO.UI.Functionality.Common.ChangeConnection
{
    public interface ILocalConnectionParams
    {
        string DataSource { get; set; }
    }

    public interface IServerConnectionParams
    {
        string DataSource { get; set; }
        string InitialCatalog { get; set; }
        bool IntegratedSecurity { get; set; }
        string UserID { get; set; }
    }
}
