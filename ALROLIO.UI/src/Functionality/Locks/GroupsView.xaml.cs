/*
 * Code-behind for a grid of groups whose columns are built from column descriptions supplied by
 * the GroupsViewModel found in the view's DataContext. Bind swaps in a new ITypedBindingList,
 * rebuilds the columns through GridControlHelper and subscribes to the list's PropertyAdded and
 * PropertyRemoved events, so columns appear and disappear as the data source gains or loses
 * properties. The _columns map filled during binding lets filter popups and GetSelectedColumn turn
 * a grid column back into its ColumnDescription. Cell edits are validated by the Group row itself,
 * and in-cell editors open only on the group and lock name columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using ALROLIO.Dal.Entities;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common;

namespace ALROLIO.UI.Functionality.Locks
{
    /// <summary>
    /// Interaction logic for GroupsView.xaml
    /// </summary>
    public partial class GroupsView
    {
        /// <summary>
        /// Wraps _groupsGrid, so it is created in the constructor only after InitializeComponent
        /// has created the grid.
        /// </summary>
        internal GridRowSelector GridRowSelector;

        #region Constructor
        public GroupsView()
        {
            this.InitializeComponent();
            this.GridRowSelector = new GridRowSelector(_groupsGrid);
            // EditorLocalizer.Active is static, so each new view replaces the localizer used by
            // every DevExpress editor in the process.
            EditorLocalizer.Active = new CustomLocalizer();//Локализатор
        }
        #endregion

        #region Properties
        
        /// <summary>
        /// Throws InvalidOperationException when DataContext is null or not a GroupsViewModel, so
        /// handlers that use it must run only after the model is attached.
        /// </summary>
        protected GroupsViewModel Model
        {
            get
            {
                var model = this.DataContext as GroupsViewModel;
                if (model == null)
                {
                    throw new InvalidOperationException();
                }
                return model;
            }
        }

        #endregion //Properties
        
        private void FunctionalityView_Loaded(object sender, RoutedEventArgs e)
        {
            Model.OnViewReady();
        }

        #region Db-bind

        /// <summary>
        /// Commits any open cell edit first so its value is not lost when the grid starts a batched
        /// data update; each call must be matched by EndUpdate.
        /// </summary>
        internal void BeginUpdate()
        {
            _groupsGrid.View.CommitEditing();
            _groupsGrid.BeginDataUpdate();
        }

        /// <summary>
        /// Ends the batch started by BeginUpdate and focuses the first column if one exists; with
        /// no columns the current column is left as it is.
        /// </summary>
        internal void EndUpdate()
        {
            _groupsGrid.EndDataUpdate();

            if (_groupsGrid.Columns.Count > 0)
            {
                _groupsGrid.CurrentColumn = _groupsGrid.Columns[0];
            }
        }

        /// <summary>
        /// ColumnDescription for each grid column, filled by GridControlHelper in Bind and
        /// AddGridColumn and looked up by GridColumn.Name.
        /// </summary>
        private readonly Dictionary<string, ColumnDescription> _columns = new Dictionary<string, ColumnDescription>();

        internal void Bind(ITypedBindingList dataSource, IList<ColumnDescription> columns)
        {
            this.BeginUpdate();
            try
            {
                // Detach from the previous list before replacing it, otherwise its property events
                // would keep adding and removing columns in this grid.
                if (_groupsGrid.ItemsSource != null)
                {
                    (_groupsGrid.ItemsSource as ITypedBindingList).PropertyAdded -= dataSource_PropertyAdded;
                    (_groupsGrid.ItemsSource as ITypedBindingList).PropertyRemoved -= dataSource_PropertyRemoved;
                    _groupsGrid.ItemsSource = null;
                }

                // Cleared before the rebuild so descriptions from the previous binding can no
                // longer be found by name.
                _columns.Clear();

                GridControlHelper.BuildGridColumns(
                    _groupsGrid,
                    columns,
                    column_Validate,
                    _columns,
                    columnInitialization
                    );

                _groupsGrid.ItemsSource = dataSource;

                // Subscribed after ItemsSource is set, so later property changes on this list add
                // or remove columns.
                dataSource.PropertyAdded += dataSource_PropertyAdded;
                dataSource.PropertyRemoved += dataSource_PropertyRemoved;

                _groupsGrid.AllowColumnChange = c => canCheckColumn(c);
            }
            finally
            {
                // In finally so the data update begun above is closed even if building the columns
                // throws.
                EndUpdate();            
            }
        }

        /// <summary>
        /// Used for columns created in Bind; the header is the description object itself, not a
        /// string.
        /// </summary>
        private void columnInitialization(GridColumn column, ColumnDescription description)
        {
            column.Header = description;
        }

        private void dataSource_PropertyRemoved(System.ComponentModel.PropertyDescriptor obj)
        {
            ColumnDescription column = this.Model.GetColumnDescriptionByProperty(obj);
            if (column == null) return;

            _groupsGrid.Columns.BeginUpdate();
            try
            {
                // Matched by FieldName with String.Compare, which is case-sensitive.
                GridColumn gridColumn = _groupsGrid.Columns
                    .FirstOrDefault(c => String.Compare(c.FieldName, column.FieldName) == 0);
                if (gridColumn != null)
                {
                    int index = _groupsGrid.Columns.IndexOf(gridColumn);
                    _groupsGrid.Columns.Remove(gridColumn);
                    // When the removed column was last, index equals the new count, so step back
                    // one: with columns 0 to 3, removing 3 leaves a count of 3 and selects column
                    // 2; removing 1 keeps index 1, which is now the former column 2.
                    index = (index == _groupsGrid.Columns.Count) ? index - 1 : index;
                    _groupsGrid.CurrentColumn = _groupsGrid.Columns[index];
                }
            }
            finally
            {
                _groupsGrid.Columns.EndUpdate();
            }
        }

        private void dataSource_PropertyAdded(System.ComponentModel.PropertyDescriptor obj)
        {
            ColumnDescription column = this.Model.GetColumnDescriptionByProperty(obj);
            if (column == null) return;
            
            // The new column becomes current; unlike Bind, columns added here go through
            // newColumnCustomization, which makes them unbound Boolean columns.
            _groupsGrid.CurrentColumn = GridControlHelper.AddGridColumn(_groupsGrid, column,
                column_Validate,
                _columns,
                newColumnCustomization);

        }

        private void newColumnCustomization(GridColumn column, ColumnDescription description)
        {
            column.UnboundType = DevExpress.Data.UnboundColumnType.Boolean;
        }

        #endregion Db-bind

        #region Manipulation

        /// <summary>
        /// Does nothing on an empty grid.
        /// </summary>
        internal void SelectLastColumn()
        {
            if (_groupsGrid.Columns.Count > 0)
            {
                _groupsGrid.CurrentColumn = _groupsGrid.Columns.Last();
            }
        }

        /// <summary>
        /// Rows that are not Group are not validated; a non-empty message from Group.Validate marks
        /// the cell invalid.
        /// </summary>
        private void column_Validate(object sender, GridCellValidationEventArgs e)
        {
            Group group = e.Row as Group;
            if (group != null)
            {
                string error = group.Validate(e.Column.FieldName, e.Value);

                if (!string.IsNullOrEmpty(error))
                {
                    e.SetError(error);
                }
            }
        }

        private void TableView_ShowFilterPopup(object sender, FilterPopupEventArgs e)
        {
            ColumnDescription column = null;
            // Columns without a description or without a FilterMenuTemplate keep the grid's
            // default popup captions.
            if (!this._columns.TryGetValue(e.Column.Name, out column)) return;

            if (column.FilterMenuTemplate == null) return;

            GridControlHelper.ChangePopupFilterCaptions(e, column.FilterMenuTemplate.AllValuesCaption,
                column.FilterMenuTemplate.Captions);
        }

        /// <summary>
        /// Returns null when no column is current or the current column's Name has no description.
        /// </summary>
        public ColumnDescription GetSelectedColumn()
        {
            var column = _groupsGrid.CurrentColumn;
            if (column == null) return null;

            ColumnDescription result = null;
            if (this._columns.TryGetValue(column.Name, out result))
            {
                return result;
            }

            return null;
        }

        #endregion

        #region Group columns

        private void colHeader_HeaderCheckedChanged(object sender, EditValueChangedEventArgs e)
        {
            GridControlHelper.SetCheckingColumnValue(_groupsGrid, e);
        }

        private void _groupsGridView_ShowingEditor(object sender, DevExpress.Xpf.Grid.ShowingEditorEventArgs e)
        {
            // Cancels the editor for every column that canCheckColumn accepts, so editors open
            // only on the Group_Name and Lock_LockName columns.
            e.Cancel = canCheckColumn(e.Column);
        }

        /// <summary>
        /// True for every column except the group and lock name columns; Bind also hands it to
        /// AllowColumnChange.
        /// </summary>
        private bool canCheckColumn(GridColumn col)
        {
            return col.FieldName != EntityAttributes.Group_Name && col.FieldName != EntityAttributes.Lock_LockName;
        }

        #endregion Group columns

        /// <summary>
        /// Adds nothing to EditorLocalizer; it exists only to be installed as the active localizer.
        /// </summary>
        private class CustomLocalizer : EditorLocalizer
        {
            public CustomLocalizer()
            {
            }
        }
    }
}
