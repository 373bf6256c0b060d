/*
 * Gives the transponder dialog's view model read-only access to the scan result and to the parsed
 * type, serial number and key. Each value is taken from the dialog whenever it is read.
 */
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Common.ScanQrCodeDialog
{
    internal class ScanQrTransponderDialogViewModel : DialogViewModelCommon<ScanQrTransponderDialog>
    {
        public bool ScanningSucceed
        {
            get
            {
                return View.ScanningSucceed;
            }
        }

        public byte Type
        {
            get
            {
                return View.Type;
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
