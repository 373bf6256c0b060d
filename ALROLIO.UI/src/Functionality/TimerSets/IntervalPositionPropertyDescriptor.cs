/*
 * Exposes a read-only "Position" column for Interval rows in data binding. The value is the
 * interval's 1-based index in the list given at construction. Matching is by IntervalId, so a
 * different Interval object with the same id still finds its position.
 */
using System.Linq;
using System.ComponentModel;
using ALROLIO.Dal.Entities;
using System;
using System.Collections.Generic;

namespace ALROLIO.UI.Functionality.TimerSets
{
    public class IntervalPositionPropertyDescriptor : PropertyDescriptor
    {
        public const string PropertyName = "Position";

        private readonly IList<Interval> _intervals;

        public IntervalPositionPropertyDescriptor(IEnumerable<Interval> intervals)
            : base(PropertyName, new Attribute[] { })
        {
            // ToList takes a snapshot. Intervals added to or reordered in the source afterwards
            // are not reflected in positions.
            _intervals = intervals.ToList();
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override Type ComponentType
        {
            get { return typeof(Interval); }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override Type PropertyType
        {
            get { return typeof(int); }
        }

        public override void ResetValue(object component)
        { }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        /// <summary>
        /// Writes are ignored, consistent with IsReadOnly returning true.
        /// </summary>
        public override void SetValue(object component, object value)
        { }

        public override object GetValue(object component)
        {
            var interval = (Interval)component;
            // Returns the index plus one for the first entry with the same IntervalId. For
            // example, a match at index 0 gives 1, and an interval not in the snapshot gives -1.
            for (var i = 0; i < _intervals.Count; ++i)
            {
                if (_intervals[i].IntervalId == interval.IntervalId)
                {
                    return i + 1;
                }
            }
            return -1;
        }
    }
}
