/*
 * Timer entity that stores its interval type as an int column and exposes itself through both
 * ITimer interfaces and through IIdentity, whose Id is TimerId.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ALROLIO.HW;
using ALROLIO.HW.Interfaces;
using ALROLIO.Dal.Common;

namespace ALROLIO.Dal.Entities
{
    public class Timer : OrderedEntity<Timer>, ITimer, HW.Interfaces.ITimer, IIdentity
    {
        public const string GuestTimerDefaultName = "Guest";

        public static readonly Timer Empty = new Timer();

        /// <summary>
        /// Gives hardware code a new list built from Intervals on each read, so adding to or
        /// removing from the returned list does not change the entity.
        /// </summary>
        IList<HW.Interfaces.IInterval> HW.Interfaces.ITimer.Intervals
        {
            get
            {
                return Enumerable.ToList<HW.Interfaces.IInterval>(Intervals);
            }
        }

        public virtual int TimerId { get; set; }

        [StringLength(50)]
        [Required]
        public virtual string Name { get; set; }

        public virtual int TimerType_DB { get; set; }

        /// <summary>
        /// Not mapped; it casts to and from TimerType_DB, which holds the stored number.
        /// </summary>
        [NotMapped]
        public virtual IntervalTimerType TimerType
        {
            get
            {
                return (IntervalTimerType)this.TimerType_DB;
            }
            set
            {
                this.TimerType_DB = (int)value;
            }
        }

        public virtual IList<Interval> Intervals { get; set; }

        public virtual bool IsGuestTimer { get; set; }

        int IIdentity.Id
        {
            get 
            {
                return this.TimerId;
            }
        }

        /// <summary>
        /// Protected, so outside code cannot create a Timer with new; the static Empty instance is
        /// built through this constructor.
        /// </summary>
        protected Timer()
        {
        }
    }
}
