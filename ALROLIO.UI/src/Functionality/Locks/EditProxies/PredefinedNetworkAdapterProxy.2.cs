/*
 * Stands in an adapter list for the "use predefined adapters" choice instead of a real hardware
 * adapter. It gives the base proxy no adapter, shows a localized caption and never matches a
 * serial number.
 */
using ALROLIO.Dal.Entities;
using ALROLIO.Common;
using ALROLIO.Dal;
using ALROLIO.UI.Common;
using System.Runtime.Remoting.Metadata.W3cXsd2001;

namespace ALROLIO.UI.Functionality.Locks.EditProxies
{
    public class PredefinedNetworkAdapterProxy : NetworkAdapterProxy
    {
        public PredefinedNetworkAdapterProxy()
            : base((ALROLIO.HW.Data.Adapter)null, true)
        {
        }


        public override string Caption
        {
            get
            {
                return ALROLIO.Localization.LocalizationFiles.UI.LocksViewStrings.StartLockPrgDlg_UsePredefinedAdaptersItemText;
            }
        }

        /// <summary>
        /// Always returns false, whatever the input, so no serial number is ever treated as
        /// belonging to this entry.
        /// </summary>
        public override bool CompareSerialNumber(byte[] number)
        {
            return false;
        }
    }
}
