using System;

namespace ALROLIO.Migration.Exceptions
{
    /// <summary>
    /// Raised when data from the older installation cannot be migrated: an unsupported edition, a
    /// record that does not parse, counts beyond the edition's limits, or any failure while the
    /// migration runs (kept as the inner exception).
    /// </summary>
    public class MigrationException : Exception
    {
        public MigrationException(string message)
            : base(message)
        {
        }

        public MigrationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
