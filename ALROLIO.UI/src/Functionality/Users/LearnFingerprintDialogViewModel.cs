/*
 * Drives the fingerprint enrollment dialog. When the view appears, a background task starts
 * hardware scanning and keeps asking for the next finger result, updating the swipe message and
 * count until a template arrives or the view reports cancellation. A received template is stored
 * in FingerprintData and the dialog leaves scanning mode, after which Cancel closes the window
 * directly. A single backing flag serves two opposite mode properties, one for scanning and one
 * for requesting the additional parameters.
 */
using System;
using System.Threading.Tasks;
using Unity;
using ALROLIO.HW;
using ALROLIO.HW.Data;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;
using ALROLIO.Common.Extensions;

namespace ALROLIO.UI.Functionality.Users
{
    class LearnFingerprintDialogViewModel : DialogViewModelCommon<LearnFingerprintDialog>
    {
        [Dependency]
        public IUINotificationsService UINotificationsService { get; set; }
        [Dependency]
        public IHardwareEntry HardwareEntry { get; set; }

        private int _swipeCount;
        public int SwipeCount {
            get { return this._swipeCount; }
            private set {
                _swipeCount = value;
                RaisePropertyChanged("SwipeCount");
            }
        }

        public byte[] FingerprintData { get; private set; }

        /// <summary>
        /// Hand index 0 means right hand. FingerTypeIndex is cast unchanged, so index n yields the
        /// FingerType whose value is n.
        /// </summary>
        public int FingerHandIndex { get; set; }
        public int FingerTypeIndex { get; set; }

        public bool FingerRightHand { get { return FingerHandIndex == 0; } }
        public FingerType FingerType { get { return (FingerType)FingerTypeIndex; } }

        private string _currentMessage;
        public string CurrentMessage {
            get { return this._currentMessage; }
            set {
                _currentMessage = value;
                RaisePropertyChanged("CurrentMessage");
            }
        }

        /// <summary>
        /// Single state shared by ScanningMode and its inverse, RequestAdditionalParamsMode.
        /// </summary>
        private bool _scanningMode;

        public bool RequestAdditionalParamsMode {
            get { return !_scanningMode; }
            set {
                _scanningMode = !value;
                RaisePropertyChanged("RequestAdditionalParamsMode");
            }
        }
        public bool ScanningMode {
            get { return _scanningMode; }
            set {
                _scanningMode = value;
                RaisePropertyChanged("ScanningMode");
            }
        }
        /// <summary>
        /// Sets both properties so that a change notification is raised for each. Setting only one
        /// would update the flag but leave the other binding stale.
        /// </summary>
        private void setScanningMode(bool value) {
            ScanningMode = value;
            RequestAdditionalParamsMode = !value;
        }

        protected override void OnViewShown() {
            setScanningMode(true);
            CurrentMessage = String.Format(UsersViewStrings.FSDialog_FingerscanMessage_Swipe, 0);
            // Until a template is read, Cancel must signal the loop rather than close the window,
            // so that the loop can cancel the hardware scan before closing.
            View.CloseWindowOnCancel = false;

            Task.Factory.StartNew(() => {
                HardwareEntry.StartFingerprintScanning();
                while (true) {
                    // Cancellation is checked only between calls to ScanNextFinger, so it takes
                    // effect after the pending scan returns.
                    if(View.CancelRequested) {
                        View.RunAsynch(() => View.Close());
                        HardwareEntry.CancelFingerprintScanning();
                        break;
                    }
                    FsScanResult fsScanResult = HardwareEntry.ScanNextFinger();
                    if (fsScanResult.ResultCode == FingerscanMessage.GetTemplate) {
                        FingerprintData = fsScanResult.FsData;
                        setScanningMode(false);
                        // View changes go through RunAsynch. After capture, Cancel closes the
                        // window with DialogResult false instead of signalling the loop.
                        View.RunAsynch(() => View.CloseWindowOnCancel = true);
                        break;
                    } else if(fsScanResult.ResultCode == FingerscanMessage.NextFinger) {
                        CurrentMessage = String.Format(UsersViewStrings.FSDialog_FingerscanMessage_Swipe, fsScanResult.SwipeNumber);
                        SwipeCount = fsScanResult.SwipeNumber;
                    } else
                        CurrentMessage = GetFingerscanMessageCaption(fsScanResult.ResultCode);
                }
            });
        }

        /// <summary>
        /// Maps the scanner's error results to localized text. Any other code yields an empty
        /// message.
        /// </summary>
        private static string GetFingerscanMessageCaption(FingerscanMessage message) {
            switch (message) {
                case FingerscanMessage.TimeoutError:
                    return UsersViewStrings.FSDialog_FingerscanMessage_TimeoutError;
                case FingerscanMessage.TooFast:
                    return UsersViewStrings.FSDialog_FingerscanMessage_TooFast;
                case FingerscanMessage.TooDiagonal:
                    return UsersViewStrings.FSDialog_FingerscanMessage_TooDiagonal;
                case FingerscanMessage.TooShort:
                    return UsersViewStrings.FSDialog_FingerscanMessage_TooShort;
                case FingerscanMessage.NotCenter:
                    return UsersViewStrings.FSDialog_FingerscanMessage_NotCenter;
                default:
                    return String.Empty;
            }
        }
    }
}
