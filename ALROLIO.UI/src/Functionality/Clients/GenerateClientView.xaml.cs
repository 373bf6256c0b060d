using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Clients
{
    /// <summary>
    /// Interaction logic for GenerateClientView.xaml
    /// </summary>
    public partial class GenerateClientView : FunctionalityView
    {
        public GenerateClientView()
        {
            InitializeComponent();
        }
    }
}
