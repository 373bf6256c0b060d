using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace ALROLIO.Common.Formats
{
    /// <summary>
    /// Builds a table cell by cell (rows and columns from 1) and saves it as a ';'-separated file.
    /// </summary>
    public class CsvFileWriter
    {
        public const char Separator = ';';

        private readonly Dictionary<int, Dictionary<int, string>> _rows = new Dictionary<int, Dictionary<int, string>>();

        /// <summary>
        /// Highest column number written so far.
        /// </summary>
        public int Cols { get; private set; }

        /// <summary>
        /// Highest row number written so far.
        /// </summary>
        public int Rows { get; private set; }

        public void SetCellValue(int row, int col, object value)
        {
            if (row < 1 || col < 1)
                throw new ArgumentOutOfRangeException(row < 1 ? "row" : "col");
            Dictionary<int, string> cells;
            if (!_rows.TryGetValue(row, out cells))
                _rows[row] = cells = new Dictionary<int, string>();
            cells[col] = Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
            Rows = Math.Max(Rows, row);
            Cols = Math.Max(Cols, col);
        }

        /// <summary>
        /// Writes the values into consecutive cells of the row, starting at col.
        /// </summary>
        public void SetCellValue(int row, int col, object[] values)
        {
            for (var i = 0; i < values.Length; i++)
                SetCellValue(row, col + i, values[i]);
        }

        public void Save(string fileName)
        {
            var text = new StringBuilder();
            for (var row = 1; row <= Rows; row++)
            {
                Dictionary<int, string> cells;
                _rows.TryGetValue(row, out cells);
                var values = Enumerable.Range(1, Cols).Select(col =>
                {
                    string value;
                    return cells != null && cells.TryGetValue(col, out value) ? value : string.Empty;
                });
                text.Append(string.Join(Separator.ToString(), values.Select(Escape))).Append("\r\n");
            }
            File.WriteAllText(fileName, text.ToString(), Encoding.UTF8);
        }

        /// <summary>
        /// Saves a whole table (first index the row) at once.
        /// </summary>
        public static void SetFileCells(string fileName, string[,] cells)
        {
            var writer = new CsvFileWriter();
            for (var row = 0; row < cells.GetLength(0); row++)
                for (var col = 0; col < cells.GetLength(1); col++)
                    writer.SetCellValue(row + 1, col + 1, cells[row, col]);
            writer.Save(fileName);
        }

        private static string Escape(string value)
        {
            if (value.IndexOfAny(new[] { Separator, '"', '\r', '\n' }) < 0)
                return value;
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
