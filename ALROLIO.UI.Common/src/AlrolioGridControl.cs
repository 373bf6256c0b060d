/*
 * Extends the grid so that clicking a check box cell, or pressing Space in a boolean column,
 * toggles the value and writes that same new value into every cell of the current selection. A
 * mouse press first goes to a private event raised ahead of the base handler, and when that
 * handler marks the event handled, the base grid never sees the click. Both the mouse and keyboard
 * paths end in InvertMultiCheckingOnCurrentSelection. That method takes the toggled value from
 * GetNewCellValue and filters each target cell through the optional permission delegates. Escape
 * clears the selection.
 */
using DevExpress.Xpf.Grid;
using System;
using System.Windows;
using System.Windows.Input;
using DevExpress.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using System.Linq;

namespace ALROLIO.UI.Common
{
    public class AlrolioGridControl : GridControl
    {
        public AlrolioGridControl()
            : base()
        {
            // The private event is wired here so the OnPreviewMouseLeftButtonDown override can run
            // the check box handling before the base grid processes the click.
            BeforePreviewMouseLeftButtonDown += AlrolioGridControl_BeforePreviewMouseLeftButtonDown;
            this.PreviewKeyUp += AlrolioGridControl_PreviewKeyUp;
            this.PreviewKeyDown += tableView_PreviewKeyDown;
        }

        /// <summary>
        /// When true, a multi-cell toggle skips selected cells that are not in the clicked column.
        /// </summary>
        public bool ChangeClickedColumnOnly { get; set; }
        /// <summary>
        /// Optional per-cell veto taking a row handle and a column; a null delegate allows every
        /// cell.
        /// </summary>
        public Func<int, GridColumn, bool> AllowCellChange { get; set; }
        public Predicate<GridColumn> AllowColumnChange { get; set; }
        /// <summary>
        /// Decides whether a nullable boolean column goes to null after true; a null delegate gives
        /// every such column the third state.
        /// </summary>
        public Predicate<GridColumn> AllowThirdState { get; set; }
        /// <summary>
        /// The cast is unconditional, so the handlers below assume the grid's view is a TableView.
        /// </summary>
        private TableView tableView { get { return (TableView)View; } }

        private bool AllowCellChangeInternal(int row, GridColumn column)
        {
            return (AllowCellChange == null || AllowCellChange(row, column)) && AllowColumnChangeInternal(column);
        }

        private bool AllowColumnChangeInternal(GridColumn col)
        {
            return AllowColumnChange == null || AllowColumnChange(col);
        }

        private bool AllowThirdStateInternal(GridColumn col)
        {
            return AllowThirdState == null || AllowThirdState(col);
        }
        /// <summary>
        /// Returns the value used for e.Handled. A vetoed cell returns true, which swallows the
        /// click so the check box stays unchanged. A click outside the selection sets only that
        /// cell and returns false, which lets the base grid continue.
        /// </summary>
        private bool InvertMultiCheckingOnCurrentSelection(int rowHandle, GridColumn column)
        {
            if (!AllowCellChangeInternal(rowHandle, column))
                return true;

            var newValue = GetNewCellValue(rowHandle, column);
            var currentCells = tableView.GetSelectedCells();
            // In row selection mode GetSelectedCells can be empty, so every column of every
            // selected row becomes a target.
            if (currentCells.Count() == 0 && SelectionMode == MultiSelectMode.Row)
            {
                currentCells = GetSelectedRowHandles().SelectMany(r => Columns, (r, col) => new GridCell(r, col)).ToArray();
            }

            // If the clicked cell is not part of the selection, only that cell changes.
            if (currentCells.Where(c => c.Column == column && c.RowHandle == rowHandle).Count() == 0)
            {
                SetCellValue(rowHandle, column, newValue);
                RefreshRow(rowHandle);
                return false;
            }
            try
            {
                // The writes are batched, and the finally block closes the update even if a setter
                // throws.
                BeginDataUpdate();
                foreach (GridCell cell in currentCells)
                {
                    if (AllowCellChangeInternal(cell.RowHandle, cell.Column))
                    {
                        if (ChangeClickedColumnOnly && cell.Column != column)
                            continue;
                        // Every target receives the value computed from the clicked cell, not its
                        // own inverse. A mixed selection therefore ends up uniform: clicking a
                        // false cell sets all allowed selected cells to true.
                        SetCellValue(cell.RowHandle, cell.Column, newValue);
                    }
                }
            }
            finally
            {
                EndDataUpdate();
            }
            return true;
        }
        /// <summary>
        /// For bool? the values cycle null to false, false to true, and true to null, or true to
        /// false when the third state is not allowed. Other field types return the old value
        /// unchanged.
        /// </summary>
        private object GetNewCellValue(int rowHandle, GridColumn column)
        {
            var oldValue = GetCellValue(rowHandle, column);
            var type = ((IDataColumnInfo)column).FieldType;
            if (type == typeof(bool))
                return !(bool)oldValue;
            if (type == typeof(bool?))
            {
                if (oldValue == null)
                    return false;
                if ((bool?)oldValue == true)
                {
                    if (AllowThirdStateInternal(column))
                        return null;
                    return false;
                }
                return true;
            }
            return oldValue;
        }

        private event OnPreviewMouseLeftButtonDownEventHandler BeforePreviewMouseLeftButtonDown;

        private void AlrolioGridControl_BeforePreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var checkEdit = BaseEdit.GetOwnerEdit(e.OriginalSource as DependencyObject) as CheckEdit;
            if (checkEdit == null)
                return;
            var hitInfo = tableView.CalcHitInfo(e.OriginalSource as DependencyObject);
            if (!hitInfo.InRowCell) return;
            e.Handled = InvertMultiCheckingOnCurrentSelection(hitInfo.RowHandle, hitInfo.Column);
        }

        private void tableView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                UnselectAll();
            }
        }

        private void AlrolioGridControl_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Reacts only to releasing Space in a column that is not vetoed; a missing current
            // column or a focused row handle of -1 is ignored.
            if (e.Key != Key.Space || CurrentColumn == null || tableView.FocusedRowHandle == -1 || !AllowColumnChangeInternal((GridColumn)CurrentColumn))
                return;
            var fieldType = ((IDataColumnInfo)(GridColumn)CurrentColumn).FieldType;
            if (fieldType != typeof(bool) && fieldType != typeof(bool?))
                return;
            InvertMultiCheckingOnCurrentSelection(tableView.FocusedRowHandle, (GridColumn)CurrentColumn);
        }
        /// <summary>
        /// Exceptions from the event handler or from the base handler are swallowed here, so a
        /// failing toggle leaves the click without effect.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            try
            {
                if (BeforePreviewMouseLeftButtonDown != null)
                {
                    BeforePreviewMouseLeftButtonDown(this, e);
                    if (e.Handled)
                        return;
                }
                base.OnPreviewMouseLeftButtonDown(e);
            }
            catch
            {
            }
        }
    }
}
