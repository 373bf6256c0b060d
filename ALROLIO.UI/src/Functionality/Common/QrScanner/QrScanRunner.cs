/*
 * Creates an empty result model and opens the QR scanning dialog with that model attached. The
 * model is passed to onComplete only when the activation call returns true.
 */
using System;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Common.QrScanner
{
	public static class QrScanRunner
	{
		public static void Run<TResultModel>(IDialogViewModelActivator vmDlgActivator, Action<TResultModel> onComplete) where TResultModel : ScanResultModel, new()
		{
			var resultModel = new TResultModel();
            if (vmDlgActivator.ActivateDialogViewModelCommon<ScanningViewModel>(vm => { vm.ResultModel = resultModel; }))
				onComplete(resultModel);
		}
	}
}
