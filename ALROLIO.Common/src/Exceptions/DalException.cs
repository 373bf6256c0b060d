using System;

namespace ALROLIO.Common.Exceptions
{
    /// <summary>
    /// An error of the data access layer.
    /// </summary>
    public class DalException : AlrolioException
    {
        public DalException(string message) : base(message)
        {
        }

        public DalException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
