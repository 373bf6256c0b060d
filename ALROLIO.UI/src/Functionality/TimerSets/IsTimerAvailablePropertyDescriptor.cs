/*
 * Provides a read-only boolean column for Interval rows whose value comes from a caller-supplied
 * predicate. IntervalToTimerRelationList uses it for the A-light and B-light halves, and
 * TimerRelationPropertyDescriptor checks it before changing those timers.
 */
using System;
using System.ComponentModel;
using ALROLIO.Dal.Entities;

namespace ALROLIO.UI.Functionality.TimerSets
{
    public class IsTimerAvailablePropertyDescriptor : PropertyDescriptor
    {
        private readonly Predicate<Interval> _predicate;

        /// <summary>
        /// The given name becomes the column's property name, for example "IsTimerALightAvailable".
        /// </summary>
        public IsTimerAvailablePropertyDescriptor(string name, Predicate<Interval> predicate) : base(name, new Attribute[] { })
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
            // The predicate runs on every read, so the result follows the current state of
            // whatever it captures.
            return _predicate(interval);
        }
    }
}
