using System.Windows.Controls;

namespace ALROLIO.UI.Functionality.TimerSets
{
	/// <summary>
	/// Interaction logic for TimerSetsButtonsControl.xaml
	/// </summary>
	public partial class TimerSetsButtonsControl : UserControl
	{
		/// <summary>
		/// The control has no behaviour of its own; the constructor only loads its XAML.
		/// </summary>
		public TimerSetsButtonsControl()
		{
			this.InitializeComponent();
		}
	}
}
