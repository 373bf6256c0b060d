/*
 * Code-behind for the home screen; it only loads the XAML-defined component tree.
 */
using System.Windows;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Home {
    public partial class HomeView : FunctionalityView {
        #region Constructors and Destructor

        public HomeView() {
            InitializeComponent();
        }

        #endregion
    }
}
