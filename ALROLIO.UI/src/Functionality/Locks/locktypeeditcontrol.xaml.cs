/*
 * Code-behind for the lock type editing control; it only loads the content defined in its XAML.
 */
using System.Windows.Controls;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization;
using ALROLIO.Localization.LocalizationFiles.UI;

namespace ALROLIO.UI.Functionality.Locks {
    /// <summary>
    /// Interaction logic for LockTypeEditControl.xaml
    /// </summary>
    public partial class LockTypeEditControl : UserControl 
    {

        public LockTypeEditControl()
        {
            InitializeComponent();
        }
    }
}
