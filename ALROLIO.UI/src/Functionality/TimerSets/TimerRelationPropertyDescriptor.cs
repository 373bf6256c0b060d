/*
 * Provides one editable boolean column per timer over Interval rows. Reading tells whether the
 * interval's Timers contains the timer. Writing adds or removes the link on both the interval and
 * the timer. For guest, A-light and B-light columns, a write first checks the matching
 * availability descriptor and is silently dropped when the row is not available.
 * IntervalToTimerRelationList creates these descriptors and sets TimerType and the availability
 * fields.
 */
using System;
using System.ComponentModel;
using ALROLIO.Dal.Entities;

namespace ALROLIO.UI.Functionality.TimerSets
{
    internal class TimerRelationPropertyDescriptor : PropertyDescriptor
    {
        private readonly Timer _timer;

        public TimerRelationPropertyDescriptor(string name, Timer timer)
            : base(name, new Attribute[] { })
        {
            _timer = timer;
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
            get { return false; }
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

        /// <summary>
        /// Unavailable rows and missing collections end the write quietly, so a bound checkbox can
        /// be clicked with no effect.
        /// </summary>
        public override void SetValue(object component, object value)
        {
            var interval = (Interval)component;

            if (interval.Timers == null || _timer.Intervals == null)
            {
                return;
            }

            // Guest, A-light and B-light columns require their availability descriptor, and throw
            // if it was never assigned. Default columns skip the check.
            if (TimerType == TimerCreationType.GuestTimer)
            {
                if (IsGuestTimerAvailable == null)
                {
                    throw new InvalidOperationException("IsGuestTimerAvailable is null for GuestTimer");
                }

                var cellValue = (bool)IsGuestTimerAvailable.GetValue(component);
                if (cellValue == false)
                {
                    return;
                }
            }
            else if (TimerType == TimerCreationType.TimerALight)
            {
                if (IsTimerALightAvailable == null)
                {
                    throw new InvalidOperationException("IsTimerALightAvailable is null for TimerALight");
                }

                var cellValue = (bool)IsTimerALightAvailable.GetValue(component);
                if (cellValue == false)
                {
                    return;
                }
            }
            else if (TimerType == TimerCreationType.TimerBLight)
            {
                if (IsTimerBLightAvailable == null)
                {
                    throw new InvalidOperationException("IsTimerBLightAvailable is null for TimerBLight");
                }

                var cellValue = (bool)IsTimerBLightAvailable.GetValue(component);
                if (cellValue == false)
                {
                    return;
                }
            }

            if ((bool)value)
            {
                // Both sides are updated together. The Contains check on the interval side stops a
                // second link when the box is set true again.
                if (!interval.Timers.Contains(_timer))
                {
                    interval.Timers.Add(_timer);
                    _timer.Intervals.Add(interval);
                }
            }
            else
            {
                // Unchecking removes the link from both sides, even if it was never there.
                interval.Timers.Remove(_timer);
                _timer.Intervals.Remove(interval);
            }
        }

        public override object GetValue(object component)
        {
            var interval = (Interval)component;

            // Rows whose Timers collection is null show as unchecked.
            if (interval.Timers == null)
            {
                return false;
            }

            return interval.Timers.Contains(_timer);
        }

        /// <summary>
        /// Writes go straight to the Timer entity's Name.
        /// </summary>
        public string TimerName
        {
            get
            {
                return _timer.Name;
            }
            set
            {
                _timer.Name = value;
            }
        }

        public Timer Timer
        {
            get
            {
                return _timer;
            }
        }

        public IsIntervalGuestAvailablePropertyDescriptor IsGuestTimerAvailable { get; set; }

        public IsTimerAvailablePropertyDescriptor IsTimerALightAvailable { get; set; }

        public IsTimerAvailablePropertyDescriptor IsTimerBLightAvailable { get; set; }

        public enum TimerCreationType
        {
            Default,
            GuestTimer,
            TimerALight,
            TimerBLight
        }

        /// <summary>
        /// Selects which availability check SetValue applies. It defaults to Default, meaning no
        /// check.
        /// </summary>
        public TimerCreationType TimerType { get; set; }
    }
}
