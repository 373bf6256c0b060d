/*
 * Shows a grid of intervals in rows and timers in checkbox columns, and keeps the grid's columns
 * and selection in step with a TimerSetsViewModel. BindData rebuilds every column from an
 * IntervalToTimerRelationList and subscribes to its TimerAdded and TimerRemoved events, which
 * later add or remove single timer columns. Each timer column carries its
 * TimerRelationPropertyDescriptor in Tag, which is how renaming, selecting and removal find the
 * column for a timer. Changing the current column, by selection or by right-click, writes the
 * column's timer into the view model's SelectedTimer, which the rename and remove menu commands
 * then act on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;

using LocalizationStrings = ALROLIO.Localization.LocalizationFiles.UI.TimerSetsViewStrings;

using ALROLIO.Dal.Entities;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.TimerSets;

namespace ALROLIO.UI
{
    /// <summary>
    /// Interaction logic for TimerSetsView.xaml
    /// </summary>
    public partial class TimerSetsView : FunctionalityView
    {
        /// <summary>
        /// Column names tell column kinds apart. Every guest timer column shares
        /// GuestTimerColumnName, so a name comparison identifies a kind of column rather than one
        /// column.
        /// </summary>
        private const string PeriodColumnName = "periodCol";
        private const string GuestTimerColumnName = "guestTimerCol";
        private const string NumericColumnName = "numCol";

        /// <summary>
        /// Compared by reference in BindData, so event handlers are attached only when a different
        /// list instance arrives.
        /// </summary>
        private IntervalToTimerRelationList _intervRelList = null;

        public TimerSetsView()
        {
            InitializeComponent();

            // Cell changes are allowed only on rows that pass allowCheckboxesAtRow. Column changes
            // are allowed only on columns that isTimerColumn accepts.
            timersGrid.AllowCellChange = (r, c) => allowCheckboxesAtRow(r);
            timersGrid.AllowColumnChange = c => isTimerColumn(c);
        }

        private TimerSetsViewModel TimerSetsViewModel
        {
            get { return (TimerSetsViewModel)ViewModel; }
        }

        internal void BindData(IntervalToTimerRelationList intervRelList)
        {
            // Rebinding the same list only rebuilds the columns. Handlers are not attached a
            // second time.
            if (_intervRelList != intervRelList)
            {
                _intervRelList = intervRelList;
                _intervRelList.TimerAdded += _intervRelList_TimerAdded;
                _intervRelList.TimerRemoved += _intervRelList_TimerRemoved;
            }

            // The whole rebuild sits inside BeginDataUpdate, and EndDataUpdate runs in finally, so
            // the grid is released even if a resource lookup throws.
            timersGrid.BeginDataUpdate();
            try
            {
                // The source is detached while columns are replaced and reattached only after the
                // full column set exists.
                timersGrid.ItemsSource = null;

                // Clear all columns.
                timersGrid.Columns.BeginUpdate();
                timersGrid.Columns.Clear();

                // Create a numerical column, which will show intervals' row numbers.
                GridColumn numCol = new GridColumn();
                numCol.AllowGrouping = DefaultBoolean.False;
                numCol.AllowColumnFiltering = DefaultBoolean.False;
                numCol.AllowMoving = DefaultBoolean.False;
                numCol.AllowSorting = DefaultBoolean.False;
                numCol.FieldName = "Position";
                numCol.Header = LocalizationStrings.NumericColumnHeader;
                numCol.Name = NumericColumnName;
                // The number and period columns are fixed to the left, so they stay visible while
                // the timer columns scroll.
                numCol.Fixed = FixedStyle.Left;
                numCol.Width = 40;
                numCol.CellStyle = (Style)FindResource("NumericCellStyle");
                timersGrid.Columns.Add(numCol);

                // Create a period column.
                GridColumn periodCol = new GridColumn();
                periodCol.AllowGrouping = DefaultBoolean.False;
                periodCol.AllowColumnFiltering = DefaultBoolean.False;
                periodCol.AllowMoving = DefaultBoolean.False;
                periodCol.Header = LocalizationStrings.PeriodsColumnHeader;
                periodCol.Name = PeriodColumnName;
                periodCol.Fixed = FixedStyle.Left;
                periodCol.Width = 140;
                // Typing is disabled, so the period changes only through the popup from
                // PeriodEditTemplate; btnApply_Click closes and commits it.
                periodCol.EditSettings = new PopupBaseEditSettings()
                {
                    IsTextEditable = false,
                    PopupContentTemplate = (ControlTemplate)FindResource("PeriodEditTemplate"),
                };
                periodCol.DisplayTemplate = (ControlTemplate)FindResource("PeriodDisplayTemplate");
                timersGrid.Columns.Add(periodCol);

                // Create columns for Timers.
                foreach (var propDescr in intervRelList.GetItemProperties(null).OfType<TimerRelationPropertyDescriptor>())
                {
                    GridColumn col = CreateTimerColumn(propDescr);
                    timersGrid.Columns.Add(col);
                }

                timersGrid.Columns.EndUpdate();

                timersGrid.ItemsSource = intervRelList;
            }
            finally
            {
                timersGrid.EndDataUpdate();
            }
        }

        internal void RenameTimerColumn(Timer timer)
        {
            // The number and period columns have a null Tag and are skipped. Two columns for the
            // same timer would make SingleOrDefault throw.
            GridColumn col = timersGrid.Columns.SingleOrDefault(c =>
                c.Tag != null && ((TimerRelationPropertyDescriptor)c.Tag).Timer == timer);

            if (col != null)
            {
                timersGrid.Columns.BeginUpdate();
                try
                {
                    col.Header = timer.Name;
                    // Refits the width to the new header text.
                    tableView.BestFitColumn(col);
                }
                finally
                {
                    timersGrid.Columns.EndUpdate();
                }
            }
        }

        private void _intervRelList_TimerRemoved(TimerRelationPropertyDescriptor propDescr)
        {
            timersGrid.Columns.BeginUpdate();

            // Get the column to remove.
            GridColumn curCol = timersGrid.Columns.SingleOrDefault(c => (TimerRelationPropertyDescriptor)c.Tag == propDescr);

            // Remove the column from the grid.
            try { timersGrid.Columns.Remove(curCol); }
            finally { timersGrid.Columns.EndUpdate(); }
        }

        /// <summary>
        /// The new column is appended, so it appears after all existing columns.
        /// </summary>
        private void _intervRelList_TimerAdded(TimerRelationPropertyDescriptor propDescr)
        {
            timersGrid.Columns.BeginUpdate();
            try
            {
                GridColumn newCol = CreateTimerColumn(propDescr);
                timersGrid.Columns.Add(newCol);
            }
            finally { timersGrid.Columns.EndUpdate(); }
        }

        private GridColumn CreateTimerColumn(TimerRelationPropertyDescriptor propDescr)
        {
            GridColumn col = new GridColumn();
            // Guest timer columns get the shared fixed name so that IsSimpleTimerColumn excludes
            // them. Other columns use the descriptor name, which also serves as the FieldName.
            col.Name = (propDescr.Timer.IsGuestTimer) ? GuestTimerColumnName : propDescr.Name;
            col.FieldName = propDescr.Name;
            col.Header = propDescr.TimerName;
            col.Width = 80;
            // The descriptor in Tag is how RenameTimerColumn, SelectTimer, UpdateSelectedTimerSrc
            // and the remove handler map a column back to its timer.
            col.Tag = propDescr;
            col.AllowSorting = DefaultBoolean.False;
            col.AllowGrouping = DefaultBoolean.False;
            col.AllowMoving = DefaultBoolean.False;
            // Boolean values match the true and false used for the selected and unselected filter
            // captions in tableView_ShowFilterPopup.
            col.UnboundType = UnboundColumnType.Boolean;

            col.HeaderTemplate = (DataTemplate)FindResource("CheckingHeaderTemplate");

            // Any other timer type keeps the default cell style.
            switch (propDescr.TimerType)
            {
                case TimerRelationPropertyDescriptor.TimerCreationType.GuestTimer:
                    col.CellStyle = (Style)FindResource("GuestCellEnabledStyle");
                    break;
                case TimerRelationPropertyDescriptor.TimerCreationType.TimerALight:
                    col.CellStyle = (Style)FindResource("TimerALightCellEnabledStyle");
                    break;
                case TimerRelationPropertyDescriptor.TimerCreationType.TimerBLight:
                    col.CellStyle = (Style)FindResource("TimerBLightCellEnabledStyle");
                    break;
            }

            return col;
        }

        /// <summary>
        /// The cast relies on tableView_ShowingEditor, which lets only the period column open an
        /// editor. The popup is closed first, then CloseEditor ends the edit.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            ((PopupBaseEdit)timersGrid.View.ActiveEditor).ClosePopup();
            timersGrid.View.CloseEditor();
        }

        /// <summary>
        /// CustomColumnDisplayText event handler.
        /// </summary>
        private void timersGrid_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Formatting is skipped until a view model is attached.
            if (TimerSetsViewModel == null) { return; }

            if (e.Column.Name == PeriodColumnName)
            {
                // Provide new String for displaying date ranges.
                Interval interval = (Interval)e.Row;
                if (interval != null)
                {
                    e.DisplayText = TimerSetsViewModel.FormatInterval(interval);
                }
            }
        }

        private void tableView_ShowGridMenu(object sender, GridMenuEventArgs e)
        {
            // Only column header menus are customized. Other menus appear unchanged.
            if (e.MenuType != GridMenuType.Column) { return; }

            // Find out a column, where the user has right-clicked.
            timersGrid.CurrentColumn = (GridColumn)e.MenuInfo.Column;

            // Call this function to synchronize selected timer in ViewModel
            // with selected column in grid.
            UpdateSelectedTimerSrc();

            // Do not show the built-in menu items.
            foreach (var item in e.Items)
            {
                // Keeps only the best-fit, best-fit-all and filter editor items and hides every
                // other built-in item.
                if (item.Name != DefaultColumnMenuItemNames.BestFit &&
                    item.Name != DefaultColumnMenuItemNames.BestFitColumns &&
                    item.Name != DefaultColumnMenuItemNamesBase.FilterEditor)
                {
                    item.IsVisible = false;
                }
            }

            // Allow only for simple timers' columns.
            if (IsSimpleTimerColumn(e.MenuInfo.Column))
            {
                BarButtonItem renameTimerItem = new BarButtonItem();
                renameTimerItem.Command = TimerSetsViewModel.RenameTimerCommand;
                // The Tag on each menu item records the clicked column.
                renameTimerItem.Tag = e.MenuInfo.Column; // Set a column, which was right-clicked.
                renameTimerItem.Name = "renameTimerItem";

                renameTimerItem.Content = LocalizationStrings.RenameTimerCaption;

                // Indexes 0 and 1, with the separator at 2, place the timer commands at the top of
                // the menu.
                BarItemLinkActionBase.SetItemLinkIndex(renameTimerItem, 0);
                e.Customizations.Add(renameTimerItem);

                BarButtonItem removeTimerItem = new BarButtonItem();
                removeTimerItem.Command = TimerSetsViewModel.RemoveTimerCommand;
                removeTimerItem.Tag = e.MenuInfo.Column; // Set a column, which was right-clicked.
                removeTimerItem.Name = "removeTimerItem";

                removeTimerItem.Content = LocalizationStrings.DeleteTimerCaption;

                BarItemLinkActionBase.SetItemLinkIndex(removeTimerItem, 1);
                e.Customizations.Add(removeTimerItem);

                BarItemLinkSeparator separator = new BarItemLinkSeparator();
                BarItemLinkActionBase.SetItemLinkIndex(separator, 2);
                e.Customizations.Add(separator);
            }
        }

        /// <summary>
        /// A null column or the number, period or guest column yields false. For example, a column
        /// named guestTimerCol is not simple, while a column named after its descriptor is.
        /// </summary>
        private Boolean IsSimpleTimerColumn(ColumnBase column)
        {
            if (column == null) { return false; }
            return column.Name != PeriodColumnName &&
                column.Name != GuestTimerColumnName &&
                column.Name != NumericColumnName;
        }

        private void tableView_ShowFilterPopup(object sender, FilterPopupEventArgs e)
        {
            // The number and period columns keep the default filter popup. Timer columns get the
            // all, selected (true) and unselected (false) captions.
            if (e.Column.Name == PeriodColumnName || e.Column.Name == NumericColumnName) { return; }

            GridControlHelper.ChangePopupFilterCaptions(
                e,
                LocalizationStrings.IntervalFilterAllCaption,
                new Tuple<string, object>(LocalizationStrings.IntervalFilterSelectedCaption, true),
                new Tuple<string, object>(LocalizationStrings.IntervalFilterUnselectedCaption, false));
        }

        private void timersGrid_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            UpdateSelectedTimerSrc();
        }

        private void UpdateSelectedTimerSrc()
        {
            // SelectedTimer is set to null when there is no current column or it is the number,
            // period or guest column.
            ColumnBase curCol = timersGrid.CurrentColumn;

            if (IsSimpleTimerColumn(curCol))
            {
                TimerRelationPropertyDescriptor propDescr = (TimerRelationPropertyDescriptor)curCol.Tag;
                TimerSetsViewModel.SelectedTimer = propDescr.Timer;
            }
            else
            {
                TimerSetsViewModel.SelectedTimer = null;
            }
        }

        internal void SelectTimer(Timer timer)
        {
            GridColumn timerCol = timersGrid.Columns.Where(c => c.Tag != null)
                .SingleOrDefault(c => ((TimerRelationPropertyDescriptor)c.Tag).Timer == timer);

            // Nothing changes if no column holds this timer.
            if (timerCol == null) { return; }

            timersGrid.CurrentColumn = timerCol;
        }

        /// <summary>
        /// Evaluates whether the checking box of the given row has to be input active.
        /// </summary>
        private bool allowCheckboxesAtRow(int rowHandle)
        {
            // Rows whose days-range id is 0 get locked checkboxes. The cast expects the cell to
            // hold an Int32.
            return (Int32)timersGrid.GetCellValue(rowHandle, EntityAttributes.Interval_IntervalDaysRangeId) != 0;
        }

        private bool isTimerColumn(GridColumn col)
        {
            // Unlike IsSimpleTimerColumn, this counts guest timer columns as timer columns.
            return col.Name != PeriodColumnName && col.Name != NumericColumnName;
        }

        private void tableView_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            // Only the period column opens an in-place editor; editing in every other column is
            // cancelled here.
            e.Cancel = e.Column.Name != PeriodColumnName;
        }

        private void chbTimerHeader_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // The header checkbox sets values for the whole column through the helper, which is
            // passed the same row rule as AllowCellChange.
            GridControlHelper.SetCheckingColumnValue(
                timersGrid,
                e,
                (r, col) => allowCheckboxesAtRow(r));
        }

        private void FunctionalityView_Loaded(object sender, RoutedEventArgs e)
        {
            // Notifies the view model once the view has loaded.
            TimerSetsViewModel.OnViewReady();
        }
    }
}
