/*
 * Local connection handling: a file extension and filter, a check returning a string, and a
 * two-way mapping between connection strings and local parameters.
 */
using ALROLIO.Common.Application;

namespace ALROLIO.UI.Functionality.Common.ChangeConnection
{
    public interface ILocalConnectionSelectHandler
    {
        string FileExtension { get; }
        string FileFilter { get; }

        string CheckConnection(IConnectionSettings connection, bool isNew);
        string GetSafeConnetionString(ILocalConnectionParams connParams);
        void ApplySafeConnetionString(string connStr, ILocalConnectionParams connParams);
    }
}
