/*
 * Code-behind of the permanent vacations screen; the constructor only loads the content defined in
 * its XAML.
 */
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Calendars
{
    /// <summary>
    /// Interaction logic for PermanentVacationsView.xaml
    /// </summary>
    public partial class PermanentVacationsView : FunctionalityView
    {
        public PermanentVacationsView()
        {
            InitializeComponent();
        }
    }
}
