// Stand-in for DevExpress.Xpf.Grid (and .Native, .Themes): the data grid, its table view, columns,
// the event arguments the project handles and the theme key its XAML uses as a resource key.
// Properties that XAML binds are dependency properties; collections used as property elements
// are created by their owners.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Grid
{
    public enum FixedStyle { None, Left, Right, Near }

    public enum FilterPopupMode { Default, List, CheckedList, Custom }

    public enum MultiSelectMode { None, Row, Cell }

    public enum GridViewNavigationStyle { None, Row, Cell }

    public enum GridMenuType { Column, RowCell, GroupPanel, TotalSummary, GroupSummary }

    /// <summary>Names of the built-in column menu items.</summary>
    public class DefaultColumnMenuItemNamesBase
    {
        public const string FilterEditor = "FilterEditor";
    }

    public class DefaultColumnMenuItemNames : DefaultColumnMenuItemNamesBase
    {
        public const string BestFit = "BestFit";
        public const string BestFitColumns = "BestFitColumns";
    }

    /// <summary>Base of the grid's columns.</summary>
    public class ColumnBase : FrameworkContentElement
    {
        public static readonly DependencyProperty FieldNameProperty =
            DependencyProperty.Register("FieldName", typeof(string), typeof(ColumnBase));

        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(ColumnBase));

        public string FieldName
        {
            get { return (string)GetValue(FieldNameProperty); }
            set { SetValue(FieldNameProperty, value); }
        }

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public DataTemplate HeaderTemplate { get; set; }
        public DataTemplate CellTemplate { get; set; }
        public ControlTemplate DisplayTemplate { get; set; }
        public Style CellStyle { get; set; }
        public BaseEditSettings EditSettings { get; set; }
        public bool ReadOnly { get; set; }
        public bool Visible { get; set; } = true;
        public double Width { get; set; } = double.NaN;
        public bool FixedWidth { get; set; }
        public FixedStyle Fixed { get; set; }
        public DefaultBoolean AllowBestFit { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean AllowColumnFiltering { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean AllowGrouping { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean AllowMoving { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean AllowResizing { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean AllowSorting { get; set; } = DefaultBoolean.Default;
        public FilterPopupMode FilterPopupMode { get; set; }
        public UnboundColumnType UnboundType { get; set; }

        /// <summary>The type of the bound property (object while the column is not bound).</summary>
        public Type FieldType { get; set; } = typeof(object);

        /// <summary>
        /// Never raised in this stub, while DevExpress raises it to validate a cell's new value.
        /// </summary>
        public event EventHandler<GridCellValidationEventArgs> Validate;
    }

    public class GridColumn : ColumnBase, IDataColumnInfo
    {
    }

    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
        int updateDepth;

        /// <summary>
        /// Both methods only count nesting in this stub, and nothing defers or batches the
        /// collection's change notifications, unlike DevExpress, where changes made between
        /// BeginUpdate and EndUpdate are applied together at EndUpdate.
        /// </summary>
        public void BeginUpdate()
        {
            updateDepth++;
        }

        public void EndUpdate()
        {
            updateDepth--;
        }
    }

    /// <summary>One cell: a row handle and a column.</summary>
    public class GridCell
    {
        public GridCell(int rowHandle, GridColumn column)
        {
            RowHandle = rowHandle;
            Column = column;
        }

        public int RowHandle { get; }
        public GridColumn Column { get; }
    }

    /// <summary>The data behind a row of the view.</summary>
    public class RowData : FrameworkContentElement
    {
        public object Row { get; set; }
    }

    /// <summary>The data context of an in-place cell editor.</summary>
    public class EditGridCellData : DependencyObject
    {
        public RowData RowData { get; set; }
        public object Value { get; set; }
    }

    public class GridMenuInfo
    {
        public ColumnBase Column { get; set; }
    }

    public class GridCellMenuInfo : GridMenuInfo
    {
        public RowData Row { get; set; }
    }

    public class TableViewHitInfoBase
    {
        public bool InRowCell { get; set; }
        public int RowHandle { get; set; }
    }

    public class TableViewHitInfo : TableViewHitInfoBase
    {
        public GridColumn Column { get; set; }
    }

    public class CellValueChangedEventArgs : RoutedEventArgs
    {
        public GridColumn Column { get; set; }
        public object Row { get; set; }
        public int RowHandle { get; set; }
        public object Value { get; set; }
    }

    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public GridColumn Column { get; set; }
        public object Row { get; set; }
        public int RowHandle { get; set; }
        public object Value { get; set; }
        public string DisplayText { get; set; }
    }

    public class EditorEventArgs : RoutedEventArgs
    {
        public BaseEdit Editor { get; set; }
        public GridColumn Column { get; set; }
        public int RowHandle { get; set; }
    }

    public class ShowingEditorEventArgs : RoutedEventArgs
    {
        public bool Cancel { get; set; }
        public GridColumn Column { get; set; }
        public object Row { get; set; }
        public int RowHandle { get; set; }
    }

    public class FilterPopupEventArgs : RoutedEventArgs
    {
        public GridColumn Column { get; set; }
        public ComboBoxEdit ComboBoxEdit { get; set; }
    }

    public class GridMenuEventArgs : RoutedEventArgs
    {
        public GridMenuType MenuType { get; set; }
        public GridMenuInfo MenuInfo { get; set; }

        /// <summary>Items and links added to the menu that is about to open.</summary>
        public BarManagerActionCollection Customizations { get; set; } = new BarManagerActionCollection();

        /// <summary>The menu's built-in items.</summary>
        public IList<BarItem> Items { get; set; } = new List<BarItem>();
    }

    public class GridSelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public class RowFilterEventArgs : EventArgs
    {
        public RowFilterEventArgs(int listSourceRowIndex)
        {
            ListSourceRowIndex = listSourceRowIndex;
        }

        public int ListSourceRowIndex { get; }
        public bool Visible { get; set; }
        public bool Handled { get; set; }
    }

    public class GridCellValidationEventArgs : ValidationEventArgs
    {
        public GridCellValidationEventArgs(object value) : base(value)
        {
        }

        public GridColumn Column { get; set; }
        public object Row { get; set; }
        public int RowHandle { get; set; }
    }

    /// <summary>Base of the grid's views.</summary>
    public class DataViewBase : Control
    {
        public static readonly DependencyProperty FocusedRowProperty =
            DependencyProperty.Register("FocusedRow", typeof(object), typeof(DataViewBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public object FocusedRow
        {
            get { return GetValue(FocusedRowProperty); }
            set { SetValue(FocusedRowProperty, value); }
        }

        /// <summary>The grid that shows this view.</summary>
        public GridControl Grid { get; internal set; }

        public BaseEdit ActiveEditor { get; protected set; }
        public GridColumn FocusedColumn { get; set; }
        public int FocusedRowHandle { get; set; } = -1;
        public bool AllowEditing { get; set; } = true;
        public GridViewNavigationStyle NavigationStyle { get; set; } = GridViewNavigationStyle.Cell;

        public event EventHandler<ShowingEditorEventArgs> ShowingEditor;
        public event EventHandler<EditorEventArgs> ShownEditor;
        public event EventHandler<FilterPopupEventArgs> ShowFilterPopup;
        public event EventHandler<GridMenuEventArgs> ShowGridMenu;

        /// <summary>
        /// Empty in this stub, so no in-place editor opens and ShowingEditor and ShownEditor are
        /// never raised, while DevExpress activates the focused cell's editor.
        /// </summary>
        public void ShowEditor()
        {
        }

        /// <summary>
        /// Only drops the reference here, so the edited value is not posted to the row, unlike
        /// DevExpress, where CloseEditor saves the editor's value before closing it.
        /// </summary>
        public void CloseEditor()
        {
            ActiveEditor = null;
        }

        /// <summary>
        /// Empty in this stub, while DevExpress validates pending edits and posts them to the data
        /// source.
        /// </summary>
        public void CommitEditing()
        {
        }
    }

    public class GridViewBase : DataViewBase
    {
        public bool ShowGroupPanel { get; set; } = true;
        public Style RowStyle { get; set; }
        public Style CellStyle { get; set; }

        /// <summary>The columns of the grid that shows this view.</summary>
        public GridColumnCollection Columns
        {
            get { return Grid == null ? new GridColumnCollection() : Grid.Columns; }
        }

        public event EventHandler<CellValueChangedEventArgs> CellValueChanging;
        public event EventHandler<CellValueChangedEventArgs> CellValueChanged;
        public event EventHandler<GridSelectionChangedEventArgs> SelectionChanged;
    }

    public class TableView : GridViewBase
    {
        readonly List<GridCell> selectedCells = new List<GridCell>();

        public bool AutoWidth { get; set; }

        public TableViewHitInfo CalcHitInfo(DependencyObject d)
        {
            // Hit testing needs the grid's visual tree, which is not built here.
            return new TableViewHitInfo { RowHandle = -1 };
        }

        /// <summary>
        /// Both best-fit methods are empty in this stub, so column widths stay as set, while
        /// DevExpress sizes columns to fit their content.
        /// </summary>
        public void BestFitColumn(GridColumn column)
        {
        }

        public void BestFitColumns()
        {
        }

        public void SelectCell(int rowHandle, GridColumn column)
        {
            selectedCells.Add(new GridCell(rowHandle, column));
        }

        public void SelectCells(int startRowHandle, GridColumn startColumn, int endRowHandle, GridColumn endColumn)
        {
            var columns = Columns.ToList();
            int first = columns.IndexOf(startColumn), last = columns.IndexOf(endColumn);
            for (int row = Math.Min(startRowHandle, endRowHandle); row <= Math.Max(startRowHandle, endRowHandle); row++)
                for (int c = Math.Min(first, last); c <= Math.Max(first, last); c++)
                    if (c >= 0)
                        selectedCells.Add(new GridCell(row, columns[c]));
        }

        internal void ClearSelectedCells()
        {
            selectedCells.Clear();
        }

        public IList<GridCell> GetSelectedCells()
        {
            return selectedCells.ToList();
        }
    }

    /// <summary>Base of the data grids.</summary>
    public class DataControlBase : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(object), typeof(DataControlBase));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(DataControlBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register("SelectedItems", typeof(System.Collections.IList), typeof(DataControlBase));

        public static readonly DependencyProperty CurrentItemProperty =
            DependencyProperty.Register("CurrentItem", typeof(object), typeof(DataControlBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// The rows. Typed dynamic because the project both assigns plain objects to it and
        /// enumerates it directly.
        /// </summary>
        public dynamic ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, (object)value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public System.Collections.IList SelectedItems
        {
            get { return (System.Collections.IList)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        public object CurrentItem
        {
            get { return GetValue(CurrentItemProperty); }
            set { SetValue(CurrentItemProperty, value); }
        }
    }

    /// <summary>The data grid. Row handles here are the indexes of the rows in ItemsSource.</summary>
    public class GridControl : DataControlBase
    {
        DataViewBase view;
        readonly List<int> selectedRowHandles = new List<int>();

        public GridControl()
        {
            Columns = new GridColumnCollection();
        }

        public GridColumnCollection Columns { get; set; }

        public DataViewBase View
        {
            get { return view; }
            set
            {
                view = value;
                if (view != null)
                    view.Grid = this;
            }
        }

        public GridColumn CurrentColumn { get; set; }
        public MultiSelectMode SelectionMode { get; set; }
        public CriteriaOperator FilterCriteria { get; set; }
        public DataController DataController { get; } = new DataController();

        /// <summary>
        /// This stub never raises these three events, unlike DevExpress, which raises them while
        /// formatting cell text, filtering rows and changing the selection.
        /// </summary>
        public event EventHandler<CustomColumnDisplayTextEventArgs> CustomColumnDisplayText;
        public event EventHandler<RowFilterEventArgs> CustomRowFilter;
        public event EventHandler<GridSelectionChangedEventArgs> SelectionChanged;

        IList Rows
        {
            get
            {
                object source = ItemsSource;
                return source as IList ?? (source as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
            }
        }

        int dataUpdateDepth;

        /// <summary>
        /// Only a nesting count in this stub, while DevExpress suspends data processing until the
        /// matching EndDataUpdate and then updates the grid once.
        /// </summary>
        public void BeginDataUpdate()
        {
            dataUpdateDepth++;
        }

        public void EndDataUpdate()
        {
            dataUpdateDepth--;
        }

        /// <summary>
        /// RefreshData and RefreshRow do nothing in this stub, while DevExpress reloads the data
        /// and redraws the rows.
        /// </summary>
        public void RefreshData()
        {
        }

        public void RefreshRow(int rowHandle)
        {
        }

        public object GetRow(int rowHandle)
        {
            var rows = Rows;
            return rowHandle >= 0 && rowHandle < rows.Count ? rows[rowHandle] : null;
        }

        public object GetRowByListIndex(int listSourceRowIndex)
        {
            return GetRow(listSourceRowIndex);
        }

        public int GetRowHandleByListIndex(int listIndex)
        {
            return listIndex >= 0 && listIndex < Rows.Count ? listIndex : int.MinValue;
        }

        /// <summary>
        /// Nothing in this stub adds to the list, so this always returns an empty array, while
        /// DevExpress returns the handles of the selected rows.
        /// </summary>
        public int[] GetSelectedRowHandles()
        {
            return selectedRowHandles.ToArray();
        }

        public void UnselectAll()
        {
            selectedRowHandles.Clear();
            (View as TableView)?.ClearSelectedCells();
        }

        public object GetCellValue(int rowHandle, GridColumn column)
        {
            return GetCellValue(rowHandle, column.FieldName);
        }

        public object GetCellValue(int rowHandle, string fieldName)
        {
            var row = GetRow(rowHandle);
            var property = FindProperty(row, fieldName);
            return property == null ? null : property.GetValue(row);
        }

        public void SetCellValue(int rowHandle, GridColumn column, object value)
        {
            SetCellValue(rowHandle, column.FieldName, value);
        }

        public void SetCellValue(int rowHandle, string fieldName, object value)
        {
            var row = GetRow(rowHandle);
            var property = FindProperty(row, fieldName);
            if (property != null)
                property.SetValue(row, value);
        }

        /// <summary>
        /// Always null in this stub, while DevExpress returns the filter condition applied to that
        /// column.
        /// </summary>
        public CriteriaOperator GetColumnFilterCriteria(string fieldName)
        {
            return null;
        }

        PropertyDescriptor FindProperty(object row, string fieldName)
        {
            if (row == null || fieldName == null)
                return null;
            object source = ItemsSource;
            var typedList = source as ITypedList;
            var properties = typedList != null ? typedList.GetItemProperties(null) : TypeDescriptor.GetProperties(row);
            return properties.Find(fieldName, false);
        }
    }
}

namespace DevExpress.Xpf.Grid.Native
{
    /// <summary>An entry of a column's filter drop-down.</summary>
    public class CustomComboBoxItem
    {
        public object DisplayValue { get; set; }
        public object EditValue { get; set; }

        public override string ToString()
        {
            return DisplayValue == null ? string.Empty : DisplayValue.ToString();
        }
    }
}

namespace DevExpress.Xpf.Grid
{
    /// <summary>Presents a cell's content (used as a style's TargetType).</summary>
    public class CellContentPresenter : ContentControl
    {
    }

    /// <summary>A light cell editor (used as a style's TargetType).</summary>
    public class LightweightCellEditor : ContentControl
    {
    }
}

namespace DevExpress.Xpf.Grid.Themes
{
    public enum GridRowThemeKeys { LightweightCellStyle, CellStyle, RowStyle }

    /// <summary>
    /// A resource key for the grid's row styles, written in XAML as
    /// {dxgt:GridRowThemeKey ResourceKey=LightweightCellStyle}.
    /// </summary>
    public class GridRowThemeKey : ResourceKey
    {
        public GridRowThemeKeys ResourceKey { get; set; }

        public override System.Reflection.Assembly Assembly
        {
            get { return typeof(GridRowThemeKey).Assembly; }
        }

        public override bool Equals(object obj)
        {
            var other = obj as GridRowThemeKey;
            return other != null && other.ResourceKey == ResourceKey;
        }

        public override int GetHashCode()
        {
            return ResourceKey.GetHashCode();
        }

        public override string ToString()
        {
            return "GridRowThemeKey." + ResourceKey;
        }
    }
}
