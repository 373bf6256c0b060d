/*
 * Signals that no hardware controller was found, with the localized HW_NoControllerFound text as
 * the message.
 */
using ALROLIO.Localization;

namespace ALROLIO.HW.Exceptions
{
    public class AlrolioHardwareUnitNotFoundException : AlrolioHardwareException
    {
        public AlrolioHardwareUnitNotFoundException()
            : base(Translation.HW_NoControllerFound) { }
    }
}
