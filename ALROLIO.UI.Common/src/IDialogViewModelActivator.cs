using System;

namespace ALROLIO.UI.Common
{
	/// <summary>
	/// Opens dialog view models (FunctionalityViewModel and the dialog view models themselves).
	/// </summary>
	public interface IDialogViewModelActivator
	{
		bool ActivateDialogViewModelCommon<TDialogViewModel>(Action<TDialogViewModel> initAction = null) where TDialogViewModel : IDialogViewModelCommon;
	}
}
