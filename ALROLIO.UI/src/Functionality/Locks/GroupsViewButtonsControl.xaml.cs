/*
 * Code-behind for the groups button panel; its constructor only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace ALROLIO.UI.Functionality.Locks
{
    /// <summary>
    /// Interaction logic for GroupsViewButtonsControl.xaml
    /// </summary>
    public partial class GroupsViewButtonsControl : UserControl
    {
        public GroupsViewButtonsControl()
        {
            InitializeComponent();
        }
    }
}
