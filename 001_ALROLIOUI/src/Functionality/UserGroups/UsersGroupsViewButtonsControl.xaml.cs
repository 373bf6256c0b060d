using System.Windows.Controls;

namespace ALROLIO.UI.Functionality.UserGroups
{
    public partial class UsersGroupsViewButtonsControl : UserControl
    {
        /// <summary>
        /// Only loads the XAML.
        /// </summary>
        public UsersGroupsViewButtonsControl()
        {
            InitializeComponent();
        }
    }
}
