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
    }
}
