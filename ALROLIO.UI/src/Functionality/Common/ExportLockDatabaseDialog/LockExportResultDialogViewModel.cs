/*
 * Holds the export results for the result dialog to display. Initializing the view only defers to
 * the base class.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;
using DevExpress.Mvvm;
using System.Windows.Controls;


namespace ALROLIO.UI.Functionality.Common.ExportLockDatabaseDialog
{
    class LockExportResultDialogViewModel : DialogViewModelCommon<LockExportResultDialog>
    {
        public IEnumerable<LockExportResult> ExportResults { get; set; }

        protected override void OnInitView(LockExportResultDialog view)
        {
            base.OnInitView(view);
        }
    }
}
