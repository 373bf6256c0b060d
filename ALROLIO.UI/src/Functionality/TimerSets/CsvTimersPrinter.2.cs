/*
 * Builds a grid of strings showing which timers use which intervals and writes it to one CSV file
 * through CsvFileWriter. There is a header row plus one row per interval. The first two columns
 * hold a running number and the formatted interval text, and each timer then gets one column,
 * marked "X" where that timer contains the interval. Timers, Intervals and FormatInterval must all
 * be set before PrintToFile is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.Dal.Entities;
using ALROLIO.Common.Formats;

namespace ALROLIO.UI.Functionality.TimerSets
{
    class CsvTimersPrinter
    {
        public IList<Timer> Timers { get; set; }
        public IList<Interval> Intervals { get; set; }
        public Func<Interval, string> FormatInterval { get; set; }
        public int MaxEditableGuestTimerIntervals { get; set; }

        public void PrintToFile(string filePath)
        {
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

            // The two leading columns hold the row number and the period text, so 3 timers and 5
            // intervals give a grid of 6 rows by 5 columns.
            const int numberWidth= 2;
            var rowsCount = Intervals.Count + 1;
            var columnsCount = Timers.Count + numberWidth;
            var data = new string[rowsCount, columnsCount];

            var columnOffset = 0;
            data[0, columnOffset] = TimerSetsViewStrings.NumericColumnHeader;
            data[0, columnOffset + 1] = TimerSetsViewStrings.PeriodsColumnHeader;
            for (var i = 1; i < rowsCount; i++)
            {
                // Numbering starts at 1 because row 0 is the header, so row i shows interval i -
                // 1.
                data[i, columnOffset] = i.ToString();
                data[i, columnOffset + 1] = FormatInterval(Intervals[i - 1]);
            }

            columnOffset += numberWidth;
            foreach (var timer in Timers)
            {
                data[0, columnOffset] = timer.IsGuestTimer ? TimerSetsViewStrings.GuestTimerName : timer.Name;
                for (var i = 1; i < rowsCount; i++)
                {
                    // Rows of the guest timer past MaxEditableGuestTimerIntervals get the
                    // unavailable label whatever the timer holds. With a limit of 4, rows 5 and
                    // later are labelled rather than marked.
                    if (timer.IsGuestTimer && i > MaxEditableGuestTimerIntervals)
                    {
                        data[i, columnOffset] = TimerSetsViewStrings.UnavailableGuestIntervalLabel;
                    }
                    else if (timer.Intervals.Contains(Intervals[i - 1]))
                    {
                        // Cells that are neither labelled nor marked stay null in the grid passed
                        // to CsvFileWriter.
                        data[i, columnOffset] = "X";
                    }
                }

                columnOffset += 1;
            }

            CsvFileWriter.SetFileCells(filePath, data);
        }
    }
}
