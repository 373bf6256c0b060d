/*
 * Read-only boolean column whose value for each Interval row comes from a predicate supplied along
 * with the column name, so one class serves several availability rules. Writes and resets are
 * ignored. Timer-light columns consult it before accepting a checkbox change.
 */
using System;
using System.ComponentModel;
using ALROLIO.Dal.Entities;

namespace ALROLIO.UI.Functionality.TimerSets
{
    public class IsTimerAvailablePropertyDescriptor : PropertyDescriptor
    {
        private readonly Predicate<Interval> _predicate;

        public IsTimerAvailablePropertyDescriptor(string name, Predicate<Interval> predicate)
            : base(name, null)
        {
            _predicate = predicate;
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
            // The predicate is run again on every read with no caching, so anything it depends on
            // is seen as it stands at that moment.
            return _predicate(itemInterval);
        }
    }
}
