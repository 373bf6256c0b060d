/*
 * Signals an incorrect admin code and passes a localized Translation text to the
 * AlrolioHardwareException base as the message.
 */
using ALROLIO.Localization;

namespace ALROLIO.HW.Exceptions
{
    public class AdminCodeIncorrectException : AlrolioHardwareException
    {
        public AdminCodeIncorrectException()
            : base(Translation.HW_AdminCodeIncorrectException) { }
    }
}
