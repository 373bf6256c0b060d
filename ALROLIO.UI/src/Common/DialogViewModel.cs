using DevExpress.Xpf.Core;

namespace ALROLIO.UI.Common
{
	/// <summary>
	/// A dialog view model that knows the view model that opened it. A parent of another type
	/// (the same dialog is opened from several screens) leaves ParentViewModel null.
	/// </summary>
	public abstract class DialogViewModel<TView, TParentViewModel> : DialogViewModelCommon<TView>, IDialogViewModel
		where TView : DXWindow, new()
		where TParentViewModel : class
	{
		public TParentViewModel ParentViewModel { get; private set; }

		public object ParentViewModelUntyped
		{
			set { ParentViewModel = value as TParentViewModel; }
		}
	}
}
