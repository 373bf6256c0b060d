/*
 * Writes a timer-to-interval matrix to a CSV file. Rows are intervals and columns are timers, and
 * an "X" marks each interval a timer contains. The caller sets Timers, Intervals and
 * FormatInterval before calling PrintToFile. The whole table is built as a string grid in memory
 * and then handed to CsvFileWriter in one call.
 */
using System;
using System.Collections.Generic;

using ALROLIO.Common.Formats;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization.LocalizationFiles.UI;

namespace ALROLIO.UI.Functionality.TimerSets
{
    internal class CsvTimersPrinter
    {
        public IList<Timer> Timers { get; set; }
        public IList<Interval> Intervals { get; set; }
        public Func<Interval, string> FormatInterval { get; set; }
        /// <summary>
        /// An unset value is 0, so every interval row of a guest timer then gets the unavailable
        /// label.
        /// </summary>
        public int MaxEditableGuestTimerIntervals { get; set; }

        public void PrintToFile(string filePath)
        {
            // All three inputs are required. A missing one throws before any file is touched.
            if (Timers == null)
            {
                throw new InvalidOperationException("Property 'Timers' must be specified.");
            }
            if (Intervals == null)
            {
                throw new InvalidOperationException("Property 'Intervals' must be specified.");
            }
            if (FormatInterval == null)
            {
                throw new InvalidOperationException("Property 'FormatInterval' must be specified.");
            }

            var staticColumns = 2;

            // One header row plus one row per interval, and two fixed columns plus one per timer.
            // For example, 3 intervals and 2 timers give a 4×4 grid.
            var rowsNumber = Intervals.Count + 1;
            var columnsNumber = Timers.Count + staticColumns;

            var cells = new string[rowsNumber, columnsNumber];

            var columnId = 0;

            cells[0, columnId] = TimerSetsViewStrings.NumericColumnHeader;
            cells[0, columnId + 1] = TimerSetsViewStrings.PeriodsColumnHeader;
            for (var i = 1; i < rowsNumber; ++i)
            {
                // Row numbers are 1-based and match the interval's position. Row i shows
                // Intervals[i - 1] because row 0 holds the headers.
                cells[i, columnId] = i.ToString();
                cells[i, columnId + 1] = FormatInterval(Intervals[i - 1]);
            }
            columnId += staticColumns;

            foreach (var timer in Timers)
            {
                cells[0, columnId] = timer.IsGuestTimer ? TimerSetsViewStrings.GuestTimerName : timer.Name;

                for (var i = 1; i < rowsNumber; ++i)
                {
                    // Guest timer rows past MaxEditableGuestTimerIntervals are labelled instead of
                    // checked. With a limit of 2, rows 3 and later get the label. Cells that are
                    // neither labelled nor contained stay null.
                    if (timer.IsGuestTimer && i > MaxEditableGuestTimerIntervals)
                    {
                        cells[i, columnId] = TimerSetsViewStrings.UnavailableGuestIntervalLabel;
                    }
                    else if (timer.Intervals.Contains(Intervals[i - 1]))
                    {
                        cells[i, columnId] = "X";
                    }
                }

                columnId++;
            }

            CsvFileWriter.SetFileCells(filePath, cells);
        }
    }
}
