namespace ALROLIO.UI.Functionality.TimerSets
{
    /// <summary>
    /// Interaction logic for TimerSetsButtonsControl.xaml
    /// </summary>
    public partial class TimerSetsButtonsControl
    {
        /// <summary>
        /// No behavior beyond loading the XAML.
        /// </summary>
        public TimerSetsButtonsControl()
        {
            InitializeComponent();
        }
    }
}
