/*
 * Plain data holder for one interval read from or written to CSV, filled through its IInterval
 * properties.
 */
using System;
using ALROLIO.Dal.Entities;

namespace ALROLIO.BL.Timers
{
  internal class IntervalCsvData : IInterval
  {
    #region IInterval implementation
    public int IntervalDaysRangeId { get; set; }
    public IntervalTimerType IntervalType { get; set; }
    public TimeSpan StartTime { get; set; }
    public TimeSpan EndTime { get; set; }
    #endregion
  }
}
