/*
 * Code-behind for a result dialog whose only action is an OK command; the command can always
 * execute and closes the window with a positive DialogResult.
 */
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;

namespace ALROLIO.UI.Functionality.Common.ExportLockDatabaseDialog
{
public partial class BluetoothUnitsExportResultDialog : DXWindow
	{
		public BluetoothUnitsExportResultDialog()
		{
			InitializeComponent();
            OkActionCommand = new DelegateCommand(_onOkayActionExecute, _canOkayActionExecute);
        }

		public ICommand OkActionCommand { get; set; }

		/// <summary>
		/// Setting DialogResult is allowed only while the window is shown modally with ShowDialog;
		/// WPF throws InvalidOperationException otherwise.
		/// </summary>
		private void _onOkayActionExecute()
		{
		    DialogResult = true;
            Close();
		}
        private bool _canOkayActionExecute()
        {
            return true;
        }
    }
}
