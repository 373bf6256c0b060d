/*
 * Exports a list of user view models to a CSV file as one header row followed by one row per user.
 * The private CsvColumns enum fixes both the column count and each column's position, so header
 * labels and per-user values are placed by casting its members to indices. Timer and access-right
 * values are turned into display text through the supplied lookup lists before the finished grid
 * goes to CsvFileWriter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALROLIO.Common.Formats;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Users
{
    internal class CsvUsersPrinter
    {
        /// <summary>
        /// Declaration order sets the column order in the file. A new member needs both a header
        /// assignment and a per-user assignment, or its cells stay null.
        /// </summary>
        private enum CsvColumns
        {
            Id,
            FirstName,
            LastName,
            Timer,
            AccessRight,
            Code,
            Description,
            TransponderSerialNumber,
            EKeySerialNumber,
            SmartDeviceSerialNumber,
            RemoteKeySerialNumber,
            SlotNr1,
            FS1,
            SlotNr2,
            FS2,
        }

        public IList<UserViewModel> Users { get; set; }
        public IList<UsersViewModel.TimerDescr> TimerDescrs { get; set; }
        /// <summary>
        /// Lookup lists that map each user's Timer and AccessRight values to text. Each value in
        /// use must appear exactly once in its list.
        /// </summary>
        public IList<UsersViewModel.ARight> AcessRights { get; set; }
            
        public void PrintToFile(string filePath)
        {
            if (Users == null)
                throw new InvalidOperationException("Property 'Users' must be specified.");
            if (TimerDescrs == null)
                throw new InvalidOperationException("Property 'TimerDescrs' must be specified.");
            if (AcessRights == null)
                throw new InvalidOperationException("Property 'AcessRights' must be specified.");

            // One extra row holds the headers. For example, 3 users give 4 rows, and the 15 enum
            // members give 15 columns.
            int rows = Users.Count + 1;
            int cols = Enum.GetValues(typeof(CsvColumns)).Length;

            // Row index of the header row.
            var cell = 0;
            var retVal = new string[rows, cols]; //[row, col]

            retVal[cell, (int)CsvColumns.Id] = UsersViewStrings.UserIdGridHeader;
            retVal[cell, (int)CsvColumns.FirstName] = UsersViewStrings.UserFirstNameGridHeader;
            retVal[cell, (int)CsvColumns.LastName] = UsersViewStrings.UserLastNameGridHeader;
            retVal[cell, (int)CsvColumns.Timer] = UsersViewStrings.UserTimerGridHeader;
            retVal[cell, (int)CsvColumns.AccessRight] = UsersViewStrings.UserAccessRightGridHeader;
            retVal[cell, (int)CsvColumns.Code] = UsersViewStrings.UserCodeGridHeader;
            retVal[cell, (int)CsvColumns.Description] = UsersViewStrings.UserDescriptionGridHeader;
            retVal[cell, (int)CsvColumns.TransponderSerialNumber] = UsersViewStrings.UserTransponderSerialNumberGridHeader;
            retVal[cell, (int)CsvColumns.EKeySerialNumber] = UsersViewStrings.UserEKeySerialNumberGridHeader;
            retVal[cell, (int)CsvColumns.SmartDeviceSerialNumber] = UsersViewStrings.UserSmartDeviceSerialNumberGridHeader;
            retVal[cell, (int)CsvColumns.RemoteKeySerialNumber] = UsersViewStrings.UserRemoteKeySerialNumberGridHeader;
            retVal[cell, (int)CsvColumns.SlotNr1] = UsersViewStrings.FSSlotNr1GridHeader;
            retVal[cell, (int)CsvColumns.FS1] = UsersViewStrings.FSGridHeader1;
            retVal[cell, (int)CsvColumns.SlotNr2] = UsersViewStrings.FSSlotNr2GridHeader;
            retVal[cell, (int)CsvColumns.FS2] = UsersViewStrings.FSGridHeader2;

            // Data rows start at 1 because row 0 holds the headers, so the user for a row sits at
            // index row - 1.
            for (int row = 1; row < rows; row++)
            {
                var user = Users[row - 1];

                retVal[row, (int)CsvColumns.Id] = user.UserId.ToString();
                retVal[row, (int)CsvColumns.FirstName] = user.FirstName;
                retVal[row, (int)CsvColumns.LastName] = user.LastName;
                // Single throws InvalidOperationException when no entry or more than one entry
                // matches, which stops the export before the file is written.
                retVal[row, (int)CsvColumns.Timer] = TimerDescrs.Single(t => t.Value == user.Timer).Text;
                retVal[row, (int)CsvColumns.AccessRight] = AcessRights.Single(r => r.Value == user.AccessRight).Text;
                retVal[row, (int)CsvColumns.Code] = user.ComboCode;
                retVal[row, (int)CsvColumns.Description] = user.Description;
                retVal[row, (int)CsvColumns.TransponderSerialNumber] = user.TransponderSerialNumber;
                retVal[row, (int)CsvColumns.EKeySerialNumber] = user.EKeySerialNumber;
                retVal[row, (int)CsvColumns.SmartDeviceSerialNumber] = user.SmartDeviceSerialNumber;
                retVal[row, (int)CsvColumns.RemoteKeySerialNumber] = user.RemoteKeySerialNumber;
                // The slot and premium columns take the view model's formatted string properties
                // as they are.
                retVal[row, (int)CsvColumns.SlotNr1] = user.SlotNr1Formatted;
                retVal[row, (int)CsvColumns.FS1] = user.IsFsPremium1Formatted;
                retVal[row, (int)CsvColumns.SlotNr2] = user.SlotNr2Formatted;
                retVal[row, (int)CsvColumns.FS2] = user.IsFsPremium2Formatted;
            }

            CsvFileWriter.SetFileCells(filePath, retVal);
        }
    }
}
