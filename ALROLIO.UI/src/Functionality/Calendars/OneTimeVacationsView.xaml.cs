/*
 * Code-behind of the one-time vacations screen; the constructor only loads the content defined in
 * its XAML.
 */
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Calendars
{
    /// <summary>
    /// Interaction logic for OneTimeVacationsView.xaml
    /// </summary>
    public partial class OneTimeVacationsView : FunctionalityView
    {
        public OneTimeVacationsView()
        {
            InitializeComponent();
        }
    }
}
