/*
 * Progress dialog code-behind whose constructor also sets a static DevExpress flag that applies to
 * every grid in the process.
 */
using System.Windows;
using DevExpress.Xpf.Core;

namespace ALROLIO.UI.Functionality.Common.ExportLockDatabaseDialog
{
	public partial class PercentageProgressDialog
	{
		public PercentageProgressDialog()
		{
			InitializeComponent();
            DXGridDataController.DisableThreadingProblemsDetection = true;
        }
	}
}
