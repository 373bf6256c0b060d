using System;

namespace ALROLIO.Dal.Entities
{
    public interface IInterval
    {
        int IntervalDaysRangeId { get; set; } 
        /// <summary>
        /// Permanent and ALROLIOControl mark the relay's fixed intervals; User means the operator
        /// chooses.
        /// </summary>
        IntervalTimerType IntervalType { get; set; }
        TimeSpan StartTime { get; set; }
        TimeSpan EndTime { get; set; }
    }
}
