/*
 * DAL exception for database initialization failure; the wrapping constructor copies the inner
 * message and keeps the inner exception.
 */
using System;
using ALROLIO.Common.Exceptions;

namespace ALROLIO.Dal.Exceptions
{
    public class DatabaseInitializationException : DalException
    {
        public DatabaseInitializationException(string message) : base(message)
        {
        }

        public DatabaseInitializationException(Exception ex) : base(ex.Message, ex)
        {
        }
    }
}
