/*
 * Reads a lock's history on a background task while an indeterminate progress dialog shows status
 * text. OnInitView captures the dispatcher and starts ReadLockHistory. The interaction service
 * reports back through ProgressCallback, which updates Message, shows a success or error
 * notification and closes the window through the captured dispatcher. Adapter, AdminCode,
 * ProgrammingUnit, StartDate and SettingsService must be set before the view is initialized,
 * because the worker reads them as soon as it starts.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization.LocalizationFiles.UI;
using Unity;
using ALROLIO.HW.Data;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Locks;

namespace ALROLIO.UI.Functionality.Common.ExportLockDatabaseDialog
{
    class UndefinedProgressDialogViewModel : DialogViewModel<UndefinedProgressDialog, DataTransmissionViewModel>
	{
	    private readonly CancellationTokenSource _cancelProcessing = new CancellationTokenSource();
	    private Task _processingTask;
	    private string _message;
		Dispatcher _dispatcher;

		public string Message
		{
			get => _message;
		    set
		    {
		        _message = value;
                RaisePropertyChanged(nameof(Message));
            }
		}

		public bool Success { get; set; }
		public string ErrorMessage { get; set; }

		[Dependency]
	    public IUINotificationsService UINotifications { get; set; }

		[Dependency]
		public IUnitsInteractionService InteractionService { get; set; }

        public string AdminCode {get;set;}
        public Adapter Adapter { get; set; }
        public DateTime StartDate { get; set; }
        public ISettingsService SettingsService { get; set; }

        public ProgramViaBluetoothDialogViewModel.ProgrammingUnit ProgrammingUnit { get; set; }

        protected override void OnInitView(UndefinedProgressDialog view)	
        {
	        Message = "Starting...";
            // The dispatcher is captured on the thread that initializes the view. Close is later
            // reached from the worker thread, and a WPF window may only be touched through its own
            // dispatcher.
            _dispatcher = Dispatcher.CurrentDispatcher;

	        _processingTask =
		        Task.Factory.StartNew(ReadLockHistory, _cancelProcessing.Token);
	    }

        public UnitDataTransmissionAction TransmissionAction { get; set; }

        private void ReadLockHistory()
        {
            try
            {
                InteractionService.ReadLockHistory(Adapter, Adapter.ComPortNumber, AdminCode, 
                        ProgrammingUnit.MacAddressBytes,StartDate, SettingsService.HistoryFolder, ProgressCallback);
            }
            catch (Exception ex)
            {
                // Any exception, including one from an unset Adapter or SettingsService, is turned
                // into a failure callback, so the dialog still shows the error and closes.
                ProgressCallback(false, false, ex.Message);
            }
        }
        
        private void Close()
        {
	        _dispatcher.Invoke(() =>
	        {
		        View.DialogResult = true;
		        View.Close();
	        });
        }

        private void ProgressCallback(bool isFinished,bool isSuccess, string message)
        {
            // Failure is checked before isFinished, so a call with isFinished true and isSuccess
            // false is treated as an error and not as a success.
            if (isSuccess == false)
            {
                Message = message;
                UINotifications.ShowError(message);
                Close();
            }
            else if (isFinished)
            {
                UINotifications.ShowInformation(ALROLIO.Localization.LocalizationFiles.UI.ProgramViaBluetoothDialogStrings.Success);
                Close();
            }
            else
            {
                Message = message;
            }
        }
	}
}
