/*
 * Adds multi-cell selection to a grid of RelationDataHolder rows, so that one editor value can be
 * applied to many cells. Clicks, Escape and editor popups are handled through events on the grid's
 * table view. Selected cells are kept in _cellInfos, keyed by row handle and column field name.
 * Each row's selection flag mirrors that set so the grid can show it. When a popup editor closes
 * normally while cells are selected, its value is written to each selected cell. Any validation
 * failure is kept as a per-cell error instead of stopping the others.
 */
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using ALROLIO.Common.Modules.BlServices;
using System.Collections.Generic;

namespace ALROLIO.UI.Functionality.Common.UserGroupLockRelations
{
	public class RelationsSelector
	{
		private readonly GridControl _gridControl;

		private readonly TableView _tableView;

		private readonly Dictionary<string, CellInfo> _cellInfos = new Dictionary<string, CellInfo>();

		/// <summary>
		/// Anchor for Shift-click ranges; null means the next Shift-click starts a new anchor.
		/// </summary>
		private TableViewHitInfo _lastHitInfo;

		public RelationsSelector(GridControl gridControl)
		{
			_gridControl = gridControl;
			// Assumes the grid's view is a TableView; any other view type makes this cast throw.
			_tableView = (TableView) gridControl.View;
			_tableView.MouseLeftButtonDown += _tableView_MouseLeftButtonDown;
			_tableView.KeyUp += _tableView_KeyUp;
			_tableView.ShownEditor += _tableView_ShownEditor;
		}

		public void SetValueToSelection(object value)
		{
			try
			{
				// Batches the cell writes; EndDataUpdate runs in finally even if an exception
				// other than ValidationException escapes.
				_gridControl.BeginDataUpdate();
				foreach (var cellInfo in _cellInfos.Values)
				{
					var row = (RelationDataHolder) _gridControl.GetRow(cellInfo.RowHandle);
					try
					{
						// The old error is cleared before each write, so a cell that now succeeds
						// loses its earlier error.
						row.RelationErrorsContainer[cellInfo.ColumnFieldName] = null;
						_gridControl.SetCellValue(cellInfo.RowHandle, cellInfo.ColumnFieldName, value);
					}
					catch (ValidationException ex)
					{
						row.RelationErrorsContainer[cellInfo.ColumnFieldName] = new RelationError(ex.Message);
					}
				}
			}
			finally
			{
				_gridControl.EndDataUpdate();
			}
		}

		public bool IsSelectionEmpty
		{
			get { return _cellInfos.Count == 0; }
		}

		private void ClearRelationData()
		{
			// Every item in ItemsSource must be a RelationDataHolder, or this cast throws.
			foreach (RelationDataHolder row in _gridControl.ItemsSource)
			{
				row.RelationErrorsContainer.Clear();
				row.RelationSelectionsContainer.Clear();
			}
		}

		private void Clear()
		{
			ClearRelationData();
			_cellInfos.Clear();
			_lastHitInfo = null;
			_gridControl.RefreshData();
		}

		private void _tableView_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				Clear();
			}
		}

		private void _tableView_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			var hitInfo = _tableView.CalcHitInfo((DependencyObject) e.OriginalSource);
			// Clicks outside data cells, and on columns fixed to the left, are left to the grid.
			if (!hitInfo.InRowCell || hitInfo.Column.Fixed == FixedStyle.Left)
			{
				return;
			}

			// Modifiers must equal Control exactly; Ctrl+Shift falls through to the plain-click
			// branch.
			if (Keyboard.Modifiers == ModifierKeys.Control)
			{
				var cellInfo = new CellInfo
				{
					RowHandle = hitInfo.RowHandle,
					ColumnFieldName = hitInfo.Column.FieldName
				};
				var row = (RelationDataHolder) _gridControl.GetRow(cellInfo.RowHandle);
				// Toggles the row's flag for this column, so a second Ctrl-click on the same cell
				// turns its highlight off.
				row.RelationSelectionsContainer[cellInfo.ColumnFieldName] = !row.RelationSelectionsContainer[cellInfo.ColumnFieldName];
					
				if (_cellInfos.ContainsKey(cellInfo.Key))
				{
					_cellInfos.Remove(cellInfo.Key);
					// Removing a cell also drops the Shift anchor.
					_lastHitInfo = null;
				}
				else
				{
					_cellInfos[cellInfo.Key] = cellInfo;
					_lastHitInfo = hitInfo;
				}
				_gridControl.RefreshData();
			}
			else if (Keyboard.Modifiers == ModifierKeys.Shift)
			{
				// Builds the range with the grid's own cell selection and then copies it into
				// _cellInfos. Cells are only added here, never removed.
				_gridControl.UnselectAll();
				if (_lastHitInfo == null)
				{
					_tableView.SelectCell(hitInfo.RowHandle, hitInfo.Column);
					_lastHitInfo = hitInfo;
				}
				else
				{
					// Example: anchor at row 2 and a click at row 5 of another column selects the
					// rectangle between them. The anchor is kept for further Shift-clicks.
					_tableView.SelectCells(_lastHitInfo.RowHandle, _lastHitInfo.Column, 
						hitInfo.RowHandle, hitInfo.Column);
				}

				var selectedCells = _tableView.GetSelectedCells();
				foreach (var cell in selectedCells)
				{
					var cellInfo = new CellInfo
					{
						RowHandle = cell.RowHandle,
						ColumnFieldName = cell.Column.FieldName
					};

					_cellInfos[cellInfo.Key] = cellInfo;

					var row = ((RelationDataHolder) _gridControl.GetRow(cellInfo.RowHandle));
					row.RelationSelectionsContainer[cellInfo.ColumnFieldName] = true;
				}

				_gridControl.RefreshData();
			}
			else
			{
				CellInfo cellInfo = new CellInfo
				{
					RowHandle = hitInfo.RowHandle,
					ColumnFieldName = hitInfo.Column.FieldName
				};

				// A plain click inside the current set keeps it, so an editor opened on a selected
				// cell can still apply to all of them.
				if (!_cellInfos.ContainsKey(cellInfo.Key))
				{
					Clear();
				}
			}
		}

		private void _tableView_ShownEditor(object sender, EditorEventArgs e)
		{
			var popupEditor = e.Editor as PopupBaseEdit;
			if (popupEditor != null)
			{
				// Removing before adding keeps the handler attached once when the same editor
				// instance is shown again.
				popupEditor.PopupClosed -= editor_PopupClosed;
				popupEditor.PopupClosed += editor_PopupClosed;
			}
		}

		private void editor_PopupClosed(object sender, ClosePopupEventArgs e)
		{
			if (!IsSelectionEmpty)
			{
				// Only a normal close applies the value; other close modes leave the selection
				// cells unchanged.
				if (e.CloseMode == PopupCloseMode.Normal)
				{
					SetValueToSelection(e.EditValue);
					_tableView.CloseEditor();
				}
			}
		}

		private class CellInfo
		{
			public int RowHandle { get; set; }
			public string ColumnFieldName { get; set; }
			/// <summary>
			/// Example: row handle 3 and field "Group1" give "3_Group1".
			/// </summary>
			public string Key { get { return string.Format("{0}_{1}", RowHandle, ColumnFieldName); } }
		}
	}
}
