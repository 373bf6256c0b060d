/*
 * Choice of scan target, unit or lock; Unit is 0 and so the default.
 */
using System.Runtime.CompilerServices;
using ALROLIO.UI.Functionality.Common.ChangeConnection;
using ALROLIO.UI.Functionality.Settings;
using ALROLIO.UI.Resources.Localization;
using UserMessage = ALROLIO.UI.UserMessage;

namespace ALROLIO.UI.Functionality.Common.ScanQrConfigDialog
{
    public enum ScanType
    {
        Unit,
        Lock
    }
}
