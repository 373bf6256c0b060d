/*
 * Read-only boolean column telling, for each Interval row, whether that interval is in the set
 * given at construction; writes and resets are ignored. TimerRelationPropertyDescriptor asks it
 * before changing the guest timer's checkbox, so rows outside the set cannot be linked to the
 * guest timer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ALROLIO.Dal.Entities;

namespace ALROLIO.UI.Functionality.TimerSets
{
    public class IsIntervalGuestAvailablePropertyDescriptor : PropertyDescriptor
    {
        private const string PropertyName = "IsGuestAvailable";

        private readonly IEnumerable<Interval> _availableIntervals;

        public IsIntervalGuestAvailablePropertyDescriptor(IEnumerable<Interval> availableIntervals)
            : base(PropertyName, null)
        {
            // The sequence is kept as given, not copied, so a lazy query is evaluated again on
            // every read and reflects its source at that moment.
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
            get { return typeof(Boolean); }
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
            var itemInterval = (Interval)component;

            // Membership uses Interval's equality, so a row counts only if it equals one of the
            // stored intervals.
            return _availableIntervals.Contains(itemInterval);
        }
    }
}
