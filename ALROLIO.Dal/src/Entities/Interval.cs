/*
 * Maps a time interval to stored columns and exposes it to the HW layer through explicit
 * HW.Interfaces.IInterval members. The type is kept as an int and the start and end as DateTime
 * values. Unmapped properties convert these to IntervalTimerType and TimeSpan on each access. The
 * days range is looked up from IntervalDaysRangeId every time it is read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using ALROLIO.Common;
using ALROLIO.Dal.Common;

namespace ALROLIO.Dal.Entities
{
	public class Interval : OrderedEntity<Interval>, IInterval, HW.Interfaces.IInterval, IIdentity
	{
		public virtual int IntervalId { get; set; }
        public virtual IList<Timer> Timers { get; set; }
        public virtual int IntervalDaysRangeId { get; set; }
        /// <summary>
        /// Raw stored value; use IntervalType, which casts in both directions.
        /// </summary>
        public virtual int IntervalType_DB { get; set; }

        [NotMapped]
        public virtual IntervalTimerType IntervalType { get { return (IntervalTimerType)IntervalType_DB; } set { IntervalType_DB = (int)value; } }

        public virtual DateTime StartDateTime { get; set; }
        public virtual DateTime EndDateTime { get; set; }

        /// <summary>
        /// StartTime and EndTime convert through DateTimeHelper on every get and set, so only
        /// StartDateTime and EndDateTime hold data.
        /// </summary>
        [NotMapped]
        public TimeSpan StartTime { get { return DateTimeHelper.DT2Span(StartDateTime); } set { StartDateTime = DateTimeHelper.Span2DT(value); } }
        [NotMapped]
        public TimeSpan EndTime { get { return DateTimeHelper.DT2Span(EndDateTime); } set { EndDateTime = DateTimeHelper.Span2DT(value); } }

        public static TimeSpan InitialZeroTime
        { get { return TimeSpan.Zero; } }

        #region Constructors: Initialize versus Default Constructor

        protected Interval() { }

        #endregion

        #region IInterval

        /// <summary>
        /// The HW interval index is the entity's own id.
        /// </summary>
        int HW.Interfaces.IInterval.IntervalIndex { get { return IntervalId; } }
        DateTime HW.Interfaces.IInterval.StartDateTime { get { return StartDateTime; } }
        DateTime HW.Interfaces.IInterval.EndDateTime { get { return EndDateTime; } }
        HW.Interfaces.IDaysRange HW.Interfaces.IInterval.DaysRange
        { get { return IntervalDaysRange.GetRange(IntervalDaysRangeId); } }

        #endregion

        #region IIdentity

        int IIdentity.Id { get { return IntervalId; } }

        #endregion
    }
}
