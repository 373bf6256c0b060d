using System;

namespace ALROLIO.Migration.Data.Dto
{
    /// <summary>
    /// Plain data holder for a time interval: old id, day range and type ids, start and end, and
    /// sort order.
    /// </summary>
    internal class IntervalDto
    {
        public int OldId { get; set; }
        public int IntervalDaysRangeId { get; set; }
        public int IntervalTypeDb { get; set; }
        public DateTime StarDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public long Order { get; set; }
    }
}
