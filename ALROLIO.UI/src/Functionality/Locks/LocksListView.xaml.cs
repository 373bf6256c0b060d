/*
 * Code-behind for a DevExpress grid of locks, driven by the LocksListViewModel taken from
 * DataContext. The constructor records every column whose IsEnabled is false right after
 * InitializeComponent. Later, whenever the selection or a cell value changes, those columns are
 * made editable or not according to Model.IsSelectedLockEditable. On load the view notifies the
 * model and restricts column change to five named columns. Bind swaps the items source inside a
 * data-update bracket, empty timer cells show a fixed null string, and double-clicking a data row
 * runs the manual configuration command.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common;

namespace ALROLIO.UI.Functionality.Locks
{
	/// <summary>
	/// Interaction logic for LocksListView.xaml
	/// </summary>
	public partial class LocksListView : FunctionalityView
	{
		/// <summary>
		/// Filled once in the constructor and never changed afterwards; its columns' read-only and
		/// enabled state is then driven only by the model.
		/// </summary>
		private readonly List<GridColumn> _runTimeStateColumns = new List<GridColumn>();

		internal GridRowSelector GridRowSelector;

		public LocksListView()
		{
			this.InitializeComponent();

			foreach (GridColumn c in _locksGrid.Columns)
			{
				// The dependency property value is converted to bool, so a column counts as
				// runtime-state when IsEnabled reads false at construction time.
				if (!Convert.ToBoolean(c.GetValue(IsEnabledProperty)))
				{
					_runTimeStateColumns.Add(c);
				}
			}

			GridRowSelector = new GridRowSelector(_locksGrid);

			CustomLocalizer localizer = new CustomLocalizer();

			// Sets the active editor localizer for all editors, not just this view;
			// CustomLocalizer adds nothing to the base class.
			DevExpress.Xpf.Editors.EditorLocalizer.Active = localizer;
		}

		private void removeAutomationClients()
		{
			AutomationFixer.RemoveAutomationClients(this.Dispatcher);
		}
		/// <summary>
		/// Throws InvalidOperationException whenever DataContext is not a LocksListViewModel, so
		/// every handler that uses Model needs the context set first.
		/// </summary>
		protected LocksListViewModel Model
		{
			get
			{
				LocksListViewModel model = DataContext as LocksListViewModel;
				if (model == null)
				{
					throw new InvalidOperationException();
				}
				return model;
			}
		}

		private void FunctionalityView_Loaded(object sender, RoutedEventArgs e)
		{
			Model.OnViewReady();

			// The grid gets a predicate that accepts only the five columns matched by
			// canCheckColumn.
			_locksGrid.AllowColumnChange = new Predicate<GridColumn>((c) => canCheckColumn(c));
			_locksGrid.ChangeClickedColumnOnly = true;
		}

		internal void SelectedItemChanged()
		{
			updateRuntimeStatesForColumns();
			removeAutomationClients();
		}

		private void updateRuntimeStatesForColumns()
		{
			for (int i = 0; i < _runTimeStateColumns.Count; i++)
			{
				// ReadOnly and IsEnabled both follow the same flag, which is read again through
				// Model for each column.
				_runTimeStateColumns[i].ReadOnly = !Model.IsSelectedLockEditable;
				_runTimeStateColumns[i].SetValue(IsEnabledProperty, Model.IsSelectedLockEditable);
			}
		}

		internal void BeginUpdate()
		{
			_locksGrid.BeginDataUpdate();
		}

		internal void EndUpdate()
		{
			_locksGrid.EndDataUpdate();
		}

		internal void Refresh()
		{
			_locksGrid.RefreshData();
			_locksGrid.UpdateLayout();
		}

		internal void Bind(object dataSource)
		{
			// The finally block pairs EndUpdate with BeginUpdate even if assigning ItemsSource
			// throws, so the grid never stays in data-update mode.
			BeginUpdate();

			try
			{
				_locksGrid.ItemsSource = dataSource;
				_locksGrid.UpdateLayout();
			}
			finally
			{
				EndUpdate();
			}
		}

		/// <summary>
		/// Locks the grid custom column display text.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="CustomColumnDisplayTextEventArgs"/> instance containing the event data.</param>
		private void locksGrid_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
		{
			if (e.Row is LockViewModel)
			{
				LockViewModel rowModel = (e.Row as LockViewModel);

				// For either timer column, the text is replaced only when both the row property
				// and the cell value are null. The return then skips the other check.
				if (e.Column.FieldName == EntityAttributes.Lock_PermanentTimer)
				{
					if (rowModel.PermanentTimer == null && e.Value == null)
					{
						e.DisplayText = LocksViewStrings.NullAttributeString;
					}
					return;
				}

				if (e.Column.FieldName == EntityAttributes.Lock_OffsetTimer)
				{
					if (rowModel.OffsetTimer == null && e.Value == null)
					{
						e.DisplayText = LocksViewStrings.NullAttributeString;
					}
					return;
				}
			}
		}

		private void TableView_CellValueChanging(object sender, CellValueChangedEventArgs e)
		{
		}

		private void TableView_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			updateRuntimeStatesForColumns();

			removeAutomationClients();
		}

		private void TableView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// The command runs with a null parameter only for a double-click on a data row and
			// only when CanExecute allows it.
			if (GridControlHelper.GridEvents_IsDoubleClickOnDataRow(sender, e))
			{
				var command = Model.ManualConfigurationCommand;

				if (command.CanExecute(null))
				{
					command.Execute(null);
				}
			}
		}

		private void chbCheckingHeader_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
		{
			GridControlHelper.SetCheckingColumnValue(_locksGrid, e, null);
		}

		private void _locksGridView_ShowingEditor(object sender, ShowingEditorEventArgs e)
		{
			// Cancel is true for exactly the five columns canCheckColumn accepts, so those never
			// open an in-cell editor, while every other column may.
			e.Cancel = canCheckColumn(e.Column);
		}

		private bool canCheckColumn(GridColumn col)
		{
			// Compares against the named column fields, so no other column returns true.
			return object.Equals(col, _timeAdjustmentColumn) || object.Equals(col, _calendarAdjustmentColumn) || object.Equals(col, _blockCodeChangesEnabledColumn)
				|| object.Equals(col, _useCurrentPcDateColumn) || object.Equals(col, _useDaylightSavingTimeColumn);
		}

		private class CustomLocalizer : DevExpress.Xpf.Editors.EditorLocalizer
		{
			public CustomLocalizer()
			{
			}
		}
	}
}
