/*
 * Code-behind of the button bar that VacationsViewModel.RegisterButtonsControl returns; the
 * constructor only loads its XAML content.
 */
using System.Windows.Controls;

namespace ALROLIO.UI.Functionality.Calendars
{
    /// <summary>
    /// Interaction logic for VacationsViewButtonsControl.xaml
    /// </summary>
    public partial class VacationsViewButtonsControl : UserControl
    {
        public VacationsViewButtonsControl()
        {
            InitializeComponent();
        }
    }
}
