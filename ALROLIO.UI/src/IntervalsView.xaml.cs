/*
 * Code-behind for the intervals grid. It shows the time-range column as a start-end pair, trims
 * the column header menu, blocks time-range editing on rows whose days-range id is 0, and lets an
 * Apply button close the open popup editor.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using ALROLIO.Dal.Entities;
using ALROLIO.UI.Common;

namespace ALROLIO.UI
{
    /// <summary>
    /// Base view for Intervals functionality.
    /// </summary>
    public partial class IntervalsView : FunctionalityView
    {
        private const string TimeRangeColumnName = "timeRange";

        public IntervalsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The popup is closed before the grid's edit is ended, and the cast requires the active
        /// editor to be a popup editor.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            ((DevExpress.Xpf.Editors.PopupBaseEdit)intervalsGrid.View.ActiveEditor).ClosePopup();
            intervalsGrid.View.CloseEditor();
        }

        private void intervalsGrid_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.Name == TimeRangeColumnName)
            {
                // A null row keeps the default text. Otherwise the first five characters of each
                // time's text are kept, so "08:30:00" and "17:00:00" show as "08:30 - 17:00".
                var interval = (Interval)e.Row;
                if (interval != null)
                {
                    e.DisplayText = string.Format("{0} - {1}",
                                                  interval.StartTime.ToString().Substring(0, 5),
                                                  interval.EndTime.ToString().Substring(0, 5));
                }
            }
        }

        private void TableView_ShowGridMenu(object sender, GridMenuEventArgs e)
        {
            if (e.MenuType != GridMenuType.Column)
                return;

            // Every item other than BestFit, BestFitColumns and FilterEditor is hidden.
            // FilterEditor is forced visible except on the time-range column, where its default
            // visibility stands.
            foreach (var item in e.Items)
            {
                if (item.Name != "BestFit" && item.Name != "BestFitColumns" && item.Name != "FilterEditor")
                    item.IsVisible = false;
                else if (item.Name == "FilterEditor" && e.MenuInfo.Column.Name != TimeRangeColumnName)
                    item.IsVisible = true;
            }
        }

        private void TableView_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            if (e.Column.Name != TimeRangeColumnName)
                return;

            var intervalWeekRangeId = (int) intervalsGrid.GetCellValue(e.RowHandle, EntityAttributes.Interval_IntervalDaysRangeId);

            // Editing the time range is refused while the row's days-range id is 0; any other id
            // allows it.
            e.Cancel = intervalWeekRangeId == 0;
        }
    }
}
