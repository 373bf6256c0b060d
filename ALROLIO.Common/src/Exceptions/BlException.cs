using System;

namespace ALROLIO.Common.Exceptions
{
    /// <summary>
    /// An error of the business logic, carrying a message for the user.
    /// </summary>
    public class BlException : AlrolioException
    {
        public BlException(string message) : base(message)
        {
        }

        public BlException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
