/*
 * Backs the import report window: the view model holds how many entries were imported and the list
 * of CSV import errors, and the window itself only closes when cancel is pressed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Core;
using ALROLIO.Common.Modules.Common;
using ALROLIO.UI.Common;
using System.Windows;

namespace ALROLIO.UI.Functionality.Common {
    public partial class ImportReportDialog : DXWindow {
        #region Constructors and Destructor

        public ImportReportDialog() {
            InitializeComponent();
        }

        #endregion

        private void btnCancel_Click(object sender, RoutedEventArgs e) {
            Close();
        }
    }

    internal class ImportReportDialogViewModel<TParentViewModel> : DialogViewModel<ImportReportDialog, TParentViewModel>
        where TParentViewModel : FunctionalityViewModel {
        #region Properties

        public int ImportedEntriesCount { get; set; }
        public IList<CsvImportError> Errors { get; set; }

        public int SkippedEntriesCount {
            // Counts distinct row numbers, so a row with several errors is skipped once; errors on
            // rows 4, 4 and 7 give 2.
            get { return Errors.GroupBy(e => e.RowNumber).Count(); }
        }

        public bool HasErrors {
            // Errors must be assigned before either getter is read.
            get { return Errors.Count > 0; }
        }

        #endregion
    }
}
