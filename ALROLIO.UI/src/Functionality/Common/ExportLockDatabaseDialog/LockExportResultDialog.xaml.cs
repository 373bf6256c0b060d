/*
 * A DevExpress window whose OK command can always execute and closes the window with a true dialog
 * result.
 */
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Forms;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;
using System.Windows.Input;
using DevExpress.Mvvm;
using System.Windows.Controls;

namespace ALROLIO.UI.Functionality.Common.ExportLockDatabaseDialog
{
    /// <summary>
    /// Interaction logic for LockExportResultDialog.xaml
    /// </summary>
    public partial class LockExportResultDialog : DevExpress.Xpf.Core.DXWindow
    {
        public LockExportResultDialog()
        {
            InitializeComponent();

            OkActionCommand = new DevExpress.Mvvm.DelegateCommand(_onOkayActionExecute, _canOkayActionExecute);

        }

        public ICommand OkActionCommand { get; set; }

        private void _onOkayActionExecute()
        {
            // WPF allows setting DialogResult only on a window shown with ShowDialog, so this
            // dialog must be opened modally.
            DialogResult = true;
            this.Close();
        }

        private bool _canOkayActionExecute()
        {
            return true;
        }
    }
}
