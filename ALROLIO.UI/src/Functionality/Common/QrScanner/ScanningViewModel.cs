/*
 * View model for the scanning dialog. When the view is shown, it asks the window to start
 * scanning. It takes decoded results into ResultModel and enables CaptureCommand only once that
 * model holds a valid result.
 */
using System;
using System.Windows.Input;
using Touchless.Vision.Camera;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;
using ZXing;

namespace ALROLIO.UI.Functionality.Common.QrScanner
{
	public class ScanningViewModel : DialogViewModelCommon<ScanningWindow>
	{
		readonly IUINotificationsService _notificationService;

		public ScanningViewModel(IUINotificationsService notificationService)
		{
			_notificationService = notificationService;
		}

		#region [ Commands ]

		ICommand _captureCommand;
		public ICommand CaptureCommand => _captureCommand ?? (_captureCommand = new DelegateCommand(CaptureCommandExecute, CaptureCommandCanExecute));

	    void CaptureCommandExecute()
		{
			CloseDialog(true);
		}

		bool CaptureCommandCanExecute()
		{
		    return ResultModel?.IsValid ?? false;
		}

		ICommand _cancelCommand;
		public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(() => CloseDialog(false)));

		#endregion

		public ScanResultModel ResultModel { get; set; }

		public Camera SelectedCamera => CameraService.DefaultCamera;

		public event EventHandler StartScanningRequested;

		public void ApplyResult(Result result)
		{
			if (ResultModel == null)
				return;

			// A code that does not fit the model's format shows an error and closes the dialog
			// with false. A valid code only re-evaluates CaptureCommand, so the user still
			// confirms with Capture.
			if (!ResultModel.ApplyResult(result))
			{
				_notificationService.ShowError(ScanQrCodeDialogStrings.WrongQrCodeFormat);
				CloseDialog(false);
			}
			else
				((DelegateCommand)CaptureCommand).RaiseCanExecuteChanged();
		}

		protected override void OnViewShown()
		{
			StartScanningRequested?.Invoke(this, EventArgs.Empty);
		}
	}
}
