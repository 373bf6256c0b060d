/*
 * Code-behind for the buttons bar that GuestCardSetupViewModel.RegisterButtonsControl creates; its
 * constructor only loads the XAML.
 */
using System.Windows.Controls;

namespace ALROLIO.UI.Functionality.GuestCardSetup
{
    /// <summary>
    /// Interaction logic for GuestCardSetupViewButtonsControl.xaml
    /// </summary>
    public partial class GuestCardSetupViewButtonsControl : UserControl
    {
        public GuestCardSetupViewButtonsControl()
        {
            InitializeComponent();
        }
    }
}
