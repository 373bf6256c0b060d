/*
 * Code-behind for the history button panel, which HistoryViewModel returns as its buttons control.
 */
using System.Windows.Controls;

namespace ALROLIO.UI.Functionality.Locks {
    /// <summary>
    /// Interaction logic for HistoryViewButtonsControl.xaml
    /// </summary>
    public partial class HistoryViewButtonsControl : UserControl {
        public HistoryViewButtonsControl() {
            InitializeComponent();
        }
    }
}
