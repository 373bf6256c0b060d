using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ALROLIO.Common;
using ALROLIO.Dal.Common;
using ALROLIO.HW.Interfaces;

namespace ALROLIO.Dal.Entities
{
    /// <summary>
    /// Timer commands (sent to ALROLIO control) configuration for ALROLIO.
    /// </summary>
    public class OffsetTimer : OrderedEntity<OffsetTimer>, IOffsetTimer
    {
        #region Properties

        public virtual int OffsetTimerId { get; set; }


        [StringLength(50)]
        [Required]
        public virtual string Name { get; set; }

        /// <summary>
        /// Indication is the timer command should be executed at the cycle begining or at the end.
        /// </summary>
        public virtual bool IsBegin { get; set; }

        /// <summary>
        /// Stored as a DateTime because Shift is not mapped; Shift reads and writes through this
        /// column.
        /// </summary>
        public virtual DateTime ShiftDateTime { get; set; }

        /// <summary>
        /// Clock time shift comparts to begin/end of the cycle.
        /// </summary>
        [NotMapped]
        public TimeSpan Shift
        {
            // Converted on every access, so setting Shift and setting ShiftDateTime change the
            // same stored value.
            get => DateTimeHelper.DT2Span(ShiftDateTime);
            set => ShiftDateTime = DateTimeHelper.Span2DT(value);
        }
        #endregion



        /// <summary>
        /// Protected so instances come from the data layer and not from direct construction.
        /// </summary>
        protected OffsetTimer() : base() { }

        #region explicit interfaces implementation

        /// <summary>
        /// Read-only views for the interface; writing goes only through the entity properties.
        /// </summary>
        bool IOffsetTimer.IsBegin => IsBegin;
        DateTime IOffsetTimer.ShiftDateTime => ShiftDateTime;
        TimeSpan IOffsetTimer.Shift => Shift;

        #endregion
    }
}
