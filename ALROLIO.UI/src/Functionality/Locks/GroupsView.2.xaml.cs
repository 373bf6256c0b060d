/*
 * Code-behind for the DevExpress grid of groups, driven by a GroupsViewModel taken from
 * DataContext. Bind rebuilds the columns from column descriptions and attaches the grid to a typed
 * binding list. Property-added and property-removed events from that list then add or remove
 * single columns while the view is live. The _columns map from column name to description is
 * shared by column building, the filter popup and GetSelectedColumn. BeginUpdate and EndUpdate
 * bracket bulk changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ALROLIO.UI.Common;
using DevExpress.Xpf.Grid;
using ALROLIO.UI.Common.Localization;
using ALROLIO.Dal.Entities;
using DevExpress.Xpf.Editors;
using ALROLIO.Dal;

namespace ALROLIO.UI.Functionality.Locks
{
    /// <summary>
    /// Interaction logic for GroupsView.xaml
    /// </summary>
    public partial class GroupsView : FunctionalityView
    {
        /// <summary>
        /// Built around _groupsGrid once InitializeComponent has created it.
        /// </summary>
        internal GridRowSelector GridRowSelector;

        /// <summary>
        /// Keyed by grid column Name. It is cleared on each Bind and handed to GridControlHelper
        /// when columns are built or added.
        /// </summary>
        readonly Dictionary<string, ColumnDescription> _columns = new Dictionary<string, ColumnDescription>();

        public GroupsView()
        {
            InitializeComponent();

            GridRowSelector = new GridRowSelector(_groupsGrid);
        }

        protected GroupsViewModel Model
        {
            // Throws InvalidOperationException when DataContext is null or is not a
            // GroupsViewModel.
            get { return DataContext as GroupsViewModel ?? throw new InvalidOperationException(); }
        }

        
        private void FunctionalityView_Loaded(object sender, RoutedEventArgs e)
        {
            Model.OnViewReady();
        }


        internal void BeginUpdate()
        {
            // Any pending cell edit is committed before the data update starts, so the edit is not
            // left open while the grid's source changes.
            _groupsGrid.View.CommitEditing();
            _groupsGrid.BeginDataUpdate();
        }

        internal void EndUpdate()
        {
            _groupsGrid.EndDataUpdate();

            // The check keeps an empty column set from being indexed.
            if (_groupsGrid.Columns.Count > 0)
            {
                _groupsGrid.View.FocusedColumn = _groupsGrid.Columns[0];
            }
        }
        

        internal void Bind(ITypedBindingList dataSource, IList<ColumnDescription> columns)
        {
            BeginUpdate();

            try
            {
                // Handlers are detached from the previous list first, so its later property
                // changes cannot alter columns built for the new source.
                if (_groupsGrid.ItemsSource != null)
                {
                    (_groupsGrid.ItemsSource as ITypedBindingList).PropertyAdded -= dataSource_PropertyAdded;
                    (_groupsGrid.ItemsSource as ITypedBindingList).PropertyRemoved -= dataSource_PropertyRemoved;
                    _groupsGrid.ItemsSource = null;
                }

                // Cleared before BuildGridColumns receives it, so names left from an earlier
                // binding cannot point at stale descriptions.
                _columns.Clear();

                GridControlHelper.BuildGridColumns(_groupsGrid, columns, column_Validate, _columns, columnInitialization);

                _groupsGrid.ItemsSource = dataSource;

                dataSource.PropertyAdded += dataSource_PropertyAdded;
                dataSource.PropertyRemoved += dataSource_PropertyRemoved;

                GridControlHelper.SetBestFitAllColumns(_groupsGrid);

                // AllowColumnChange uses the same test as the editor guard. It is true for every
                // column except the group-name and lock-name columns.
                _groupsGrid.AllowColumnChange = c => canCheckColumn(c);
            }
            finally
            {
                EndUpdate();
            }
        }


        private void columnInitialization(GridColumn column, ColumnDescription description)
        {
            // The header holds the ColumnDescription object itself, not a text caption.
            column.Header = description;
        }


        private void dataSource_PropertyRemoved(PropertyDescriptor obj)
        {
            var pd = Model.GetColumnDescriptionByProperty(obj);

            // Ignores properties the model has no column description for.
            if (pd == default)
            {
                return;
            }

            _groupsGrid.Columns.BeginUpdate();

            try
            {
                // The field names are compared case-sensitively.
                var gridColumn = _groupsGrid.Columns.FirstOrDefault(c => string.Compare(c.FieldName, pd.FieldName, false) == 0);

                if (gridColumn != default)
                {
                    var i = _groupsGrid.Columns.IndexOf(gridColumn);
                    _groupsGrid.Columns.Remove(gridColumn);

                    // When the removed column was the last one, focus moves to the new last
                    // column. For example, removing index 3 of 4 columns leaves 3 columns, so i
                    // becomes 2.
                    i = i == _groupsGrid.Columns.Count ? i - 1 : i;
                    _groupsGrid.View.FocusedColumn = _groupsGrid.Columns[i];
                }
            }
            finally
            {
                _groupsGrid.Columns.EndUpdate();
            }
        }


        private void dataSource_PropertyAdded(PropertyDescriptor obj)
        {
            var pd = Model.GetColumnDescriptionByProperty(obj);

            if (pd == default)
            {
                return;
            }

            // The column that was just added gets the focus.
            _groupsGrid.View.FocusedColumn = GridControlHelper.AddGridColumn(_groupsGrid, pd, column_Validate, _columns, newColumnCustomization);
        }

        private void newColumnCustomization(GridColumn column, ColumnDescription description)
        {
            // Columns added at runtime are unbound Boolean columns.
            column.UnboundType = DevExpress.Data.UnboundColumnType.Boolean;
        }


        internal void SelectLastColumn()
        {
            if (_groupsGrid.Columns.Count > 0)
            {
                _groupsGrid.View.FocusedColumn = _groupsGrid.Columns.Last();
            }
        }
        
        private void column_Validate(object sender, GridCellValidationEventArgs e)
        {
            // Rows that are not Group are not validated. Any non-empty message from Group.Validate
            // becomes the cell error.
            if (e.Row is Group row)
            {
                var result = row.Validate(e.Column.FieldName, e.Value);

                if (!string.IsNullOrEmpty(result))
                {
                    e.SetError(result);
                }
            }
        }

        private void TableView_ShowFilterPopup(object sender, FilterPopupEventArgs e)
        {
            ColumnDescription cd = default;

            // Columns without a description or a FilterMenuTemplate keep the grid's default filter
            // captions.
            if (!_columns.TryGetValue(e.Column.Name, out cd))
            {
                return;
            }

            if (cd.FilterMenuTemplate == default)
            {
                return;
            }

            GridControlHelper.ChangePopupFilterCaptions(e, cd.FilterMenuTemplate.AllValuesCaption, cd.FilterMenuTemplate.Captions);
        }


        /// <summary>
        /// Returns null when no column is focused or when the focused column has no entry in
        /// _columns.
        /// </summary>
        public ColumnDescription GetSelectedColumn()
        {
            var column = _groupsGrid.View.FocusedColumn;

            if (column == default)
            {
                return null;
            }

            ColumnDescription cd = default;

            if (_columns.TryGetValue(column.Name, out cd))
            {
                return cd;
            }

            return null;
        }

        private void colHeader_HeaderCheckedChanged(object sender, EditValueChangedEventArgs e)
        {
            GridControlHelper.SetCheckingColumnValue(_groupsGrid, e, null);
        }

        private void _groupsGridView_ShowingEditor(object sender, DevExpress.Xpf.Grid.ShowingEditorEventArgs e)
        {
            // Cancels the editor for every column except the group-name and lock-name columns.
            e.Cancel = canCheckColumn(e.Column);
        }

        private bool canCheckColumn(GridColumn col)
        {
            return (col.FieldName != EntityAttributes.Group_Name) && (col.FieldName != EntityAttributes.Lock_LockName);
        }
    }
}
