/*
 * View model for the export result dialog; it only carries the export results that the view
 * displays.
 */
using System.Collections.Generic;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Common.ExportLockDatabaseDialog
{
    class BluetoothUnitsExportResultDialogViewModel : DialogViewModelCommon<BluetoothUnitsExportResultDialog>
	{
	    public IEnumerable<ProgramViaBluetoothDialogViewModel.ExportResult> ExportResults { get; set; }
    }
}
