/*
 * Code-behind for the buttons bar that UsersLocksViewModel.RegisterButtonsControl returns; it only
 * loads its XAML.
 */
using System.Windows.Controls;

namespace ALROLIO.UI.Functionality.UserLocks
{
    /// <summary>
    /// Interaction logic for UsersLocksViewButtonsControl.xaml
    /// </summary>
    public partial class UsersLocksViewButtonsControl : UserControl
    {
        public UsersLocksViewButtonsControl()
        {
            InitializeComponent();
        }
    }
}
