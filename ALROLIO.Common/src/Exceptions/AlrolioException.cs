using System;

namespace ALROLIO.Common.Exceptions
{
    /// <summary>
    /// Base of the program's own exceptions; its message is meant for the user.
    /// </summary>
    public class AlrolioException : Exception
    {
        public AlrolioException(string message) : base(message)
        {
        }

        public AlrolioException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
