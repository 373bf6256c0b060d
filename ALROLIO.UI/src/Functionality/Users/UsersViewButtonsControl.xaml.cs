/*
 * Code-behind for the users view's button bar. It only loads the markup, and any logic lives
 * elsewhere.
 */
using System.Windows.Controls;

namespace ALROLIO.UI.Functionality.Users
{
    /// <summary>
    /// Interaction logic for UsersViewButtonsControl.xaml
    /// </summary>
    public partial class UsersViewButtonsControl : UserControl
    {
        #region constr.

        public UsersViewButtonsControl()
        {
            InitializeComponent();
        }

        #endregion constr.
        
    }
}
