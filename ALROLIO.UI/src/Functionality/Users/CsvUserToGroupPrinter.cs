/*
 * Writes a user-by-group relation matrix to a CSV file. PrintToFile builds the cell grid with
 * CsvPrintHelper.MakeCsvData from row and column callbacks, then hands it to CsvFileWriter.
 * Normally users form the rows and groups the columns, and IsInvertedView swaps the axes. Each
 * cell lists the relation types between one user and one group as short captions joined by commas.
 */
using System;
using System.Collections.Generic;
using ALROLIO.Common.Formats;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Users
{
    internal class CsvUserToGroupPrinter
    {
        private enum CsvColumns
        {
            UserDisplayName,
            GroupName
        }

        public IList<User> Users { get; set; }
        public IList<Group> Groups { get; set; }
        public bool IsInvertedView { get; set; }
        /// <summary>
        /// Supplies the relation types for a user and a group. It must be set before PrintToFile,
        /// which calls it once for each user-group pair.
        /// </summary>
        public Func<User, Group, UserToGroupRelationTypes> GetUserToGroupRelationTypes { get; set; }

        public void PrintToFile(string filePath)
        {
            if (Users == null)
                throw new InvalidOperationException("Property 'Users' must be specified.");
            if (Groups == null)
                throw new InvalidOperationException("Property 'Groups' must be specified.");

            string [,] csvCells;
            if (IsInvertedView == false)
            {
                csvCells = CsvPrintHelper.MakeCsvData(
                    CsvPrintHelper.MakeSplitHeader(
                        UsersViewStrings.UserDisplayNameGridHeader,
                        UsersViewStrings.GroupNameHeader),
                    getRowCount: () => Users.Count,
                    getColCount: () => Groups.Count,
                    getRowHeader: row => Users[row].DisplayName,
                    getColHeader: col => Groups[col].Name,
                    getCell: (row, col) => GetUserToGroupRelationTypes(Users[row], Groups[col]).ToShortCaptions(","));

                CsvFileWriter.SetFileCells(filePath, csvCells);
            }
            else
            {
                // Transposed layout: the header captions swap order and the row index now selects
                // a group, so getCell reverses its indices to keep passing the user first to
                // GetUserToGroupRelationTypes.
                csvCells = CsvPrintHelper.MakeCsvData(
                    CsvPrintHelper.MakeSplitHeader(
                        UsersViewStrings.GroupNameHeader,
                        UsersViewStrings.UserDisplayNameGridHeader),
                    getRowCount: () => Groups.Count,
                    getColCount: () => Users.Count,
                    getRowHeader: row => Groups[row].Name,
                    getColHeader: col => Users[col].DisplayName,
                    getCell: (row, col) => GetUserToGroupRelationTypes(Users[col], Groups[row]).ToShortCaptions(","));

                CsvFileWriter.SetFileCells(filePath, csvCells);
            }
        }
    }
}
