/*
 * Exposes the scan dialog's serial number, MAC address, AES key in byte and text form, unit type
 * and outcome to callers. Each property reads the view again on every access and stores no copy.
 */
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common.ScanQrCodeDialog;
using UnitType = ALROLIO.HW.Data.UnitType;

namespace ALROLIO.UI.Functionality.Common.ScanQrConfigDialog
{
    public class ScanQrSerialNumberMacAesDialogViewModel : DialogViewModelCommon<ScanQrSerialNumberMacAesDialog>
    {
        public byte[] SerialNumber => View.SerialNumber;
        public byte[] MacAddress => View.MacAddress;
        public string AesCodeString => View.AesCodeString;
        public byte[] AesCode => View.AesCode;
        public UnitType UnitType => View.UnitType;
        public bool ScanningSucceed => View.ScanningSucceed;
        public string Message => View.Message;
    }
}
