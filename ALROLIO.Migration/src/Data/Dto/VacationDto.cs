using System;

namespace ALROLIO.Migration.Data.Dto
{
    /// <summary>
    /// Plain data holder for a vacation range: start, end, permanent flag and order.
    /// </summary>
    internal class VacationDto
    {
        public DateTime DateStart { get; set; }
        public DateTime DateEnd { get; set; }
        public bool IsPermanent { get; set; }
        public long Order { get; set; }
    }
}
