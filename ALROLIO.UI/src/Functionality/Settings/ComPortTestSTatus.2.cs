/*
 * The four states of a COM port test; None is 0 and the default.
 */
using ALROLIO.Dal.Entities;
using ALROLIO.UI.Common.Extensions;
using ALROLIO.UI.Functionality.Common;

namespace ALROLIO.UI.Functionality.Settings
{
    enum ComPortTestStatus
    {
        None,
        TestRequired,
        Ok,
        Error
    }
}
