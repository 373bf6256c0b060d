/*
 * Describes a vacation period with start, end and a permanent flag, exposed to hardware code
 * through IVacation and IIdentity under its id.
 */
using System;
using ALROLIO.Dal.Common;
using ALROLIO.HW.Interfaces;

namespace ALROLIO.Dal.Entities
{
    public class Vacation : OrderedEntity<Vacation>, IVacation, IIdentity
    {
        public int VacationId { get; set; }

        public virtual DateTime DateStart { get; set; }

        public virtual DateTime DateEnd { get; set; }

        public virtual bool IsPermanent { get; set; }

        /// <summary>
        /// A permanent vacation never expires. Otherwise only calendar dates are compared, so the
        /// vacation expires from the day after DateEnd.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public bool Expired => IsPermanent ? false : DateEnd.Date < DateTime.Now.Date;

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public int Days
        {
            get
            {
                if (IsPermanent == false)
                {
                    return CalculateVacationLength(DateStart, DateEnd);
                }

                // For a permanent vacation, an end before the start is read as wrapping into the
                // next year.
                if (DateEnd >= DateStart)
                {
                    return CalculateVacationLength(DateStart, DateEnd);
                }

                // For example, Dec 20 to Jan 5 becomes Dec 20 to Jan 5 of the following year,
                // which is 17 days.
                return CalculateVacationLength(DateStart, DateEnd.AddYears(1));
            }
        }

        protected int CalculateVacationLength(DateTime start, DateTime end)
        {
            // The count includes both days, so the same start and end gives 1. Only whole days of
            // the difference count, so the time part can shorten the result.
            return (end - start).Days + 1;
        }
        protected Vacation() { }

        DateTime IVacation.DateStart => this.DateStart;
		DateTime IVacation.DateEnd => this.DateEnd;

		int IIdentity.Id => this.VacationId;
	}
}
