/*
 * Code-behind for a unit search window that lets its view model bracket grid data changes with
 * BeginUpdate and EndUpdate. It numbers rows from one in the column named RowNumberColumn. It also
 * adds a CheckEdit helper that inverts a nullable checked state.
 */
using System.Windows;
using System.Windows.Controls;
using ALROLIO.Common.Extensions;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;

namespace ALROLIO.UI.Functionality.Locks
{
    /// <summary>
    /// Interaction logic for SearchUnitDialog.xaml
    /// </summary>
    public partial class SearchUnitDialog : DXWindow
    {
    
        public SearchUnitDialog()
        {
            InitializeComponent();
        }

        public void BeginUpdate()
        {
            this.RunAsynch(() => _unitsGrid.BeginDataUpdate());
        }

        /// <summary>
        /// Closes the batch that BeginUpdate opened. Columns are best-fitted only after the batch
        /// ends, so their widths reflect the new rows.
        /// </summary>
        public void EndUpdate()
        {
            this.RunAsynch(() =>
                                  {
                                      _unitsGrid.EndDataUpdate();
                                      (_unitsGrid.View as TableView).BestFitColumns();
                                  });
        }

        private void _unitsGrid_OnCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if ("RowNumberColumn".Equals(e.Column.Name))
            {
                // you should add 1 due to RowHandle starts from 0
                e.DisplayText = string.Format("{0}", e.RowHandle + 1);
            }
        }


    }

    public static class CheckEditExtension
    {
        public static bool? IsNotChecked(this CheckEdit type)
        {
            // A null (indeterminate) state stays null; true and false are swapped.
            return type.IsChecked == null ? null : (bool?) !type.IsChecked;
        }
    }

}
