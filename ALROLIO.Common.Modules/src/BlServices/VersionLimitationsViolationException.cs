using ALROLIO.Common.Exceptions;

namespace ALROLIO.Common.Modules.BlServices
{
    /// <summary>
    /// Derives from AlrolioException rather than BlException, so a handler that catches only
    /// BlException will not catch it.
    /// </summary>
    public class VersionLimitationsViolationException : AlrolioException
    {
        /// <summary>
        /// The message is a fixed English text, not a localized string.
        /// </summary>
        public VersionLimitationsViolationException() : base("The operation is not allowed for the current edition of the application") { }
    }
}
