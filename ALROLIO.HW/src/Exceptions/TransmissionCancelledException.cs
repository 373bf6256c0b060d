/*
 * Signals a cancelled transmission, with the localized HW_CancelledException text as the message.
 */
using ALROLIO.Localization;

namespace ALROLIO.HW.Exceptions
{
    public class TransmissionCancelledException : AlrolioHardwareException
    {
        public TransmissionCancelledException()
            : base(Translation.HW_CancelledException) { }
    }
}
