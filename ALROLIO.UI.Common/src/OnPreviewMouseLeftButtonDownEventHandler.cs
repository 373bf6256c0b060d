using System.Windows.Input;

namespace ALROLIO.UI.Common
{
	/// <summary>
	/// The hook AlrolioGridControl raises before the base grid handles a left mouse button press.
	/// </summary>
	public delegate void OnPreviewMouseLeftButtonDownEventHandler(object sender, MouseButtonEventArgs e);
}
