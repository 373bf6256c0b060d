/*
 * Writes timers with their intervals to CSV and reads such a file back, creating new timers in the
 * context. The file has two header rows. Each timer row gives name, guest flag and type in columns
 * 1–3 and is followed by its interval rows, which leave column 1 empty and give range id, start,
 * end and type in columns 2–5. Load walks the rows in order, collects one timer and its intervals,
 * and commits that timer when the next timer row or the end of file is reached. Committing maps
 * each interval to an equal existing interval or fills a free empty one, and the shared list
 * changedIntervals stops a filled empty interval from being handed out again later in the same
 * import.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using LumenWorks.Framework.IO.Csv;
using ALROLIO.BL.Common;
using ALROLIO.Common;
using ALROLIO.Common.Formats;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Common.Modules.Common;
using ALROLIO.Dal;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization.LocalizationFiles.UI;

namespace ALROLIO.BL.Timers
{
    /// <summary>
    /// Временные интервалы, временные таймеры, импорт экспорт в csv
    /// </summary>
    internal class TimerExpImp
    {
        private const string ColName = "Name";
        private const string ColIsPermanent = "IsPermanent";
        public void Save(string fileName, IEnumerable<Timer> timers)
        {
            CsvFileWriter dataFile = new CsvFileWriter();
            // Rows and columns start at 1 in CsvFileWriter.
            int startRow = 1;
            int startCol = 1;
            // Записываем шапку
            dataFile.SetCellValue(startRow, startCol, new object[] { ColName, "IsGuest", ColIsPermanent });
            startRow++;
            // The interval header starts one column to the right, matching the interval rows
            // written below, so column 1 stays empty for intervals.
            dataFile.SetCellValue(startRow, startCol+1, new object[] { "IntervalDaysRangeId", "StartTime", "EndTime", ColIsPermanent });
            startRow++;

            // Guest timers are skipped entirely, intervals included, so an exported file never
            // contains them.
            foreach (Timer timer in timers)
            {
                // Не таймер гостя
                if (!timer.IsGuestTimer)
                {
                    // Записываем в файл данные таймера
                    dataFile.SetCellValue(startRow, startCol, new object[] {   timer.Name, 
                                                                timer.IsGuestTimer,
                                                                (int) timer.TimerType});
                    
                    // Записываем интервалы, если есть
                    if (timer.Intervals!=null)
                        foreach (Interval interval in timer.Intervals)
                        {
                            // The pre-increment puts the first interval on the row below its
                            // timer. Example: a timer on row 3 with two intervals puts them on
                            // rows 4 and 5; the increment after the loop then moves to row 6 for
                            // the next timer.
                            dataFile.SetCellValue(++startRow, startCol + 1, new object[] { interval.IntervalDaysRangeId, 
                                                                                    interval.StartTime,
                                                                                    interval.EndTime,
                                                                                    (int) interval.IntervalType });
                        }
                    // Готовимся писать в одной строке.
                    startRow++;
                }

            }

            // Пишем символ конца.
            dataFile.SetCellValue(1, dataFile.Cols + 1, "Right");

            dataFile.Save(fileName);
        }

        public bool Load(string filename, AlrolioContext context, IEntityFactory entityFactory, 
                                    IntervalTimerType timerType, IList<CsvImportError> errorsLog)
        {
            // The reader has no header flag and uses ';' as the delimiter; the two header rows are
            // skipped by hand below.
            using (CsvReader csv = new CsvReader(new StreamReader(filename), false, ';'))
            {
                csv.MissingFieldAction = MissingFieldAction.ReplaceByEmpty;
                
                // Скипаем значения заголовков таблицы
                for (int k = 0; k < 2; k++)
                {
                    // If either header row is missing, the import stops with false before any
                    // timer is created.
                    if (!csv.ReadNextRecord())
                    {
                        errorsLog.Add(new CsvImportError(TimerSetsViewStrings.ImpErrCsvFileHeader, (int)csv.CurrentRecordIndex + 1, string.Empty));
                        return false;
                    }
                }

                // Локальные переменные для проверки
                TimerCsvData importedTimer = null;
                // This is the 1-based row of the timer being collected. It is kept because the
                // timer is committed only when a later row is reached, and its errors must point
                // at its own row.
                int timerRowNumber = 0;
                // This list is reused for each timer and cleared when a new timer row starts;
                // changedIntervals lives for the whole import.
                var importedIntervals = new List<IntervalCsvData>();
                List<int> changedIntervals = new List<int>();
                while (csv.ReadNextRecord())
                {
                    // Интервалы (пустое имя таймера)
                    if (string.IsNullOrEmpty(csv[0]))
                    {
                        // This can happen only before the first timer row, so nothing has been
                        // added to the context when the import is aborted.
                        if (importedTimer == null)
                        {
                            errorsLog.Add(new CsvImportError(TimerSetsViewStrings.ImpErrIntervalMustBelong2Timer, (int)csv.CurrentRecordIndex + 1, String.Empty));
                            return false;
                        }

                        IntervalCsvData importedInterval = new IntervalCsvData();
                        importedIntervals.Add(importedInterval);

                        // Парсим интервал
                        importedInterval.IntervalDaysRangeId = int.Parse(csv[1]);
                        // A value that fails to parse throws out of Load rather than being logged
                        // as a CsvImportError. Timers committed earlier in this call stay added to
                        // the context.
                        importedInterval.StartTime = TimeSpan.Parse(csv[2]);
                        importedInterval.EndTime = TimeSpan.Parse(csv[3]);
                        importedInterval.IntervalType = (IntervalTimerType)int.Parse(csv[4]);
                    }
                    // Имя таймера
                    else
                    {
                        // Пишем старый загруженный таймер
                        if (importedTimer != null)
                        {
                            // A new timer row means the previous timer is complete. If it is
                            // rejected, the error is logged and the import goes on with the new
                            // timer.
                            CsvImportError error = commitExistingTimer(context, entityFactory, importedTimer, importedIntervals, changedIntervals,
                                timerRowNumber, timerType);
                            if (error != null)
                                errorsLog.Add(error);

                        }
                        // начинаем с новым
                        timerRowNumber = (int)csv.CurrentRecordIndex + 1;
                        // A new object is made for each timer. The interval objects are also new
                        // per row, because commitExistingTimer uses them as dictionary keys.
                        importedTimer = new TimerCsvData();
                        importedTimer.Name = csv[0];
                        importedTimer.IsGuestTimer = bool.Parse(csv[1]);
                        importedTimer.TimerType = (IntervalTimerType)int.Parse(csv[2]);
                        // Clearing is done only after the previous timer has been committed,
                        // because that commit reads this list.
                        importedIntervals.Clear();
                    }

                }
                // Важно, чтобы не потерять последний таймер
                if (importedTimer != null)
                {
                    // A timer is committed only when the next timer row is met, so without this
                    // step the last timer in the file would be lost.
                    CsvImportError error = commitExistingTimer(context, entityFactory, importedTimer, importedIntervals, changedIntervals,
                        timerRowNumber, timerType);
                    if (error != null)
                        errorsLog.Add(error);
                }
            }
            // The result is true even if some timers were rejected; the caller learns of those
            // only through errorsLog.
            return true;
        }

        private string getTimerTypeCaption(IntervalTimerType type)
        {
            switch (type)
            {
                case IntervalTimerType.User: return TimerSetsViewStrings.CaptionUserTimer;
                case IntervalTimerType.Permanent: return TimerSetsViewStrings.CaptionPermanentTimer;
                case IntervalTimerType.ALROLIOControl: return TimerSetsViewStrings.CaptionALROLIOControlTimer;
                // A type outside the three known ones gets a fixed placeholder caption in the
                // error message.
                default: return "<unknown>";
            }
        }
        /// <summary>
        /// Добавляет таймер с соответствующими интервалами. Формат проверки следующий:
        /// а) Найти в интервалах интервал, который соотвествует идентичному в параметрах, но не был перемещен внутри ()
        /// б) Найти в интервалах интервал "нулевой", который не содержит никакой информации, 
        /// но присутстует в интервальном списке и не привязан ни к одному таймеру
        /// </summary>
        /// <param name="context"></param>
        /// <param name="entityFactory"></param>
        /// <param name="timer"></param>
        /// <param name="importedIntervals"></param>
        /// <param name="changedIntervals"></param>
        /// <param name="rowNumber"></param>
        /// <param name="timerType">Тип таймера для соответствия. Каждый таймер также был помечен типом</param>
        /// <returns></returns>
        private CsvImportError commitExistingTimer(AlrolioContext context, IEntityFactory entityFactory, TimerCsvData timer,
            IList<IntervalCsvData> importedIntervals, List<int> changedIntervals, int rowNumber, IntervalTimerType timerType)
        {

            // The timer's type must equal the type the caller is importing into. For example, a
            // permanent timer row imported into user timers is rejected with an error pointing at
            // the IsPermanent column.
            if (timer.TimerType != timerType)
                return new CsvImportError(String.Format(TimerSetsViewStrings.ImpErrPermanentCorrespondenceError,
                            getTimerTypeCaption(timerType)), rowNumber, ColIsPermanent);
            // а) Проверяем, существует ли такой таймер
            if (context.Timers.Local.SingleOrDefault(t => t.Name == timer.Name) != null)
                return new CsvImportError(String.Format(TimerSetsViewStrings.ImpErrTimerAlreadyExists, timer.Name), rowNumber, ColName);

            // Maps each CSV interval object, by reference, to the context interval chosen for it,
            // so the timer can be built later in file order.
            Dictionary<IntervalCsvData, Interval> intervalPerImportedInterval = new Dictionary<IntervalCsvData, Interval>();
            // Holds the interval ids already taken by this timer, so one timer never gets the same
            // interval twice. Example: two identical rows match existing interval X once, and the
            // second row must then fall back to an empty interval.
            List<int> timerChangedIntervals = new List<int>();
            // Holds the empty intervals picked for this timer together with their CSV data; they
            // are written only after every row has found a match.
            Dictionary<Interval, IntervalCsvData> filledIntervals = new Dictionary<Interval, IntervalCsvData>();

            foreach (IntervalCsvData importedInterval in importedIntervals)
            {
                DateTime intervalStartDateTime = ALROLIO.Common.DateTimeHelper.Span2DT(importedInterval.StartTime);
                DateTime intervalEndDateTime = ALROLIO.Common.DateTimeHelper.Span2DT(importedInterval.EndTime);
                // An exact match excludes only this timer's own claims, not changedIntervals, so
                // an existing equal interval can be shared with timers imported earlier.
                Interval resInterval = context.Intervals.Local.Where(i => i.IntervalDaysRangeId == importedInterval.IntervalDaysRangeId
                                                                    && i.IntervalType == importedInterval.IntervalType
                                                                    && i.StartDateTime == intervalStartDateTime
                                                                    && i.EndDateTime == intervalEndDateTime
                                                                    && !timerChangedIntervals.Contains(i.IntervalId)

                    ).FirstOrDefault();
                if (resInterval == null)
                {
                    DateTime initialDateTime = ALROLIO.Common.DateTimeHelper.Span2DT(Interval.InitialZeroTime);
                    // Otherwise a free empty interval is taken: range 0, zero times, same type, no
                    // timers, not claimed earlier in this import or by this timer.
                    resInterval = context.Intervals.Local.Where(i => i.IntervalDaysRangeId == 0 && i.StartDateTime == initialDateTime
                                                            && i.EndDateTime == initialDateTime && i.IntervalType == importedInterval.IntervalType
                                                            && i.Timers.Count == 0
                                                            && !changedIntervals.Contains(i.IntervalId) && !timerChangedIntervals.Contains(i.IntervalId)).FirstOrDefault();
                    // If no free empty interval is left, the whole timer is rejected. Nothing has
                    // been changed yet, because filling is deferred to after this loop.
                    if (resInterval == null)
                        return new CsvImportError(TimerSetsViewStrings.ImpErrNotAppropriateEmptyInterval, rowNumber, String.Empty);

                    // This cannot hit a duplicate key, because an interval's id is recorded in
                    // timerChangedIntervals just below and excluded by both queries.
                    filledIntervals.Add(resInterval, importedInterval);
                }
                timerChangedIntervals.Add(resInterval.IntervalId);
                intervalPerImportedInterval.Add(importedInterval, resInterval);
            }

            // Empty intervals are filled and claimed only once every row has one, so a rejected
            // timer leaves them free. changedIntervals lasts across timers in one import, so a
            // filled empty slot is not handed out twice.
            foreach (KeyValuePair<Interval, IntervalCsvData> filled in filledIntervals)
            {
                // Copies the imported range and times into the empty interval. Its type already
                // matches, because the query required the same IntervalType.
                filled.Key.IntervalDaysRangeId = filled.Value.IntervalDaysRangeId;
                filled.Key.StartTime = filled.Value.StartTime;
                filled.Key.EndTime = filled.Value.EndTime;
            }
            changedIntervals.AddRange(timerChangedIntervals);

            // The new timer takes its name, type and guest flag from the CSV row and starts with
            // an empty interval list.
            Timer addedTimer = entityFactory.CreateEntity<Timer>(t =>
            {
                t.Intervals = new List<Interval>();
                t.Name = timer.Name;
                t.TimerType = timer.TimerType;
                t.IsGuestTimer = timer.IsGuestTimer;
            });
            foreach (IntervalCsvData importedInterval in importedIntervals)
            {
                // Intervals are attached in the order their rows appeared in the file.
                addedTimer.Intervals.Add(intervalPerImportedInterval[importedInterval]);
            }

            // Добавляем таймер
            context.Timers.Add(addedTimer);
            // Null tells the caller that the timer was accepted and no error needs to be logged.
            return null;
        }
    }
}
