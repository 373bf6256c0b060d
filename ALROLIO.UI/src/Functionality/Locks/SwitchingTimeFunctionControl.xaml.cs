/*
 * Enables the manual switch time control only while the control that raises these Checked and
 * Unchecked handlers is unchecked.
 */
using DevExpress.Xpf.Editors;
using System.Windows;
using System.Windows.Controls;

namespace ALROLIO.UI.Functionality.Locks
{
    /// <summary>
    /// Interaction logic for SwitchingTimeFunctionControl.xaml
    /// </summary>
    public partial class SwitchingTimeFunctionControl : UserControl
    {
        public SwitchingTimeFunctionControl()
        {
            InitializeComponent();
        }        

        private void Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            _manualSwitchTimeControl.IsEnabled = false;           
        }

        private void Unchecked(object sender, RoutedEventArgs e)
        {
            _manualSwitchTimeControl.IsEnabled = true;
        }
    }
}
