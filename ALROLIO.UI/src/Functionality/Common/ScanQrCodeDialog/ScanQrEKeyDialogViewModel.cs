/*
 * Gives the e-key dialog's view model read-only access to the scan result and to the parsed serial
 * number and key, each read straight from the dialog on every access.
 */
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Common.ScanQrCodeDialog
{
    internal class ScanQrEKeyDialogViewModel : DialogViewModelCommon<ScanQrEKeyDialog>
    {
        public bool ScanningSucceed
        {
            get
            {
                return View.ScanningSucceed;
            }
        }
        
         public byte[] SerialNumber
        {
            get
            {
                return View.SerialNumber;
            }
        }
        public byte[] Key
        {
            get
            {
                return View.Key;
            }
        }
    }
}
