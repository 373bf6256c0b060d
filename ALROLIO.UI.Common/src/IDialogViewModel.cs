namespace ALROLIO.UI.Common
{
	/// <summary>
	/// A dialog's view model that is given the view model that opens it.
	/// </summary>
	public interface IDialogViewModel : IDialogViewModelCommon
	{
		object ParentViewModelUntyped { set; }
	}
}
