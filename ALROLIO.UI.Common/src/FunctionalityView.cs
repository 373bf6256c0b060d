using System.Windows.Controls;

namespace ALROLIO.UI.Common
{
	/// <summary>
	/// Base of the screens the navigation shows. Setting ViewModel makes it the DataContext and
	/// assigns this view to the view model (nothing else calls AssignView).
	/// </summary>
	public class FunctionalityView : UserControl
	{
		private FunctionalityViewModel _viewModel;

		public FunctionalityViewModel ViewModel
		{
			get { return _viewModel; }
			set
			{
				_viewModel = value;
				DataContext = value;
				if (value != null)
					value.AssignView(this);
			}
		}

		public T ViewModelTyped<T>() where T : FunctionalityViewModel
		{
			return ViewModel as T;
		}
	}
}
