/*
 * Read-only virtual "Position" column for Interval rows, giving each interval's one-based place in
 * a list captured at construction. Resets and writes are ignored. Matching is by IntervalId rather
 * than by reference, so a different Interval object with the same id gets the same position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ALROLIO.Dal.Entities;

namespace ALROLIO.UI.Functionality.TimerSets
{
    public class IntervalPositionPropertyDescriptor : PropertyDescriptor
    {
        public const string PropertyName = "Position";

        private readonly IList<Interval> _intervals;

        public IntervalPositionPropertyDescriptor(IEnumerable<Interval> intervals)
            : base(PropertyName, null)
        {
            // The intervals are copied into a new list, so later changes to the source collection
            // do not shift positions.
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
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override void SetValue(object component, object value)
        {
        }

        public override object GetValue(object component)
        {
            var interval = (Interval)component;

            // Linear scan. For a list whose ids are 7, 3, 9, an interval with id 3 gets 2, and an
            // id not in the list gets -1.
            for (var i = 0; i < _intervals.Count; i++ )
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
