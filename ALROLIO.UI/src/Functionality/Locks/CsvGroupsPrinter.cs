/*
 * Writes a membership matrix of groups against locks to a CSV file. PrintToFile requires both
 * lists, then hands CsvPrintHelper.MakeCsvData callbacks for the counts, the row and column
 * headers and a per-cell selection test. It passes the resulting cell array to CsvFileWriter.
 * IsInvertedView swaps the axes: normally rows are groups and columns are locks, otherwise rows
 * are locks and columns are groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALROLIO.Common.Formats;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Locks
{
  internal class CsvGroupsPrinter
  {
    #region Public Properties

    public IList<Group> Groups { get; set; }

    public IList<Lock> Locks { get; set; }

    public bool IsInvertedView { get; set; }

    #endregion Public Properties

    #region Public Methods

    public void PrintToFile(string filePath)
    {
      if (Groups == null)
      {
        throw new InvalidOperationException("Property 'Groups' must be specified.");
      }

      if (Locks == null)
      {
        throw new InvalidOperationException("Property 'Locks' must be specified.");
      }

      if (!IsInvertedView)
      {
        string[,] csvFileData = CsvPrintHelper.MakeCsvData(
          headerRow: CsvPrintHelper.MakeSplitHeader(GroupsViewStrings.GroupNameColumnHeader, GroupsViewStrings.LockNameColumnHeader),
          getRowsCount: () => Groups.Count,
          getColumnsCount: () => Locks.Count,
          getRowHeader: row => Groups[row].Name,
          getColumnHeader: col => Locks[col].Name,
          isSelected: (row, col) => Groups[row].Locks.Contains(Locks[col]));

        CsvFileWriter.SetFileCells(filePath, csvFileData);
      }
      else
      {
        // With 2 groups and 3 locks, the inverted layout has 3 lock rows and 2 group columns. A
        // cell is marked when that lock's Groups contains the group.
        string[,] csvFileData = CsvPrintHelper.MakeCsvData(
          headerRow: CsvPrintHelper.MakeSplitHeader(GroupsViewStrings.LockNameColumnHeader, GroupsViewStrings.GroupNameColumnHeader),
          getRowsCount: () => Locks.Count,
          getColumnsCount: () => Groups.Count,
          getRowHeader: row => Locks[row].Name,
          getColumnHeader: col => Groups[col].Name,
          isSelected: (row, col) => Locks[row].Groups.Contains(Groups[col]));

        CsvFileWriter.SetFileCells(filePath, csvFileData);
      }
    }

    #endregion Public Methods
  }
}
