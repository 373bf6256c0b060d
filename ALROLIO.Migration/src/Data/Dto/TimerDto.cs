using System.Collections.Generic;

namespace ALROLIO.Migration.Data.Dto
{
    /// <summary>
    /// Plain data holder for a timer: old id, name, type, guest flag, sort order and the ids of its
    /// intervals.
    /// </summary>
    internal class TimerDto
    {
        public int OldId { get; set; }
        public string Name { get; set; }        
        public int TimerDbType { get; set; }
        public bool IsGuestTimer { get; set; }
        public long Order { get; set; }
        public List<int> IntervalIds { get; set; }
    }
}
