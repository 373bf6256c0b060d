/*
 * Code-behind for a WPF user control whose constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace ALROLIO.UI.Functionality.HotelSetup
{
    /// <summary>
    /// Interaction logic for HotelCodeSetupButtonsControl.xaml
    /// </summary>
    public partial class HotelCodeSetupButtonsControl : UserControl
    {
        public HotelCodeSetupButtonsControl()
        {
            InitializeComponent();
        }
    }
}
