/*
 * Transfers one unit's file over a USB adapter on a background task while the dialog shows
 * progress. OnInitView captures the UI dispatcher and starts the work. The interaction service
 * reports back through ProgressPercentageCallback, and the dialog closes on the first failure or
 * on finish. A fault in the task is routed into the same callback as a failure.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Unity;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Common.Modules.Common;
using ALROLIO.Dal.Entities;
using ALROLIO.HW.Data;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Locks;

namespace ALROLIO.UI.Functionality.Common.ExportLockDatabaseDialog
{
    class PercentageProgressDialogViewModel : DialogViewModel<PercentageProgressDialog, DataTransmissionViewModel>
    {
        public string AdminCode { get; set; }

        readonly CancellationTokenSource _cancelProcessing = new CancellationTokenSource();
        public PercentageProgressDialogViewModel()
        {

        }

        private Task _processingTask;

        private Dispatcher _dispatcher;
        public bool SilentClose { get; set; }

        public bool Success { get; set; }

        private int _progress;
        public int Progress
        {
            get { return _progress; }
            set
            {
                _progress = value;
                RaisePropertyChanged("Progress");
            }
        }

        private string _message;
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                RaisePropertyChanged("Message");
            }
        }

        [Dependency]
        public IUINotificationsService UINotifications { get; set; }

        [Dependency]
        public IUnitsInteractionService InteractionService { get; set; }

        public ISettingsService SettingsService { get; set; }

        public ProgramViaBluetoothDialogViewModel.ProgrammingUnit Unit { get; set; }
        public Adapter Adapter { get; set; }

        protected override void OnInitView(PercentageProgressDialog view)
        {
            // This is captured on the UI thread during view initialization, before the task
            // starts, because Close runs from the worker thread and must marshal through it.
            _dispatcher = Dispatcher.CurrentDispatcher;
            Message = "Okay";
            // Unit must be assigned before activation; it supplies the title here and the file,
            // MAC and type for the transfer.
            View.Title = Unit.Name;
            // The continuation runs only if ProgramViaBluetooth throws, for example when the file
            // cannot be read. It reports failure with 0 percent and an empty message, so the
            // dialog still closes.
            _processingTask = Task.Factory.StartNew(ProgramViaBluetooth, _cancelProcessing.Token).ContinueWith(
                t => ProgressPercentageCallback(false, false, 0, string.Empty), TaskContinuationOptions.OnlyOnFaulted);
        }

        public UnitDataTransmissionAction TransmissionAction { get; set; }

        private void Close()
        {
            // Invoke blocks the calling worker until the UI thread has run the close.
            _dispatcher.Invoke(
                 new Action(() =>
                 {
                     // Exceptions raised while closing, such as on a window that is already
                     // closed, are discarded so they do not propagate into the worker's callback.
                     try
                     {
                         View.DialogResult = true;
                         View.Close();
                     }
                     catch (Exception)
                     {
                     }

                 }));

        }
        private void ProgramViaBluetooth()
        {
            // The whole file is read into memory, and its length is passed alongside the bytes.
            var bytes = System.IO.File.ReadAllBytes(Unit.FileName);


            InteractionService.FileTransmission_UsbAdapter(
                Adapter,
                Adapter.ComPortNumber,
                Unit.MacAddressBytes,
                Unit.Md5,
                AdminCode,
                bytes,
                bytes.Length,
                Unit.UnitType,
                ProgressPercentageCallback);


        }

        /// <summary>
        /// Runs on the worker thread. Any call with isSuccess false closes the dialog. A call with
        /// isFinish true and isSuccess true sets Success before closing.
        /// </summary>
        private void ProgressPercentageCallback(bool isFinish, bool isSuccess, int percent, string message)
        {
            // Message and progress are updated before the outcome checks, so the last reported
            // values are set even on failure.
            Message = message;
            Progress = percent;

            if (!isSuccess)
            {
                if (!SilentClose)
                {
                    UINotifications.ShowError(message);
                }
                Close();
                return;
            }

            if (isFinish)
            {
                // Success is set before Close, so code that reads it once the dialog returns sees
                // true.
                Success = true;
                if (!SilentClose)
                {
                    UINotifications.ShowInformation(ProgramViaBluetoothDialogStrings.Success);
                }
                Close();
            }

        }
    }
}
