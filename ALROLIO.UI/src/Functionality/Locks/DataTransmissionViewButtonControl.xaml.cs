/*
 * Code-behind for a user control whose content comes entirely from its XAML.
 */
using System.Windows.Controls;

namespace ALROLIO.UI.Functionality.Locks
{
  public partial class DataTransmissionViewButtonControl : UserControl
  {
    public DataTransmissionViewButtonControl()
    {
      InitializeComponent();
    }
  }
}
