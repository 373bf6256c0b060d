/*
 * Wraps a hardware adapter for display and matching. Caption combines the adapter name with its
 * serial number, written in decimal with a localized separator. CompareSerialNumber passes the
 * byte comparison to SerialNumberComparer. The protected constructor lets derived classes accept a
 * null adapter, while the public one rejects it.
 */
using System;

using ALROLIO.Common;
using ALROLIO.HW.Data;
using ALROLIO.Localization.LocalizationFiles.UI;

namespace ALROLIO.UI.Functionality.Locks.EditProxies
{
    public class NetworkAdapterProxy
    {
        protected NetworkAdapterProxy( Adapter adapter, bool allowEmptyAdapter )
        {
            if( adapter == null && !allowEmptyAdapter )
            {
                throw new ArgumentNullException();
            }

            Adapter = adapter;
        }
        public NetworkAdapterProxy( Adapter adapter )
            : this( adapter, false ) { }

        public Adapter Adapter { get; private set; }

        public virtual string Caption
        {
            get
            {
                string serialNumber = string.Empty;
                // A null serial number leaves an empty string in the caption.
                if( Adapter.SerialNumber != null )
                    serialNumber = SerialNumberFormatter.ToStringDec( Adapter.SerialNumber, LocksViewStrings.StartLockPrgDlg_AdapterSerialNumberStringSeparator );

                return string.Format( LocksViewStrings.StartLockPrgDlg_AdapterCaptionTemplate, Adapter.Name, serialNumber );
            }
        }

        public virtual bool CompareSerialNumber( byte[] number )
        {
            return SerialNumberComparer.CompareBytes( Adapter.SerialNumber, number );
        }
    }
}
