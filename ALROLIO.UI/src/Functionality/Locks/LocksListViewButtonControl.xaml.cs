/*
 * Code-behind for a user control that only loads its XAML-defined content in the constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace ALROLIO.UI.Functionality.Locks
{
    public partial class LocksListViewButtonControl : UserControl
    {
        public LocksListViewButtonControl()
        {
            InitializeComponent();
        }
    }
}
