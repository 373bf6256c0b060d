/*
 * Three states for progstation detection over USB, ending with Ok.
 */
using ALROLIO.Common;
using ALROLIO.Dal.Entities;

namespace ALROLIO.UI.Functionality.Common
{
    public enum UsbState
    {
        ProgstationNotDetected,
        WrongProgstation,
        Ok
    }
}
