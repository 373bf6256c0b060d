using System;

namespace ALROLIO.Common.Exceptions
{
    /// <summary>
    /// Wraps an exception the program did not expect, with a general message for the user.
    /// </summary>
    public class UnhandledAppilcationException : AlrolioException
    {
        public UnhandledAppilcationException(string message) : base(message)
        {
        }

        public UnhandledAppilcationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
