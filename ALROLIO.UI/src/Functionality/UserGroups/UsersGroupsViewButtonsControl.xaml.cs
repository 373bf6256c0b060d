/*
 * Code-behind for the user-to-group screen's buttons bar; the constructor only loads the XAML
 * layout, with no logic.
 */
using System.Windows.Controls;

namespace ALROLIO.UI.Functionality.UserGroups
{
    /// <summary>
    /// Interaction logic for UsersGroupsViewButtonsControl.xaml
    /// </summary>
    public partial class UsersGroupsViewButtonsControl : UserControl
    {
        public UsersGroupsViewButtonsControl()
        {
            InitializeComponent();
        }
    }
}
