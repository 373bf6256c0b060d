/*
 * SqlException.Number values that the SQL Server checker maps to specific CheckConnectionError
 * kinds.
 */
namespace ALROLIO.Db.Common.SqlServer
{
    public static class SqlErrorCodes
    {
        public const int ServerUnavailable = 53;
        public const int DatabaseExists = 1801;
        public const int LoginFailed = 18456;
        public const int CannotOpenDatabase = 4060;
    }
}
