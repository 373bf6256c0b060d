namespace ALROLIO.HW.Exceptions
{
    using System;

    /// <summary>
    /// ALROLIO Hardware library exception.
    /// </summary>
    public class AlrolioHardwareException : Exception
    {
        /// <summary>
        /// Creates the instance of <see cref="AlrolioHardwareException"/>.
        /// </summary>
        /// <param name="message">The message that describes the exception cause.</param>
        public AlrolioHardwareException(string message) : base(message) { }

        /// <summary>
        /// Creates the instance of <see cref="AlrolioHardwareException"/>.
        /// </summary>
        /// <param name="message">The user message that describes the exception cause.</param>
        /// <param name="innerException">The inner exception to be re-thrown.</param>
        public AlrolioHardwareException(string message, Exception innerException) : base(message, innerException) { }
    }
}
