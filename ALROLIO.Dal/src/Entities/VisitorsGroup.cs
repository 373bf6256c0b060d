/*
 * Stores a visitors group, with its name, number, operation mode, daily access window, access
 * period and assigned locks, and presents it to hardware code as IGuestCard. The enum and
 * time-of-day values are kept in _DB columns, with unmapped typed properties that convert on every
 * get and set. The card's lock list is rebuilt as an ILock list on each read and throws when no
 * lock is assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using ALROLIO.Common;
using ALROLIO.Dal.Common;
using ALROLIO.HW.Exceptions;
using ALROLIO.HW.Interfaces;

namespace ALROLIO.Dal.Entities
{
	public class VisitorsGroup : OrderedEntity<VisitorsGroup>, IGuestCard
	{
		protected VisitorsGroup()
		{
			// A new group starts with an empty, non-null lock list.
			Locks = new List<Lock>();
			IsGroupsSequenceHead = false;
        }

		public virtual int VisitorsGroupId { get; set; }
		
		[StringLength(300)]
		public virtual string GroupName { get; set; }
		
		public virtual int GroupNumber { get; set; }
		
		public virtual int GroupOperationMode_DB { get; set; }

		[System.ComponentModel.DataAnnotations.Schema.NotMapped]
		public virtual OperationMode GroupOperationMode
		{
			// The cast is unchecked, so an int with no named OperationMode value still converts.
			get => (OperationMode)GroupOperationMode_DB;
			set => GroupOperationMode_DB = (int)value;
		}
		
		public virtual DateTime AccessTime_Start_DB { get; set; }

        public virtual DateTime AccessTime_End_DB { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public virtual TimeSpan AccessTime_Start
        {
            // The time of day is kept in a DateTime column, and DateTimeHelper converts it in both
            // directions.
            get => DateTimeHelper.DT2Span(this.AccessTime_Start_DB);
            set => AccessTime_Start_DB = DateTimeHelper.Span2DT(value);
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public virtual TimeSpan AccessTime_End
        {
            get => DateTimeHelper.DT2Span(this.AccessTime_End_DB);
            set => AccessTime_End_DB = DateTimeHelper.Span2DT(value);
        }

        public virtual DateTime AccessPeriod_Start { get; set; }

        public virtual DateTime AccessPeriod_End { get; set; }

        /// <summary>
        /// Detect is group num1 head in group sequence
        /// </summary>
        public virtual bool IsGroupsSequenceHead { get; set; }

        public virtual IList<Lock> Locks { get; set; }

        #region IGuestCard

		int IGuestCard.VisitorsGroupNumber => GroupNumber;

		/// <summary>
		/// The card receives the raw stored int, not the OperationMode enum.
		/// </summary>
		int IGuestCard.OperatingMode => GroupOperationMode_DB;

		TimeSpan IGuestCard.AccessTime_Start => AccessTime_Start;

		TimeSpan IGuestCard.AccessTime_End => AccessTime_End;

		DateTime IGuestCard.AccessPeriod_Start => AccessPeriod_Start;

		DateTime IGuestCard.AccessPeriod_End => AccessPeriod_End;

		/// <summary>
		/// With zero locks, reading this throws AlrolioHardwareException. Otherwise each read
		/// builds a new list, so adding to it does not change Locks.
		/// </summary>
		IList<ILock> IGuestCard.Locks => Locks.Count == 0 ? throw new AlrolioHardwareException("Visitors group should contain at least one lock") : Locks.Cast<ILock>().ToList();

		#endregion
	}
}
