using System;
using System.Runtime.ExceptionServices;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.Logging;

namespace ALROLIO.Common.ExceptionHandling
{
    /// <summary>
    /// The program's handling of exceptions: log, show to the user, or rethrow for the user.
    /// </summary>
    public static class ExceptionHelper
    {
        /// <summary>
        /// Shows exceptions to the user; set by the application at start.
        /// </summary>
        public static IUiExceptionHandler UiExceptionHandler { get; set; }

        /// <summary>
        /// Logs the exception.
        /// </summary>
        public static void HandleLog(this Exception ex)
        {
            Logger.Error(ex);
        }

        /// <summary>
        /// Logs the exception and shows it to the user.
        /// </summary>
        public static void HandleUiNotify(this Exception ex)
        {
            HandleLog(ex);
            if (UiExceptionHandler != null)
            {
                UiExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// Logs the exception and always throws: a BlException goes on unchanged, any other exception
        /// becomes a BlException with the given message and the exception as its inner one.
        /// </summary>
        public static void HandleBlRethrow(Exception ex, string message)
        {
            HandleLog(ex);
            if (ex is BlException)
            {
                ExceptionDispatchInfo.Capture(ex).Throw();
            }
            throw new BlException(message, ex);
        }
    }
}
