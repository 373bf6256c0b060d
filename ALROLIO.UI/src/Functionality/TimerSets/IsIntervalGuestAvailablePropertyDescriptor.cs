/*
 * Provides a read-only boolean column telling whether an interval row is open to the guest timer.
 * The answer is membership in the interval sequence passed at construction.
 * TimerRelationPropertyDescriptor reads it to refuse guest changes on rows that are not available.
 */
using ALROLIO.Dal.Entities;
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Linq;

namespace ALROLIO.UI.Functionality.TimerSets
{
    public class IsIntervalGuestAvailablePropertyDescriptor : PropertyDescriptor
    {
        private const string PropertyName = "IsGuestAvailable";

        private readonly IEnumerable<Interval> _availableIntervals;

        public IsIntervalGuestAvailablePropertyDescriptor(IEnumerable<Interval> availableIntervals)
            : base(PropertyName, new Attribute[] { })
        {
            // The sequence is stored as given, not copied. A lazy query is therefore evaluated
            // again on every GetValue.
            _availableIntervals = availableIntervals;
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
            get { return typeof(bool); }
        }

        public override void ResetValue(object component)
        { }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override void SetValue(object component, object value)
        { }

        public override object GetValue(object component)
        {
            var interval = (Interval)component;
            // Membership uses Contains with Interval's default equality, not IntervalId as the
            // position column does.
            return _availableIntervals.Contains(interval);
        }
    }
}
