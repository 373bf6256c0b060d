// Stand-in for System.Data.SqlServerCe.SqlCeException (SQL Server Compact 4.0): the error the
// engine raises, carrying the engine's native error number.
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeException : DbException
    {
        internal SqlCeException(string message, int nativeError, Exception innerException = null)
            : base(message, innerException)
        {
            NativeError = nativeError;
        }

        /// <summary>
        /// The engine's error number: 25046 file not found, 25017 file corrupted, 25028 wrong
        /// password.
        /// </summary>
        public int NativeError { get; }
    }
}
