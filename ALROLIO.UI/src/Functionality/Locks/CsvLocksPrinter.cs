/*
 * Exports one CSV row per lock with its name, serial number, type, setting flags, priority and
 * timer names. PrintToFile requires the lock list and both timer lookup lists. It fills a header
 * row and then one row per lock into a string array indexed by CsvColumns, and writes it with
 * CsvFileWriter. Timer names come from the lookup lists, found by matching each lock's timer
 * objects.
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
  internal class CsvLocksPrinter
  {
    #region Public Properties

    public IList<Lock> Locks { get; set; }

    /// <summary>
    /// Pairs of display name and timer. Each lock's PermanentTimer must match exactly one entry;
    /// OffsetTimersData works the same way for OffsetTimer.
    /// </summary>
    public IList<Tuple<string, Timer>> PermanentTimersData { get; set; }
    public IList<Tuple<string, OffsetTimer>> OffsetTimersData { get; set; }

    #endregion Public Properties

    #region Public Methods

    public void PrintToFile(string filePath)
    {
      if (Locks == null)
      {
        throw new InvalidOperationException("Property 'Locks' must be specified.");
      }

      if (PermanentTimersData == null)
      {
        throw new InvalidOperationException("Property 'PermanentTimersData' must be specified.");
      }

      if (OffsetTimersData == null)
      {
        throw new InvalidOperationException("Property 'OffsetTimersData' must be specified.");
      }

      // One extra row holds the header. With 5 locks the array is 6 by 12, and an empty list
      // yields only the header row.
      int rowCount = Locks.Count + 1;

      // The column count relies on OffsetTimer being the last CsvColumns member; a member added
      // after it would index past the array.
      int colCount = (int)CsvColumns.OffsetTimer + 1;

      const int headerIndex = 0;
      string[,] csvFileData = new string[rowCount, colCount];

      csvFileData[headerIndex, (int)CsvColumns.Num] = LocksViewStrings.OrderNumberAttributeCaption;
      csvFileData[headerIndex, (int)CsvColumns.LockName] = LocksViewStrings.LockNameAttributeCaption;
      csvFileData[headerIndex, (int)CsvColumns.SerialNumber] = LocksViewStrings.SerialNumberAttributeCaption;
      csvFileData[headerIndex, (int)CsvColumns.UnitType] = LocksViewStrings.LockTypeAttributeCaption;
      csvFileData[headerIndex, (int)CsvColumns.TimerAdjustment] = LocksViewStrings.TimerAdjustmentAttributeCaption;
      csvFileData[headerIndex, (int)CsvColumns.CalanderAdjustment] = LocksViewStrings.CalendarAdjustmentAttributeCaption;
      csvFileData[headerIndex, (int)CsvColumns.BcChange] = LocksViewStrings.BlockCodeChangeEnabledAttributeCaption;
      csvFileData[headerIndex, (int)CsvColumns.UserPcDate] = LocksViewStrings.UseCurrentPcDateAttributeCaption;
      csvFileData[headerIndex, (int)CsvColumns.UseDls] = LocksViewStrings.UseDaylightSavingTimeAdjustmentAttributeCaption;
      csvFileData[headerIndex, (int)CsvColumns.Priority] = LocksViewStrings.PriorityAttributeCaption;
      csvFileData[headerIndex, (int)CsvColumns.PermanemtTimer] = LocksViewStrings.PermanentTimerAttributeCaption;
      csvFileData[headerIndex, (int)CsvColumns.OffsetTimer] = LocksViewStrings.OffsetTimerAttributeCaption;

      for (int i = 1; i < rowCount; i++)
      {
        Lock lockData = Locks[i - 1];

        // Num is a 1-based running number equal to the array row index, since row 0 holds the
        // header.
        csvFileData[i, (int)CsvColumns.Num] = i.ToString();
        csvFileData[i, (int)CsvColumns.LockName] = lockData.Name;
        csvFileData[i, (int)CsvColumns.SerialNumber] = lockData.SerialNumber;
        csvFileData[i, (int)CsvColumns.UnitType] = lockData.ProductTypeString;
        csvFileData[i, (int)CsvColumns.TimerAdjustment] = CsvPrintHelper.FormatCheckedValue(lockData.TimerAdjustment);
        csvFileData[i, (int)CsvColumns.CalanderAdjustment] = CsvPrintHelper.FormatCheckedValue(lockData.CalendarAdjustment);
        csvFileData[i, (int)CsvColumns.BcChange] = CsvPrintHelper.FormatCheckedValue(lockData.BlockCodeChangeEnabled);
        csvFileData[i, (int)CsvColumns.UserPcDate] = CsvPrintHelper.FormatCheckedValue(lockData.CurrentPcDate);
        csvFileData[i, (int)CsvColumns.UseDls] = CsvPrintHelper.FormatCheckedValue(lockData.DaylightSavingTimeAdjustment);
        csvFileData[i, (int)CsvColumns.Priority] = lockData.Priority.ToString();
        // Single throws InvalidOperationException when no entry, or more than one entry, matches
        // the lock's timer. That aborts the whole export before anything is written.
        string permanentTimerName = PermanentTimersData.Single(lk => lk.Item2 == lockData.PermanentTimer).Item1;
        csvFileData[i, (int)CsvColumns.PermanemtTimer] = permanentTimerName;
        string offsetTimerName = OffsetTimersData.Single(lk => lk.Item2 == lockData.OffsetTimer).Item1;
        csvFileData[i, (int)CsvColumns.OffsetTimer] = offsetTimerName;
      }

      CsvFileWriter.SetFileCells(filePath, csvFileData);
    }

    #endregion Public Methods

    #region Helper Types

    /// <summary>
    /// Member order sets the column order in the file, and each member's numeric value is used
    /// directly as the array column index.
    /// </summary>
    private enum CsvColumns
    {
      Num,
      LockName,
      SerialNumber,
      UnitType,
      TimerAdjustment,
      CalanderAdjustment,
      BcChange,
      UserPcDate,
      UseDls,
      Priority,
      PermanemtTimer,
      OffsetTimer
    }

    #endregion Helper Types
  }
}
