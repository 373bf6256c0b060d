using System;

namespace ALROLIO.Common.ExceptionHandling
{
    /// <summary>
    /// Shows an exception to the user.
    /// </summary>
    public interface IUiExceptionHandler
    {
        void Handle(Exception ex);
    }
}
