namespace ALROLIO.UI.Common
{
	/// <summary>
	/// A dialog's view model: Activate shows the dialog and returns true when it closed with OK.
	/// </summary>
	public interface IDialogViewModelCommon
	{
		bool Activate();
	}
}
