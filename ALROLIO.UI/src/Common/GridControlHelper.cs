using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;

namespace ALROLIO.UI.Common
{
	/// <summary>
	/// Grid helpers the screens share: columns built from ColumnDescriptions, filter drop-down
	/// captions, the "check all" column header, double clicks on rows and two-part headers.
	/// </summary>
	public static class GridControlHelper
	{
		private const string BiValueHeaderSeparator = "\n";

		/// <summary>
		/// Replaces the grid's columns with one per description, in order. Each column is named
		/// after its field and entered in columnsMap under that name.
		/// </summary>
		public static void BuildGridColumns(this GridControl grid, IList<ColumnDescription> columns,
			EventHandler<GridCellValidationEventArgs> validate = null,
			IDictionary<string, ColumnDescription> columnsMap = null,
			Action<GridColumn, ColumnDescription> initializeColumn = null)
		{
			grid.Columns.BeginUpdate();
			try
			{
				grid.Columns.Clear();
				foreach (var description in columns)
					AddGridColumn(grid, description, validate, columnsMap, initializeColumn);
			}
			finally
			{
				grid.Columns.EndUpdate();
			}
		}

		/// <summary>
		/// Adds one column built from the description and returns it.
		/// </summary>
		public static GridColumn AddGridColumn(this GridControl grid, ColumnDescription description,
			EventHandler<GridCellValidationEventArgs> validate = null,
			IDictionary<string, ColumnDescription> columnsMap = null,
			Action<GridColumn, ColumnDescription> initializeColumn = null)
		{
			var column = new GridColumn
			{
				Name = ColumnName(description.FieldName),
				FieldName = description.FieldName,
				Header = description.Header,
				Fixed = description.FixedMode == ColumnFixedMode.Left ? FixedStyle.Left
					: description.FixedMode == ColumnFixedMode.Right ? FixedStyle.Right
					: FixedStyle.None
			};
			if (validate != null)
				column.Validate += validate;
			if (columnsMap != null)
				columnsMap[column.Name] = description;
			if (initializeColumn != null)
				initializeColumn(column, description);
			grid.Columns.Add(column);
			return column;
		}

		/// <summary>
		/// A field name made into a valid element name (field names may hold '-' and such).
		/// </summary>
		private static string ColumnName(string fieldName)
		{
			var name = new StringBuilder("col_");
			foreach (var c in fieldName ?? string.Empty)
				name.Append(char.IsLetterOrDigit(c) ? c : '_');
			return name.ToString();
		}

		/// <summary>
		/// Sets the captions of a filter drop-down: an entry whose value is in captions gets that
		/// caption, the first entry (all values) gets allValuesCaption.
		/// </summary>
		public static void ChangePopupFilterCaptions(FilterPopupEventArgs e, string allValuesCaption, params Tuple<string, object>[] captions)
		{
			var items = e.ComboBoxEdit == null ? null : e.ComboBoxEdit.ItemsSource as IEnumerable;
			if (items == null)
				return;
			var first = true;
			foreach (var item in items.OfType<CustomComboBoxItem>())
			{
				var caption = captions.FirstOrDefault(c => Equals(c.Item2, item.EditValue));
				if (caption != null)
					item.DisplayValue = caption.Item1;
				else if (first)
					item.DisplayValue = allValuesCaption;
				first = false;
			}
		}

		/// <summary>
		/// The "check all" box of a column header changed: every row of that column takes its value,
		/// where allowCellChange (row handle, column) allows it.
		/// </summary>
		public static void SetCheckingColumnValue(GridControl grid, EditValueChangedEventArgs e, Func<int, GridColumn, bool> allowCellChange = null)
		{
			var column = FindHeaderColumn(grid, e.OriginalSource as DependencyObject ?? e.Source as DependencyObject);
			var rows = grid.ItemsSource as IEnumerable;
			if (column == null || rows == null)
				return;
			var count = rows.Cast<object>().Count();
			grid.BeginDataUpdate();
			try
			{
				for (int i = 0; i < count; i++)
				{
					var rowHandle = grid.GetRowHandleByListIndex(i);
					if (allowCellChange == null || allowCellChange(rowHandle, column))
						grid.SetCellValue(rowHandle, column, e.NewValue);
				}
			}
			finally
			{
				grid.EndDataUpdate();
			}
		}

		/// <summary>
		/// The column whose header holds the element: the first element up the tree whose
		/// DataContext is the column, its header or its ColumnDescription.
		/// </summary>
		private static GridColumn FindHeaderColumn(GridControl grid, DependencyObject element)
		{
			while (element != null)
			{
				var context = (element as FrameworkElement)?.DataContext ?? (element as FrameworkContentElement)?.DataContext;
				var column = context as GridColumn
					?? grid.Columns.FirstOrDefault(c => context != null && (Equals(c.Header, context)
						|| (context is ColumnDescription && c.FieldName == ((ColumnDescription)context).FieldName)));
				if (column != null)
					return column;
				element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
			}
			return null;
		}

		/// <summary>True when a double click hit a cell of a data row (sender is the table view).</summary>
		public static bool GridEvents_IsDoubleClickOnDataRow(object sender, MouseButtonEventArgs e)
		{
			var view = sender as TableView;
			if (view == null)
				return false;
			return view.CalcHitInfo(e.OriginalSource as DependencyObject).InRowCell;
		}

		public static void SetBestFitAllColumns(GridControl grid)
		{
			var view = grid.View as TableView;
			if (view != null)
				view.BestFitColumns();
		}

		/// <summary>One header text holding two headers (rows' and columns' names).</summary>
		public static string BuildBiValueColumnHeader(string header, string secondaryHeader)
		{
			if (string.IsNullOrEmpty(secondaryHeader))
				return header;
			return header + BiValueHeaderSeparator + secondaryHeader;
		}

		/// <summary>The two headers of a BuildBiValueColumnHeader text; the second is empty when there is one.</summary>
		public static Tuple<string, string> ParseBiValueColumnHeader(string header)
		{
			if (header == null)
				return Tuple.Create(string.Empty, string.Empty);
			var index = header.IndexOf(BiValueHeaderSeparator, StringComparison.Ordinal);
			if (index < 0)
				return Tuple.Create(header, string.Empty);
			return Tuple.Create(header.Substring(0, index), header.Substring(index + BiValueHeaderSeparator.Length));
		}
	}
}
