using System;
using Microsoft.Win32;
using ALROLIO.Common;
using ALROLIO.Common.ExceptionHandling;
using Msg = ALROLIO.Localization.LocalizationFiles.Common.UiCommon;

namespace ALROLIO.UI.Common
{
	/// <summary>
	/// "CSV print" of the screens: asks for the file, lets the printer write it, and builds the
	/// cells of a rows-by-columns table.
	/// </summary>
	public static class CsvPrintHelper
	{
		private const string CheckedValue = "X";
		private const string SplitHeaderSeparator = " / ";

		/// <summary>
		/// Asks where to save (fileName proposed); print writes the chosen file. Success shows
		/// successMessage, a failure is shown to the user.
		/// </summary>
		public static void ExecuteFileDialog(string fileName, string successMessage, IUINotificationsService notificationsService, Action<string> print)
		{
			var dlg = new SaveFileDialog
			{
				FileName = fileName,
				DefaultExt = ".csv",
				Filter = Msg.CsvExportFilter
			};
			if (dlg.ShowDialog() != true)
				return;
			try
			{
				using (CursorOverrider.Wait())
				{
					print(dlg.FileName);
				}
				notificationsService.ShowInformation(successMessage);
			}
			catch (Exception ex)
			{
				ex.HandleUiNotify();
			}
		}

		/// <summary>A tick as a cell: "X" when set, empty otherwise.</summary>
		public static string FormatCheckedValue(bool? value)
		{
			return value == true ? CheckedValue : string.Empty;
		}

		/// <summary>The corner cell of a table: the rows' name, then the columns' name.</summary>
		public static string MakeSplitHeader(string rowsHeader, string columnsHeader)
		{
			return rowsHeader + SplitHeaderSeparator + columnsHeader;
		}

		/// <summary>
		/// A table of getRowCount() + 1 rows and getColCount() + 1 columns: headerRow in the corner,
		/// the column headers in the first row, the row headers in the first column and
		/// getCell(row, col) in the rest.
		/// </summary>
		public static string[,] MakeCsvData(string headerRow, Func<int> getRowCount, Func<int> getColCount,
			Func<int, string> getRowHeader, Func<int, string> getColHeader, Func<int, int, string> getCell)
		{
			int rows = getRowCount();
			int cols = getColCount();
			var cells = new string[rows + 1, cols + 1];
			cells[0, 0] = headerRow;
			for (int col = 0; col < cols; col++)
				cells[0, col + 1] = getColHeader(col);
			for (int row = 0; row < rows; row++)
			{
				cells[row + 1, 0] = getRowHeader(row);
				for (int col = 0; col < cols; col++)
					cells[row + 1, col + 1] = getCell(row, col);
			}
			return cells;
		}

		/// <summary>The same table with a tick ("X") where isSelected(row, col).</summary>
		public static string[,] MakeCsvData(string headerRow, Func<int> getRowsCount, Func<int> getColumnsCount,
			Func<int, string> getRowHeader, Func<int, string> getColumnHeader, Func<int, int, bool> isSelected)
		{
			return MakeCsvData(headerRow, getRowsCount, getColumnsCount, getRowHeader, getColumnHeader,
				(Func<int, int, string>)((row, col) => FormatCheckedValue(isSelected(row, col))));
		}
	}
}
