/*
 * Passes a dialog view's scan result, code text and save-button state to the dialog view model.
 * Each value is read straight from the view every time it is accessed.
 */
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Common.ScanQrCodeDialog
{
// ReSharper disable once ClassNeverInstantiated.Global
    public class ScanQrCodeDialogViewModel : DialogViewModelCommon<ScanQrCodeDialog>
    {
        #region [Call methods, which acts as interface between view class and view model class]
        public string AesCode
        {
            get
            {
                return View.AesCode;
            }
            // Assigned values are discarded, so the getter always returns the view's current
            // value.
            set
            {
            }
        }

        public bool IsSaveButtonEnabled
        {
            get
            {
                return View.IsSaveButtonEnabled;
            }
            set
            {

            }
        }
        #endregion

        public bool ScanningSucceed
        {
            get
            {
                return View.ScanningSucceed;
            }
        }
    }
}
