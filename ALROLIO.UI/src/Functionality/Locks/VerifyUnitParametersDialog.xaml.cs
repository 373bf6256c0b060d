using System.Windows.Controls;
using DevExpress.Xpf.Core;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Locks
{
    public partial class VerifyUnitParametersDialog : DXWindow
    {
        /// <summary>
        /// This only loads the XAML. No message or button behaviour is set here.
        /// </summary>
        public VerifyUnitParametersDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closing by any way runs the cancel command with the event args: during the search it
        /// asks, cancels the search and may keep the window open.
        /// </summary>
        private void DXWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ((VerifyUnitParametersDialogModel)DataContext).CancelActionCommand.Execute(e);
        }
    }
}
