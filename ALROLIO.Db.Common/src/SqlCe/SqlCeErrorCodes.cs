/*
 * Native error numbers that SqlCeConnectionChecker compares with SqlCeException.NativeError.
 */
namespace ALROLIO.Db.Common.SqlCe
{
    public static class SqlCeErrorCodes
    {
        public const int FileNotFound = 25046;
        public const int FileCorrupted = 25017;
        public const int IncorrectPassword = 25028;
    }
}
