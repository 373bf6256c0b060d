/*
 * DAL exception signalling a changed database structure; the wrapping constructor copies the inner
 * message and keeps the inner exception.
 */
using System;
using ALROLIO.Common.Exceptions;

namespace ALROLIO.Dal.Exceptions
{
    public class DatabaseStructureChangedException : DalException
    {
        public DatabaseStructureChangedException(string message) : base(message)
        {
        }

        public DatabaseStructureChangedException(Exception ex) : base(ex.Message, ex)
        {
        }
    }
}
