/*
 * Code-behind for a user control whose only code here is the constructor loading its XAML-defined
 * components.
 */
using System.Windows.Controls;

namespace ALROLIO.UI.Functionality.Locks
{
    /// <summary>
    /// GuestCardProgrammingViewButtonControl.xaml の相互作用ロジック
    /// </summary>
    public partial class GuestCardProgrammingViewButtonControl : UserControl
    {
        public GuestCardProgrammingViewButtonControl()
        {
            InitializeComponent();

        }
    }
}
