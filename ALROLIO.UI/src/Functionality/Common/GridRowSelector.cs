using System.Collections;
using DevExpress.Xpf.Grid;

namespace ALROLIO.UI.Functionality.Common
{
    /// <summary>
    /// Moves the focus of a grid to a row, given either the row object or its position in the
    /// grid's ItemsSource, and tells the position of the focused row.
    /// </summary>
    public class GridRowSelector
    {
        private readonly GridControl _grid;

        public GridRowSelector(GridControl grid)
        {
            _grid = grid;
        }

        /// <summary>
        /// The position of the focused row in the grid's ItemsSource, or -1 when no row is focused.
        /// </summary>
        public int CurrentRowIndex
        {
            get
            {
                var rows = _grid.ItemsSource as IList;
                if (rows == null || _grid.View == null)
                    return -1;
                return rows.IndexOf(_grid.GetRow(_grid.View.FocusedRowHandle));
            }
        }

        /// <summary>
        /// Focuses the given row; a row that is not in the grid's ItemsSource changes nothing.
        /// </summary>
        public void SelectRow(object row)
        {
            var rows = _grid.ItemsSource as IList;
            if (rows == null)
                return;
            var index = rows.IndexOf(row);
            if (index >= 0)
                SelectRow(index);
        }

        /// <summary>
        /// Focuses the row at the given position of the grid's ItemsSource. After a removal the
        /// position may be one past the end: the last row is focused then.
        /// </summary>
        public void SelectRow(int index)
        {
            var rows = _grid.ItemsSource as IList;
            if (rows == null || rows.Count == 0 || index < 0)
                return;
            if (index >= rows.Count)
                index = rows.Count - 1;
            _grid.UnselectAll();
            _grid.View.FocusedRowHandle = _grid.GetRowHandleByListIndex(index);
            _grid.CurrentItem = rows[index];
        }
    }
}
