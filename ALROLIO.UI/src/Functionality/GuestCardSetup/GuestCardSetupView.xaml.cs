/*
 * Code-behind for the guest card setup screen; its constructor only loads the XAML layout.
 */
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.GuestCardSetup
{
    /// <summary>
    /// Interaction logic for GuestCardSetupView.xaml
    /// </summary>
    public partial class GuestCardSetupView : FunctionalityView
    {
        public GuestCardSetupView()
        {
            InitializeComponent();
        }
    }
}
