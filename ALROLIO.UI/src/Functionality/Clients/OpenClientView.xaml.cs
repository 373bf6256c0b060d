using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Clients
{
    /// <summary>
    /// Interaction logic for OpenClientView.xaml
    /// </summary>
    public partial class OpenClientView : FunctionalityView
    {
        public OpenClientView()
        {
            InitializeComponent();
        }
    }
}
